/*
 * Draws a string at the entity's position through the shared sprite batch, using its own color,
 * rotation and scale. The X and Y setters copy each new coordinate into a private Vector2 so that
 * render can pass it straight to DrawString. update does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore;
using DaldeRio.engineCore.utils;

namespace DaldeRio.editor
{
    public class Text : Entity
    {
        public string text = "";
        public Color color = Color.Black;
        public float rotation = 0;
        public float scale = 1;

        SpriteFont font;
        /// <summary>
        /// Only the X and Y setters below write this, so it holds the last coordinates assigned
        /// through them.
        /// </summary>
        Vector2 position = new Vector2();

        public Text(float x, float y, string _text = "", string _font = "drawDebug")
            : base(x, y, null)
        {
            text = _text;
            // The font is always looked up in the Debug content group, whichever font name is
            // passed.
            font = AssetLoader.Load<SpriteFont>(_font, AssetLoader.ContentType.Debug);
        }

        public override void update()
        {

        }

        public override void render()
        {
            // With a zero origin, rotation and scale pivot on the text's top-left corner, and
            // layer depth is 0. XNA requires this call to run between the sprite batch's Begin and
            // End.
            GameData.SPRITEBATCH.DrawString(font, text, position, color, rotation, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public override float X
        {
            get
            {
                return base.X;
            }

            set
            {
                base.X = value;
                position.X = value;
            }
        }

        public override float Y
        {
            get
            {
                return base.Y;
            }

            set
            {
                base.Y = value;
                position.Y = value;
            }
        }
    }
}
