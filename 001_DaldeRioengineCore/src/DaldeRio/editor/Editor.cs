/*
 * Sets up the editor world. The constructor publishes itself as the static instance, loads the
 * debug font through the Debug content manager, and builds a 1x1 render target filled white for
 * use as a single white pixel texture.
 */
#define DEBUG
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

using level_data = dataClasses.levelStructure;
using Microsoft.Xna.Framework.GamerServices;

namespace DaldeRio.editor
{
    public class Editor : World
    {
        public static Editor instance;
        public static SpriteFont font;
        public static RenderTarget2D pixel;

        public Editor()
        {
            instance = this;

            font = AssetLoader.Load<SpriteFont>(@"drawDebug", AssetLoader.ContentType.Debug);
            pixel = new RenderTarget2D(GameData.GRAPHICSDEVICE, 1, 1);
            pixel.ContentLost += new EventHandler<EventArgs>(pixel_ContentLost);
            pixel.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// A render target's contents are discarded when the graphics device is lost, so the single
        /// texel is rewritten white here to keep the pixel usable.
        /// </summary>
        void pixel_ContentLost(object sender, EventArgs e)
        {
            pixel.SetData(new Color[]{ Color.White });
        }
    }
}
