/*
 * A focusable option row drawn with the SelectPreferenceText sprite, with left and right arrows
 * drawn only while it has focus. The arrows are placed relative to the element: the left one 35 px
 * before it and the right one 5 px past the sprite's width, both 10 px higher.
 */
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;

namespace BrabeVik.ui.elements
{
    public class PreferenceElement : FocusElement
    {
        private RenderObject _leftArrow;
        private RenderObject _rightArrow;

        public PreferenceElement(): base(0, 0, Microsoft.Xna.Framework.Rectangle.Empty)
        {
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "SelectPreferenceText", ContentType));

            _leftArrow = new RenderObject(this) { X = -35, Y = -10 };
            _leftArrow.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "LeftArrow_Active", ContentType));
            // Reads the width after useSpriteSheet, so it matches the loaded sprite.
            _rightArrow = new RenderObject(this){ X = renderObject.renderRect.Width + 5, Y = -10 };
            _rightArrow.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "RightArrow_Active", ContentType));
        }

        public override void render()
        {
            base.render();

            if (Focus)
            {
                _leftArrow.render();
                _rightArrow.render();
            }     
        }
    }
}
