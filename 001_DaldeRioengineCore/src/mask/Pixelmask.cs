/*
 * Builds a per-pixel opacity grid from the first animation frame of a sprite sheet and answers
 * collisions by scanning it. Against a box or a Hitbox, only the overlapping area is scanned.
 * Against another Pixelmask, each opaque pixel of this mask is tested at the same world point on
 * the other mask.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.mask
{
    /// <summary>
    /// Collides only where the first frame of a sprite sheet is opaque.
    /// </summary>
    public class Pixelmask : Hitbox
    {
        private bool[,] _solid;

        /// <summary>
        /// The base Hitbox constructor runs first with its 1x1 defaults and registers the Mask and
        /// Hitbox tests; the sizes are then replaced by the frame's.
        /// </summary>
        public Pixelmask(SpriteSheet spriteSheet, int x = 0, int y = 0)
        {
            _x = x;
            _y = y;
            Texture2D texture = AssetLoader.Load<Texture2D>(spriteSheet.data.graphicPath);

            var frame = spriteSheet.data.animation[0];
            Rectangle rect = new Rectangle(frame.x, frame.y, frame.width, frame.height);
            Color[] data = new Color[rect.Width * rect.Height];
            // GetData fills data row by row from the frame rectangle, so pixel (px, py) sits at py
            // * width + px.
            texture.GetData(0, rect, data, 0, data.Length);

            _width = rect.Width;
            _height = rect.Height;
            _solid = new bool[_width, _height];
            // Any alpha above zero counts as solid.
            for (int py = 0; py < _height; py++)
                for (int px = 0; px < _width; px++)
                    _solid[px, py] = data[py * _width + px].A > 0;

            _check[typeof(Pixelmask)] = new collideDelegate<Pixelmask>(collidePixelmask);
        }

        /// <summary>Is the pixel at this world position opaque?</summary>
        public bool solidAt(float worldX, float worldY)
        {
            int px = (int)(worldX - parent.X - _x);
            int py = (int)(worldY - parent.Y - _y);
            return px >= 0 && py >= 0 && px < _width && py < _height && _solid[px, py];
        }

        protected override bool collideMask(Mask other)
        {
            return anySolid((int)other.parent.X, (int)other.parent.Y, (int)other.parent.Width, (int)other.parent.Height);
        }

        protected override bool collideHitbox(Hitbox other)
        {
            return anySolid((int)other.parent.X + other._x, (int)other.parent.Y + other._y, other._width, other._height);
        }

        private bool collidePixelmask(Pixelmask other)
        {
            for (int py = 0; py < _height; py++)
                for (int px = 0; px < _width; px++)
                    if (_solid[px, py] && other.solidAt(parent.X + _x + px, parent.Y + _y + py))
                        return true;
            return false;
        }

        /// <summary>Any opaque pixel inside the world rectangle?</summary>
        private bool anySolid(int rx, int ry, int rw, int rh)
        {
            // Clips the rectangle to the mask's own bounds; with no overlap, right <= left or
            // bottom <= top and the loops return false. Example: a mask at 100..132 and a
            // rectangle at 120..160 scan only x 120..131.
            int left = System.Math.Max(rx, (int)parent.X + _x), top = System.Math.Max(ry, (int)parent.Y + _y);
            int right = System.Math.Min(rx + rw, (int)parent.X + _x + _width), bottom = System.Math.Min(ry + rh, (int)parent.Y + _y + _height);
            for (int wy = top; wy < bottom; wy++)
                for (int wx = left; wx < right; wx++)
                    if (solidAt(wx, wy))
                        return true;
            return false;
        }
    }
}
