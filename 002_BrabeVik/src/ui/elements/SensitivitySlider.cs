using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.objects;
using Microsoft.Xna.Framework.Graphics;

namespace BrabeVik.ui.elements {
	/// <summary>
	/// A slider with a caption, Slow and Fast labels, and a left and right arrow, all placed
	/// relative to the slider. Each update shows an arrow as inactive while the slider sits at that
	/// end. The arrows are drawn only while the slider has focus.
	/// </summary>
	public class SensitivitySlider : Slider {
		private TextObject _label;
		private TextObject _slow;
		private TextObject _fast;

		private RenderObject _leftArrow;
		private RenderObject _rightArrow;
        
		public SensitivitySlider() : base(0, 0) {
			SpritesheetPath		= "ui/UI_PrimaryXML";
			_label				= new TextObject("Reticle Sensitivity", "font/Menu_14pt", this, -45f, -35f);
			_slow				= new TextObject("Slow", "font/Menu_12pt", this, -45f, -10f);
			_fast				= new TextObject("Fast", "font/Menu_12pt", this, 84f, -10f);
			
			_leftArrow			= new RenderObject(this) { X = -95f, Y = -48f};
			_leftArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "LeftArrow_Active", ContentType));
			
			_rightArrow			= new RenderObject(this) { X = 135f, Y = -48f};
			_rightArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "RightArrow_Active", ContentType));
		}

		public override void update () {
			base.update ();

			// The ends are matched exactly, so an arrow is inactive only when percent is exactly 0
			// or exactly 1. The sprite sheet is reassigned on every update.
			if(percent == 0)
				_leftArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "LeftArrow_Inactive", ContentType));
			else
				_leftArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "LeftArrow_Active", ContentType));

			if(percent == 1)
				_rightArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "RightArrow_Inactive", ContentType));
			else
				_rightArrow.useSpriteSheet(SpriteSheet.getSpriteSheet ("ui/UI_PrimaryXML", "RightArrow_Active", ContentType));
		}

		public override void render()
		{
			base.render ();

			_label.Render ();
			_slow.Render ();
			_fast.Render ();

			// The arrows only appear while the slider has focus; the caption and the Slow and Fast
			// labels are always drawn.
			if(Focus)
			{
				_leftArrow.render();
				_rightArrow.render();
			}
		}
	}
}
