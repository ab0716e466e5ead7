/*
 * Menu page that shows one other game at a time from a short list, with an image, title and
 * description over a slab, and lets Left and Right cycle through the list with wrap-around. Each
 * entry is an anonymous object read by reflection for its title, description and img properties,
 * and the list is chosen once in the constructor according to platform. The constructor lays out
 * every element relative to GameData.UIFRAME, then has to call SetGameData before ShowGameData,
 * because ShowGameData indexes the list that update also relies on.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;

namespace BrabeVik.ui
{
    public class More : BasicMenu
    {
        private DecoEntity _gameImage;
        private DecoEntity _descriptionBg;
        private TextObject _gameTitle;
        private TextObject _gameDescription;
        private DecoEntity _leftArrow;
        private DecoEntity _rightArrow;

        private object[] _gameData;
        private int _currentGame = 0;

        /// <summary>
        /// Entries are read only through reflection by property name, so every entry needs string
        /// properties named title, description and img; if one is missing, ShowGameData fails.
        /// </summary>
        private object _data_3dz = new
        {
            title = "Three Dead Zed",
            description = "Breaking out of a testing facility, Three Dead Zed lets you take control of an experimental zombie that can transform into three unique and distinct forms. With quick reflexes, a little problem solving, and some rescued kittens, players make a violent exit that won't be forgotten by their captors. Three Dead Zed is an action puzzle/platformer that features beautifully hand drawn characters and environments.",
            img = "Ad_3DZ"
        };

        private object _data_ad = new
        {
            title = "Astro Drop",
            description = "Astro Drop is a fast-paced \"fall and dodge\" game focused on speed and reflexes for Apple and Android devices. Featuring intuitive game controls, guide the most forgetful and impatient astronaut as he returns back to earth for some \"stupid\" reason. Sometimes there are things in life that just can't wait! You must race to your destination as fast as you can avoiding perilous obstacles in the process.",
            img = "Ad_AstroDrop"
        };

        public More()
            : base()
        {
            _menuTitle.Text = "More from Example Studio";
            textObjects.Add(_menuTitle);
            entities.Add(_backPrompt);   // From BasicMenu

            // Initialize the title text and description text
            _gameImage = NewDeco(0f, 0f, "ui/UI_PrimaryXML", "Ad_3DZ");
            // Centered horizontally, 65 pixels below the frame top; ShowGameData later swaps in
            // the current entry's frame.
            _gameImage.X = GameData.UIFRAME.Center.X;
            _gameImage.Y = GameData.UIFRAME.Top + 65;

            _descriptionBg = NewDeco(0f, 0f, "ui/UI_PrimaryXML", "MoreSlab");
            _descriptionBg.X = GameData.UIFRAME.Center.X;
            // The slab sits 50 pixels above the frame bottom, measured by its unscaled height; the
            // 1.15 vertical scale is applied afterwards.
            _descriptionBg.Y = GameData.UIFRAME.Bottom - _descriptionBg.renderObject.renderRect.Height - 50;
            _descriptionBg.renderObject.scale.Y = 1.15f;
            _descriptionBg.layer = 0.2f;

            _gameTitle = NewTextObject("Title", "font/Menu_24pt", 0f, 0f);
            _gameTitle.TextboxWidth = 600;
            _gameTitle.MaxLines = 1;
            _gameTitle.Align = TextObject.Alignment.Center;
            // Centered by subtracting half the textbox width from the frame center, inside a
            // 600-wide single-line box.
            _gameTitle.X = GameData.UIFRAME.Center.X - _gameTitle.HalfWidth;
            _gameTitle.Y = _descriptionBg.Y + 10;
            _gameTitle.Layer = 0.1f;

            _gameDescription = NewTextObject("", "font/Menu_15pt", 0f, 0f);
            _gameDescription.TextboxWidth = 680;
            _gameDescription.Color = new Color(64, 41, 21);
            _gameDescription.X = GameData.UIFRAME.Center.X - _gameDescription.HalfWidth;
            // The description starts directly under the title with no gap.
            _gameDescription.Y = _gameTitle.Y + _gameTitle.Height + 0;
            _gameDescription.Layer = 0.1f;

            _leftArrow = NewDeco(0f, 0f, "ui/UI_PrimaryXML", "LeftArrow_Active");
            // The arithmetic treats the slab's X as its center: half its width back from X is the
            // left edge, and the arrow sits 15 pixels inside it.
            _leftArrow.X = _descriptionBg.X - (_descriptionBg.renderObject.renderRect.Width * 0.5f) + 15;
            // Vertically centered on the slab as drawn, using its height times the same 1.15
            // scale, minus half the arrow's height.
            _leftArrow.Y = _descriptionBg.renderObject.renderRect.Y + _descriptionBg.renderObject.renderRect.Height * 1.15f * 0.5f - _leftArrow.renderObject.renderRect.Height * 0.5f;
            _leftArrow.layer = 0.1f;

            _rightArrow = NewDeco(0f, 0f, "ui/UI_PrimaryXML", "RightArrow_Active");
            // Mirrors the left arrow: the slab's right edge minus the arrow's own width, 15 pixels
            // in.
            _rightArrow.X = _descriptionBg.X + (_descriptionBg.renderObject.renderRect.Width * 0.5f) - _rightArrow.renderObject.renderRect.Width - 15;
            _rightArrow.Y = _descriptionBg.renderObject.renderRect.Y + _descriptionBg.renderObject.renderRect.Height * 1.15f * 0.5f - _rightArrow.renderObject.renderRect.Height * 0.5f;
            _rightArrow.layer = 0.1f;

            SetGameData();
            ShowGameData();
        }

        public override void update()
        {
            base.update();

            // With one entry there is nothing to cycle, so both arrows hide and Left and Right are
            // ignored.
            if (_gameData.Length > 1)
            {
                _leftArrow.Visible = true;
                _rightArrow.Visible = true;

                if (focusGroup.InputPressed(GameInput.Key.Left))
                {
                    // Wraps around at both ends: with two entries, Left from index 0 goes to 1,
                    // and Right from 1 goes back to 0.
                    if (_currentGame == 0)
                        _currentGame = _gameData.Length - 1;
                    else
                        _currentGame--;

                    ShowGameData();
                }

                if (focusGroup.InputPressed(GameInput.Key.Right))
                {
                    if (_currentGame == _gameData.Length - 1)
                        _currentGame = 0;
                    else
                        _currentGame++;

                    ShowGameData();
                }
            }
            else
            {
                _leftArrow.Visible = false;
                _rightArrow.Visible = false;
            }
        }

        private void ShowGameData()
        {
            // Each field is fetched by name from the entry's runtime type; the image frame is
            // looked up in the same UI sprite sheet the constructor used.
            _gameTitle.Text = (string)_gameData[_currentGame].GetType().GetProperty("title").GetValue(_gameData[_currentGame], null);
            _gameDescription.Text = (string)_gameData[_currentGame].GetType().GetProperty("description").GetValue(_gameData[_currentGame], null);
            _gameImage.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", (string)_gameData[_currentGame].GetType().GetProperty("img").GetValue(_gameData[_currentGame], null), _gameImage.ContentType));
        }

        private void SetGameData()
        {
            // Xbox builds list only the first entry, which keeps the arrows hidden.
            if (!GameData.XBOX)
            {
                _gameData = new object[] { _data_3dz, _data_ad };
            }
            else
            {
                _gameData = new object[] { _data_3dz };
            }
        }
    }
}
