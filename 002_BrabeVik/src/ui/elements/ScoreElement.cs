/*
 * Draws a horizontal bar from three sprites owned by this entity: a left cap, a fill that is
 * stretched, and a right cap. Setting Width clamps it to Max_Width (375), moves the right cap to
 * the end and scales the fill to span the gap; SetWidthByPercent converts a fraction, so 0.5 gives
 * 187. render draws the base entity and then the left cap, fill and right cap in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;


using BrabeVik.ui;
using DaldeRio.engineCore.input;

namespace BrabeVik.ui.elements
{
    public class ScoreElement : DecoEntity
    {
        public const uint Max_Width = 375;

        private RenderObject _left;
        private RenderObject _right;
        private RenderObject _fill;

        public ScoreElement()
            : base(0, 0)
        {
            this.ContentType = AssetLoader.ContentType.MENU;

            _left = new RenderObject(this);
            _left.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "ScoreElement_Left", this.ContentType));

            _fill = new RenderObject(this);
            _fill.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "ScoreElement_Fill", this.ContentType));
            _fill.X = _left.renderRect.Right;

            _left.layerOffset = 0.2f;

            _right = new RenderObject(this);
            _right.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "ScoreElement_Right", this.ContentType));
            _right.X = _left.renderRect.Right;
        }

        public void SetWidthByPercent(double percent)
        {
            Width = (uint)(percent * Max_Width);
        }

        /// <summary>
        /// For example, a Width of 100 with a fill sprite 5 px wide gives a fill scale of 20, and
        /// the right cap moves to 100 px past the left cap's right edge relative to this entity's
        /// X.
        /// </summary>
        public override uint Width { get { return base.Width; } set { base.Width = ( value > Max_Width ) ? Max_Width : value; _right.X = (this.Width + _left.renderRect.Right) - this.X; _fill.scale.X = (float)Width / _fill.renderRect.Width; } }

        public override void render()
        {
            base.render();
           
            _left.render(null);
            _fill.render(null);
            _right.render(null);
        }
    }
}
