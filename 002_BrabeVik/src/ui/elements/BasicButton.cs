/*
 * A button that stretches to fit its label. It has a left cap, a fill and a right cap, with the
 * label between the caps. setSpriteSheet loads each part's sprite for the current state, using
 * keyPrefix plus part name plus state, and then lays the parts out again.
 */
using Microsoft.Xna.Framework;

using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;

namespace BrabeVik.ui.elements
{
	public class BasicButton : Button {
		private string _keyPrefix = "";

		private RenderObject _leftCap;
		private RenderObject _rightCap;
		private RenderObject _fill;

		private TextObject _label;

		private uint _padding;

		public BasicButton(float x, float y, string label, uint padding = 0, string path = "ui/UI_GenericButtonsXML", string keyPrefix = "") : base(x, y) {
			_spriteStates	= true;
			_path			= path;
			_keyPrefix		= keyPrefix;
			_padding		= padding;

			_fill			= new RenderObject (this);
			_leftCap		= new RenderObject (this);
			_rightCap		= new RenderObject (this);

			_fill.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Fill_UP", ContentType));
			_leftCap.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Left_UP", ContentType));
			_rightCap.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Right_UP", ContentType));

			_label = new TextObject (label, "font/Menu_24pt", this, 0, 0, -0.0000001f);

			_fill.layerOffset = 0.0000002f;
			SFX_DOWN = "FX_Menu_buttonConfirm";

			setSpriteSheet ();
		}

		protected override void setSpriteSheet() {
			_fill.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Fill_" + state.ToString(), ContentType));
			_leftCap.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Left_" + state.ToString(), ContentType));
			_rightCap.useSpriteSheet(SpriteSheet.getSpriteSheet (_path, _keyPrefix + "Right_" + state.ToString(), ContentType));

			// Example: a left cap 20 wide, a label 100 wide and padding 10 place the label at 30.
			// The right cap goes at 20+100+20=140. A 4-wide fill starts at 20 with scale
			// (140-20)/4=30. The hitbox is 140 plus the right cap's width.
			_label.X = _leftCap.renderRect.Width + _padding;
			_label.Y = (_leftCap.renderRect.Height - _label.Height)/2f;

			_rightCap.X = _leftCap.renderRect.Width + _label.Width + _padding*2;

			_fill.X = _leftCap.renderRect.Width;
			_fill.scale.X = (_rightCap.X - _fill.X)/(_fill.renderRect.Width);

			setHitbox((int) _rightCap.X + _rightCap.renderRect.Width, _rightCap.renderRect.Height);
		}

		public override void render()
		{
			base.render ();

			_leftCap.render ();
			_rightCap.render ();
			_fill.render ();

			_label.Render ();
		}
	}
}
