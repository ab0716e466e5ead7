/*
 * Converts between pixel and tile coordinates using GameData's tile size. Pixel to tile rounds
 * down, so with a width of 32, x = -1 gives tile -1, not 0. Tile to pixel gives the tile's
 * top-left pixel.
 */
using System;
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.utils
{
    public class UnitConverter
    {
        public static Point pixelToTilePoint(Point input)
        {
            Point output = new Point()
            {
                X = (int)Math.Floor((double)input.X / (double)GameData.tileWidth),
                Y = (int)Math.Floor((double)input.Y / (double)GameData.tileHeight)
            };

            return output;
        }

        public static Point tilePointToPixel(Point input)
        {
            Point output = new Point()
            {
                X = input.X * (int)GameData.tileWidth,
                Y = input.Y * (int)GameData.tileHeight
            };

            return output;
        }
    }
}
