/*
 * Builds invisible level-collision entities tagged with the type "LEVEL", whose collision mask
 * comes either from a sprite sheet's pixels or from a rectangle's size and position.
 */
#region usings
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.mask;
#endregion

namespace DaldeRio.engineCore.objects
{
    public class CollisionEntity : Entity
    {
        public const string TYPE = "LEVEL";

        public bool yFlipped = false;

        public CollisionEntity(float xVal, float yVal, SpriteSheet spriteSheet) : base(xVal, yVal, null)
        {
            // With a null sheet, no mask, type or visibility is set, so the entity keeps only what
            // the base constructor gave it.
            if (spriteSheet != null)
            {
                mask = new Pixelmask(spriteSheet, 0, 0);
                type = TYPE;
                Visible = false;
            }
        }

        public CollisionEntity(float xVal, float yVal, Rectangle rectangle)
            : base(xVal, yVal, null)
        {
            mask = new Hitbox(rectangle.Width, rectangle.Height, rectangle.X, rectangle.Y);

            type = TYPE;

            Visible = false;
        }
    }
}
