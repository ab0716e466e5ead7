/*
 * Tests a rectangle offset from its entity, either against a plain Mask's entity box or against
 * another Hitbox's offset rectangle, through the delegate registered in _check.
 */
namespace DaldeRio.engineCore.mask
{
    /// <summary>
    /// A rectangle at an offset from its parent entity.
    /// </summary>
    public class Hitbox : Mask
    {
        internal int _x;
        internal int _y;
        internal int _width;
        internal int _height;

        public Hitbox(int width = 1, int height = 1, int x = 0, int y = 0)
        {
            _width = width;
            _height = height;
            _x = x;
            _y = y;
            // The delegate is bound to the virtual method, so a subclass override such as
            // Pixelmask's is the one that runs.
            _check[typeof(Hitbox)] = new collideDelegate<Hitbox>(collideHitbox);
        }

        protected override bool collideMask(Mask other)
        {
            // Strict comparisons mean boxes that only touch do not collide: a hitbox covering
            // 12..16 misses a box that starts at 16.
            return parent.X + _x + _width > other.parent.X
                && parent.Y + _y + _height > other.parent.Y
                && parent.X + _x < other.parent.X + other.parent.Width
                && parent.Y + _y < other.parent.Y + other.parent.Height;
        }

        protected virtual bool collideHitbox(Hitbox other)
        {
            return parent.X + _x + _width > other.parent.X + other._x
                && parent.Y + _y + _height > other.parent.Y + other._y
                && parent.X + _x < other.parent.X + other._x + other._width
                && parent.Y + _y < other.parent.Y + other._y + other._height;
        }
    }
}
