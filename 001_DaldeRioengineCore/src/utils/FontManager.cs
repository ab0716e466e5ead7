/*
 * Holds the game's shared SpriteFonts in static fields, which Load fills from default content by
 * asset name. Any field that Load does not assign stays null, and Load must run before those fonts
 * are read for drawing.
 */
#region usings
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion


namespace DaldeRio.engineCore.utils
{
    public  class FontManager
    {
        /// <summary>
        /// These fields are static, so every caller sees the same font instances, and each call to
        /// Load reassigns them.
        /// </summary>
        static public SpriteFont DEFAULT_FONT, TIMER_FONT;
        static public SpriteFont INFOLABEL_FONT, INFOTITLE_FONT, INFO_FONT, ACHIEVEMENT_FONT;
        static public SpriteFont ASCORE_FONT, APTS_FONT, ATITLE_FONT, EDITOR_FONT;


        /// <summary>
        /// Each font is fetched through AssetLoader with its own asset name. Names with the
        /// "fonts/" prefix load from that folder, and the others load without a folder prefix.
        /// </summary>
        static public void Load()
        {
            // Default font
            DEFAULT_FONT = AssetLoader.Load<SpriteFont>("textOverlay", AssetLoader.ContentType.Default);

            // Timer display
            TIMER_FONT = AssetLoader.Load<SpriteFont>("timerFont", AssetLoader.ContentType.Default);

            // Info labels
            INFOLABEL_FONT = AssetLoader.Load<SpriteFont>("fonts/a_infoLabel", AssetLoader.ContentType.Default);

            // Info titles
            INFOTITLE_FONT = AssetLoader.Load<SpriteFont>("fonts/a_infoTitle", AssetLoader.ContentType.Default);

            // Info fonts
            INFO_FONT = AssetLoader.Load<SpriteFont>("fonts/a_info", AssetLoader.ContentType.Default);

            // Achievements overlay
            ACHIEVEMENT_FONT = AssetLoader.Load<SpriteFont>("achievementsOverlay", AssetLoader.ContentType.Default);

            // Score display
            ASCORE_FONT = AssetLoader.Load<SpriteFont>("fonts/a_score", AssetLoader.ContentType.Default);

            // "PTS:" display
            APTS_FONT = AssetLoader.Load<SpriteFont>("fonts/a_pts", AssetLoader.ContentType.Default);

            // Title font
            ATITLE_FONT = AssetLoader.Load<SpriteFont>("fonts/a_title", AssetLoader.ContentType.Default);
        }
    }
}
