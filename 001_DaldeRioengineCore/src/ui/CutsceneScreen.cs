/*
 * Steps through pages of text loaded from a JSON file on first use, keeping the current page index
 * and the milliseconds spent on it. onShow starts at the first page, update moves on by time or on
 * A or Start, and running past the last page shows NextScreen.
 */
using System;
using System.IO;
using System.Text.Json;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.ui
{
    /// <summary>
    /// Plays a cutscene: its pages of text, each shown for its time in milliseconds, then shows
    /// NextScreen. A or Start skips to the end. The data is "&lt;path&gt;.json" in the content
    /// folder: { "Pages": [ { "Text": "...", "Time": 3000 } ] }.
    /// </summary>
    public class CutsceneScreen : MenuScreen
    {
        public class CutscenePage
        {
            /// <summary>
            /// System.Text.Json matches these property names case-sensitively by default, so the
            /// JSON keys must be spelled exactly like this.
            /// </summary>
            public string Text { get; set; }
            public double Time { get; set; }
        }

        public class CutsceneData
        {
            public CutscenePage[] Pages { get; set; }
        }

        public Enum NextScreen;

        private string _path;
        private CutsceneData _data;
        private int _page;
        private double _time;
        private TextObject _textObject;

        /// <summary>
        /// The two flags are the screen's disableBack and useSnapshot (the last frame, dimmed,
        /// behind the text).
        /// </summary>
        public CutsceneScreen(Enum nextScreen, string path, bool disableBack, bool useSnapshot)
            : base()
        {
            NextScreen = nextScreen;
            _path = path;
            _disableBack = disableBack;
            _useSnapshot = useSnapshot;

            _textObject = NewTextObject("", "font/Menu_30pt");
            // With a textbox width the text's Width is always 1000, so placeText sets X to 640 -
            // 500 = 140 on the 1280-wide frame.
            _textObject.TextboxWidth = 1000;
            _textObject.Align = TextObject.Alignment.Center;
        }

        public string Font { get { return _textObject.Font; } set { _textObject.Font = value; placeText(); } }
        public string Text { get { return _textObject.Text; } set { _textObject.Text = value; placeText(); } }

        public CutsceneData Data
        {
            get
            {
                if (_data == null)
                {
                    using (Stream stream = TitleContainer.OpenStream(AssetLoader.RootDirectory + "/" + _path + ".json"))
                        _data = JsonSerializer.Deserialize<CutsceneData>(stream);
                }
                return _data;
            }
        }

        private void placeText()
        {
            _textObject.X = GameData.bufferWidth / 2f - _textObject.HalfWidth;
            _textObject.Y = GameData.bufferHeight / 2f - _textObject.HalfHeight;
        }

        public override void onShow(object args = null)
        {
            base.onShow(args);
            // Starting at -1 lets nextPage move to page 0 and reset the timer; with no pages it
            // shows NextScreen at once.
            _page = -1;
            nextPage();
        }

        public override void update()
        {
            base.update();
            // Once _page equals the page count, NextScreen has already been shown, so nothing more
            // happens.
            if (_page >= Data.Pages.Length)
                return;

            _time += GameData.elapsedTime;
            if (focusGroup.InputPressed(GameInput.Key.A) || focusGroup.InputPressed(GameInput.Key.Start))
            {
                // Skipping jumps to the last page and lets nextPage step past it: with 3 pages,
                // pressing A on page 0 sets 2, then 3, which shows NextScreen.
                _page = Data.Pages.Length - 1;
                nextPage();
            }
            else if (_time >= Data.Pages[_page].Time)
                nextPage();
        }

        private void nextPage()
        {
            _page++;
            _time = 0;
            if (_page < Data.Pages.Length)
                Text = Data.Pages[_page].Text;
            else
                GameData.ui.ShowScreen(NextScreen);
        }
    }
}
