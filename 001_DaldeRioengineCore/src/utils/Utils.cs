/*
 * Holds shared helpers (one shared Random, a render-target fill, text truncation, angle stepping
 * and index searches) and one shared ScreenFlash and one ScreenQuake. Each effect is armed by
 * start, counted down by update and ended early by stop. The flash stores its seconds times 1000,
 * the quake stores its ms argument as is, and both subtract GameData.elapsedTime from what they
 * stored. So left/duration runs from 1 down to 0. The flash draws itself in render, while the
 * quake only writes a random offset into FP.screen and zeroes it when it ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.core;

namespace DaldeRio.engineCore.utils
{
    public static class Utils
    {
        public static Random random = new Random();

        /// <summary>Full-screen colour flash that fades out.</summary>
        public static ScreenFlash flash = new ScreenFlash();
        /// <summary>Screen shake that calms down over its duration.</summary>
        public static ScreenQuake quake = new ScreenQuake();

        public static void RenderTargerFill(ref RenderTarget2D target, Color color)
        {
            // SetData needs exactly one Color per pixel, so a 320x240 target gets 76,800 entries.
            Color[] data = new Color[target.Width * target.Height];
            for (int i = 0; i < data.Length; i++)
                data[i] = color;
            target.SetData(data);
        }

        /// <summary>
        /// Cuts the text to fit width pixels in the font, ending it with "..." when cut.
        /// </summary>
        public static string TruncateLine(string text, string font, int width)
        {
            SpriteFont spriteFont = AssetLoader.Load<SpriteFont>(font, AssetLoader.ContentType.UI);
            // The font is looked up on every call, and a missing font or null text returns the
            // text unchanged.
            if (spriteFont == null || text == null || spriteFont.MeasureString(text).X <= width)
                return text;

            string cut = text;
            // Drops one character at a time and measures again with the ellipsis. If even "..."
            // alone is wider than width, the loop empties cut and the result is "...", still too
            // wide.
            while (cut.Length > 0 && spriteFont.MeasureString(cut + "...").X > width)
                cut = cut.Substring(0, cut.Length - 1);
            return cut + "...";
        }

        /// <summary>
        /// Turns angle toward target (radians) by at most amount, the short way round.
        /// </summary>
        public static double adjustAngleToTargetByAmount(double angle, double target, double amount)
        {
            // Wrapping diff into -PI..PI picks the short way. For example, angle 6.11 and target
            // 0.17 give -5.94, which wraps to +0.35.
            double diff = target - angle;
            while (diff > Math.PI) diff -= Math.PI * 2;
            while (diff < -Math.PI) diff += Math.PI * 2;

            // The result is angle plus the step and is not wrapped, so angles can grow past 2PI
            // over many calls. With amount 0.1 and diff 0.35, the angle moves by 0.1.
            if (Math.Abs(diff) <= amount)
                return angle + diff;
            return angle + Math.Sign(diff) * amount;
        }

        public static int findArrayIndex<T>(IList<T> list, Predicate<T> match)
        {
            for (int i = 0; i < list.Count; i++)
                if (match(list[i]))
                    return i;
            return -1;
        }

        public static int findArrayIndex<T>(T[] array, int start, Predicate<T> match)
        {
            // A start at or past Length returns -1, but a negative start throws
            // IndexOutOfRangeException.
            for (int i = start; i < array.Length; i++)
                if (match(array[i]))
                    return i;
            return -1;
        }
    }

    public class ScreenFlash
    {
        private Color _color;
        private double _duration;
        private double _left;
        private Texture2D _pixel;

        /// <summary>Alpha of the flash now, 1 when it starts and 0 when it has faded.</summary>
        public float alpha { get { return _duration > 0 ? (float)(_left / _duration) : 0; } }

        public void start(Color color, float seconds)
        {
            _color = color;
            // Setting both to the same value makes alpha start at 1. For example, 0.5 s is stored
            // as 500.
            _duration = _left = seconds * 1000.0;
        }

        public void stop()
        {
            // _duration is kept, so alpha reads 0 because _left is 0.
            _left = 0;
        }

        public void update()
        {
            // Clamping at 0 keeps alpha from going negative.
            if (_left > 0)
                _left = Math.Max(0, _left - GameData.elapsedTime);
        }

        public void render()
        {
            if (_left <= 0 || GameData.SPRITEBATCH == null)
                return;
            // A 1x1 white texture is made on the first draw, reused, stretched to the buffer and
            // tinted. Color * alpha scales all four channels, so the flash fades toward
            // transparent.
            if (_pixel == null)
            {
                _pixel = new Texture2D(GameData.GRAPHICSDEVICE, 1, 1);
                _pixel.SetData(new[] { Color.White });
            }
            // This opens its own Begin/End, so render must not be called while another Begin on
            // this batch is open.
            GameData.SPRITEBATCH.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            GameData.SPRITEBATCH.Draw(_pixel, new Rectangle(0, 0, GameData.bufferWidth, GameData.bufferHeight), _color * alpha);
            GameData.SPRITEBATCH.End();
        }
    }

    public class ScreenQuake
    {
        /// <summary>Largest shake, in pixels, at intensity 1.</summary>
        public const float MAX_OFFSET = 40;

        private float _intensity;
        private double _duration;
        private double _left;

        public void start(float intensity, int ms = 500)
        {
            _intensity = intensity;
            _duration = _left = ms;
        }

        public void stop()
        {
            _left = 0;
            // Zeroing the offset puts the frame back at rest.
            FP.screen = Vector2.Zero;
        }

        /// <summary>
        /// Moves the drawn frame by a random offset that shrinks as the quake runs out.
        /// </summary>
        public void update()
        {
            if (_left <= 0)
                return;
            _left -= GameData.elapsedTime;
            // Checking after the subtraction means the last update resets the offset instead of
            // shaking once more.
            if (_left <= 0)
            {
                stop();
                return;
            }
            // For example, intensity 0.5, 250 of 500 ms left gives 0.5*40*0.5 = 10. Each axis then
            // gets NextDouble*2-1, which is at least -1 and below 1, times 10.
            float reach = _intensity * MAX_OFFSET * (float)(_left / _duration);
            FP.screen.X = (float)(FP.random.NextDouble() * 2 - 1) * reach;
            FP.screen.Y = (float)(FP.random.NextDouble() * 2 - 1) * reach;
        }
    }
}
