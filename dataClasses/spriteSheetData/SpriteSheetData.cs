using System.Collections.Generic;

namespace dataClasses.spriteSheetData
{
    /// <summary>
    /// A content file of named sprite sheets, each a graphic and its animation frames.
    /// </summary>
    public class SpriteSheetHolder
    {
        public Dictionary<string, SpriteSheetData> spriteSheets = new Dictionary<string, SpriteSheetData>();
    }

    public class SpriteSheetData
    {
        /// <summary>Texture asset name, loaded when the sheet is used.</summary>
        public string graphicPath;
        /// <summary>"loop", "hold"; anything else loops.</summary>
        public string animationEndAction;
        public SpriteSheetAnimationData[] animation;
    }

    public class SpriteSheetAnimationData
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public int xOffset;
        public int yOffset;
        /// <summary>Renders each frame stays for.</summary>
        public int frameHold;
    }
}
