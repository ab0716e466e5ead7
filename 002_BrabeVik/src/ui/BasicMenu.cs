/*
 * Provides a base menu screen with a title, a subtitle and Back, Accept and Start prompts, built
 * by every constructor and positioned against GameData.UIFRAME each time the screen is shown.
 * Subclasses choose which of these objects to add to their drawn lists. NewBasicButton places
 * named buttons into the focus grid and the button list.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using BrabeVik.ui.elements;
using System;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;

namespace BrabeVik.ui
{
    public class BasicMenu : MenuScreen
    {
        protected TextObject _menuTitle;
        protected TextObject _menuSubtitle;
        protected InputElement _backPrompt;
        protected InputElement _startPrompt;
        protected InputElement _acceptPrompt;

        public BasicMenu()
            : this(1)
        {
        }

        public BasicMenu(uint fyDim)
            : base(fyDim, "ui/menu_background")
        {
            BuildElements();
        }
        public BasicMenu(uint fyDim, uint fxDim)
            : base(fyDim, fxDim, "ui/menu_background")
        {
            BuildElements();
        }

        /// <summary>
        /// Every object starts at 0,0, and onShow places them later from their measured sizes. The
        /// prompts are given focusGroup, so it must already exist when this runs from a
        /// constructor.
        /// </summary>
        private void BuildElements()
        {
            _menuTitle = new TextObject("Title", "font/Menu_30pt", 0, 0);
            _menuSubtitle = new TextObject("- Subtitle", "font/Menu_24pt", 0, 0);
            _backPrompt = new InputElement(GameInput.Key.Back, focusGroup, "Back");
            _acceptPrompt = new InputElement(GameInput.Key.A, focusGroup, "Accept");
            _startPrompt = new InputElement(GameInput.Key.Start, focusGroup, "Start");
        }

        public override void onShow(object args = null)
        {
            base.onShow(args);
            _menuTitle.X = GameData.UIFRAME.Left + 10;
            _menuTitle.Y = GameData.UIFRAME.Top + 10;
            _menuSubtitle.X = _menuTitle.X + _menuTitle.Width + 10;
            // Aligns the subtitle's bottom 2 pixels above the title's bottom. For example, a title
            // at Y 10 with height 40 and a subtitle of height 30 give 10 + 40 - 30 - 2 = 18.
            _menuSubtitle.Y = _menuTitle.Y + _menuTitle.Height - _menuSubtitle.Height-2;

            // Each prompt's update runs before its Width and Height are read for bottom-anchored
            // placement.
            _backPrompt.update();
            _backPrompt.X = GameData.UIFRAME.Left + 10;
            _backPrompt.Y = GameData.UIFRAME.Bottom - _backPrompt.Height - 10;

            _acceptPrompt.update();
            _acceptPrompt.X = GameData.UIFRAME.Right - _acceptPrompt.Width - 10;
            _acceptPrompt.Y = GameData.UIFRAME.Bottom - _acceptPrompt.Height - 10;

            _startPrompt.update();
            // Start shares Accept's right-edge anchor but sits 15 pixels above the frame bottom
            // instead of 10.
            _startPrompt.X = GameData.UIFRAME.Right - _startPrompt.Width - 10;
            _startPrompt.Y = GameData.UIFRAME.Bottom - _startPrompt.Height - 15;
        }

        /// <summary>
        /// Throws ArgumentException when _fg is null. The button's name is enumId's text, so
        /// Button.Credits gives "Credits". It goes into row yIndex and column xIndex of _fg and is
        /// appended to _btns. A layer of -1 keeps the button's default layer.
        /// </summary>
        protected BasicButton NewBasicButton(float x, float y, string label, Enum enumId, uint yIndex, uint xIndex = 0, uint padding = 0, float layer = -1)
        {
            if (_fg == null)
                throw new ArgumentException("Instatiate the FocusGroup first!");

            BasicButton basicButton = new BasicButton(x, y, label, padding, "ui/UI_GenericButtonsXML", "");
            basicButton.name = enumId.ToString();
            basicButton.ContentType = this.ContentType;
            basicButton.renderObject.layerOffset = 0.5f;
            if (layer != -1)
                basicButton.layer = layer;
            _fg.AddElementToIndex(basicButton, yIndex, xIndex);
            _btns.Add(basicButton);
            return basicButton;
        }
    }
}
