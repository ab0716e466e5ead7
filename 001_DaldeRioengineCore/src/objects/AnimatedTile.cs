/*
 * Draws one tile animation in step with a clock shared by every instance. drawPrime maps the
 * static tileAnimationI through the sheet's frame holds to pick a source rectangle, and the draw
 * overloads blit that rectangle from the texture through the shared SpriteBatch. useSpriteSheet
 * swaps the sheet, loading its texture from the level content manager, and primes the frame only
 * when the path or key changes.
 */
using System.IO;

/* APIs */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using dataClasses.spriteSheetData;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.objects
{
    public class AnimatedTile
    {
        #region Variables
        /// <summary>
        /// Reused by drawPrime first as the tick remainder, then as the chosen frame index.
        /// </summary>
        protected int animationI = 0;
        protected int animationHoldI = 0;
        protected int animationTotal = 0;
        protected int animationTotalHold = 0;

        protected Microsoft.Xna.Framework.Graphics.Texture2D _texture = null;
        protected SpriteSheet _spriteSheet = null;
        public SpriteSheet spriteSheet { get { return _spriteSheet; } }
        /// <summary>
        /// One tick count for all tiles, so tiles with the same holds always show the same frame.
        /// </summary>
        public static int tileAnimationI = 0;

        protected Rectangle rect = new Rectangle();
        public SpriteEffects sE = SpriteEffects.None;
        #endregion
        #region Methods
        #region render tiles
        /// <summary>
        /// With holds {2,3} the total is 5. Tick 6 gives 6%5=1, and 1-2=-1 selects frame 0. Tick 7
        /// gives 2, then 0, then -3, which selects frame 1. Holds summing to 0 throw on the modulo.
        /// </summary>
        public void drawPrime()
        {
            animationTotal = getAnimationTotal(_spriteSheet);
            animationI = tileAnimationI % animationTotal;
            for (int i = 0, len = _spriteSheet.data.animation.Length; i < len; i++)
            {
                animationI -= _spriteSheet.data.animation[i].frameHold;

                // A remainder equal to a running hold total has used up that frame and moves on
                // to the next one.
                if (animationI < 0)
                {
                    animationI = i;
                    break;
                }
            }
    
            rect.X = _spriteSheet.data.animation[animationI].x;
            rect.Y = _spriteSheet.data.animation[animationI].y;
            rect.Width = _spriteSheet.data.animation[animationI].width;
            rect.Height = _spriteSheet.data.animation[animationI].height;
        }
        public void draw(Vector2 point)
        {
            if (_texture == null)
                return;
            // Draws whatever rectangle the last drawPrime chose; nothing appears until a texture
            // has loaded.
            GameData.SPRITEBATCH.Draw(_texture, point, rect, GameData.RENDERCOLOR, 0, Vector2.Zero, 1, sE, 0);
        }
        public void draw(Vector2 point, Vector2 scale)
        {
            if (_texture == null)
                return;
            GameData.SPRITEBATCH.Draw(_texture, point, rect, GameData.RENDERCOLOR, 0, Vector2.Zero, scale, sE, 0);
        }
        public void draw(Rectangle drawRect)
        {
            if (_texture == null)
                return;
            // Stretches the frame to fill drawRect.
            GameData.SPRITEBATCH.Draw(_texture, drawRect, rect, GameData.RENDERCOLOR, 0, Vector2.Zero, sE, 0);
        }

        /// <summary>
        /// Sum of every frame's hold: the length of one loop in ticks.
        /// </summary>
        protected int getAnimationTotal(SpriteSheet ss)
        {
            int retVal = 0;
            foreach (SpriteSheetAnimationData ssad in ss.data.animation)
                retVal += ssad.frameHold;
            return retVal;
        }
        #endregion
        #region set spriteSheet
        public void useSpriteSheet(SpriteSheet spriteSheet)
        {
            // The same path and key is a no-op, keeping the loaded texture and animation state.
            if (_spriteSheet == null || _spriteSheet.Path != spriteSheet.Path || _spriteSheet.Key != spriteSheet.Key)
            {
                animationI = 0;
                animationHoldI = 0;
                _spriteSheet = spriteSheet;
                // Loaded through the Level manager, so unloading Level content releases it.
                _texture = AssetLoader.Load<Texture2D>(_spriteSheet.data.graphicPath, AssetLoader.ContentType.Level);
                if (_spriteSheet != null)
                    drawPrime();
            }
        }
        #endregion
        #endregion
    }
}
