using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.core
{
    /// <summary>
    /// Engine-wide helpers and shared state: a scratch entity for collision probes, the camera and
    /// screen offsets, random numbers, timed callbacks and a few geometry functions.
    /// </summary>
    public static class FP
    {
        /// <summary>Scratch entity that collision probes move and resize.</summary>
        public static Entity entity;
        public static Vector2 camera = new Vector2();
        /// <summary>Offset of the drawn frame on screen; the screen quake moves it.</summary>
        public static Vector2 screen = new Vector2();
        public static Random random = new Random();

        private static Tweener alarms = new Tweener();

        /// <summary>
        /// Runs once per engine update: due alarms fire, and the screen flash and quake advance.
        /// </summary>
        public static void update()
        {
            alarms.updateTweens();
            Utils.flash.update();
            Utils.quake.update();
        }

        /// <summary>
        /// Calls back after delay seconds of game time; once, or every delay when oneShot is false.
        /// </summary>
        public static void alarm(double delay, Action callback, bool oneShot)
        {
            alarms.addTween(new Tween((float)delay, oneShot ? Tween.ONESHOT : Tween.LOOPING, () => callback()), true);
        }

        public static float clamp(float value, float min, float max)
        {
            if (max > min)
                return value < min ? min : (value > max ? max : value);
            return value < max ? max : (value > min ? min : value);
        }

        public static int sign(float value)
        {
            return value < 0 ? -1 : (value > 0 ? 1 : 0);
        }

        /// <summary>
        /// Gap between two rectangles, 0 when they overlap.
        /// </summary>
        public static float distanceRects(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
        {
            float dx = Math.Max(0, Math.Max(x2 - (x1 + w1), x1 - (x2 + w2)));
            float dy = Math.Max(0, Math.Max(y2 - (y1 + h1), y1 - (y2 + h2)));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Distance from a point to a rectangle, 0 when the point is inside.
        /// </summary>
        public static double distanceRectPoint(float px, float py, float rx, float ry, float rw, float rh)
        {
            double dx = Math.Max(0, Math.Max(rx - px, px - (rx + rw)));
            double dy = Math.Max(0, Math.Max(ry - py, py - (ry + rh)));
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
