/*
 * Builds SpriteSheet objects that pair sprite sheet data with the path and key used to find it.
 * getSpriteSheet looks a key up in a loaded SpriteSheetHolder. randomSpriteSheet picks one key
 * from such a holder and hands off to getSpriteSheet. stillImage wraps a single texture as a
 * one-frame sheet sized to that image.
 */
#region usings
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using dataClasses;
using DaldeRio.engineCore.utils;
using dataClasses.spriteSheetData;
using System.Linq;
using System.Diagnostics;
#endregion

namespace DaldeRio.engineCore.objects
{
    public class SpriteSheet
    {
        public SpriteSheetData data;
        public string Path;
        public string Key;

        public static SpriteSheet getSpriteSheet(string path, string key, AssetLoader.ContentType contentType = AssetLoader.ContentType.Default)
        {
            // A null path or key returns null, but an unknown key still returns a sheet whose data
            // stays null.
            if (path == null || key == null) return null;

            SpriteSheet _spriteSheet = new SpriteSheet();
            SpriteSheetHolder _holder = AssetLoader.Load<SpriteSheetHolder>(path, contentType);

            if (_holder != null && _holder.spriteSheets.ContainsKey(key))
            {
                _spriteSheet.data = _holder.spriteSheets[key];

                // Sheets whose path contains "deco" log the graphic file name after the last '/'
                // together with the key.
                if (path.Contains("deco"))
                    Debug.WriteLine("   DECO LOADED :: " + _holder.spriteSheets[key].graphicPath.Remove(0, _holder.spriteSheets[key].graphicPath.LastIndexOf('/') + 1) + " : " + key);
            }
            else
                Debug.WriteLine("SpriteSheet not found: {0} {1}", path, key);

            _spriteSheet.Path = path;
            _spriteSheet.Key = key;

            return _spriteSheet;

        }

        public static SpriteSheet randomSpriteSheet(string spriteSheet, AssetLoader.ContentType contentType = AssetLoader.ContentType.Default)
        {
            SpriteSheetHolder _holder = AssetLoader.Load<SpriteSheetHolder>(spriteSheet, contentType);

            Random random = Utils.random;

            // Next(Count) yields an index from 0 to Count-1, for example 0 to 2 for three keys.
            // The key at that index is then loaded again through getSpriteSheet.
            int randomNumber = random.Next(_holder.spriteSheets.Count);

            return getSpriteSheet(spriteSheet, _holder.spriteSheets.ElementAt(randomNumber).Key, contentType);
        }

        public static SpriteSheet stillImage(string path, AssetLoader.ContentType contentType = AssetLoader.ContentType.Default)
        {
            Texture2D _image = AssetLoader.Load<Texture2D>(path, contentType);

            SpriteSheet _spriteSheet = new SpriteSheet();
            SpriteSheetAnimationData animation = new SpriteSheetAnimationData(); 

            _spriteSheet.data = new SpriteSheetData();
            _spriteSheet.data.graphicPath = path;
            _spriteSheet.data.animationEndAction = "hold";
            _spriteSheet.data.animation = new SpriteSheetAnimationData[1] { animation };
            // The one frame starts at 0,0 with no offset and covers the whole texture, so a 64x32
            // image gives one 64x32 frame that holds at its end.
            animation.yOffset = animation.xOffset = animation.y = animation.x = 0;
            animation.width = _image.Width;
            animation.height = _image.Height;
            animation.frameHold = 1;
            _image = null;

            return _spriteSheet;
        }
    }
}
