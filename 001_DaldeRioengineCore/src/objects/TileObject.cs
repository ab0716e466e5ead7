/*
 * Pairs a collision byte with an AnimatedTile and forwards each render overload to the matching
 * draw, so the tile's current frame and flip are what appear.
 */
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.objects
{
    public class TileObject
    {
        public byte collisionType;

        /// <summary>
        /// Masks for the top two bits of a 32-bit value: 0x80000000 marks a horizontal flip,
        /// 0x40000000 a vertical one.
        /// </summary>
        public const uint FLIPPED_HORIZONTALLY_FLAG = 0x80000000;
        public const uint FLIPPED_VERTICALLY_FLAG = 0x40000000;
        protected AnimatedTile _tile;

        #region accessors

        public AnimatedTile renderList
        {
            get
            {
                return _tile;
            }
            set
            {
                _tile = value;
            }
        }
        #endregion

        /// <summary>
        /// renderList must be set first; every render overload dereferences it.
        /// </summary>
        public void render(Vector2 point)
        {
            _tile.draw(point);
        }
        public void render(Vector2 point, Vector2 scale)
        {
            _tile.draw(point, scale);
        }
        public void render(Rectangle rect)
        {
            _tile.draw(rect);
        }
    }
}
