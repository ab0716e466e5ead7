/*
 * Shows the game-over menu with a centred title, a subtitle and two buttons laid out once in the
 * constructor relative to GameData.UIFRAME. Try Again reopens the Briefing screen with fresh data
 * for GameData.CurrentLevel and restarts the current background music, which onShow stopped before
 * showing the menu. Save and Quit returns to the Start screen with no arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DaldeRio.engineCore.input;

using DaldeRio.engineCore.ui;

using BrabeVik.ui.elements;

using DaldeRio.engineCore.file;
using DaldeRio.engineCore.sound;

using BrabeVik.objects;

namespace BrabeVik.ui
{
    public class GameOver : BasicMenu
    {
        private enum Button
        {
            Yes, No
        }

        private BasicButton YesBtn;
        private BasicButton NoBtn;

        private TextObject RisenText;
        private TextObject FailedText;
        
        public GameOver()
            : base(1u, (uint)2)
        {
            // Only the specified controller (the primary input if none is set) moves focus.
            this.focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            this._bgAlpha = 65;

            YesBtn = NewBasicButton(0, 0, "    Try Again    ", Button.Yes, 0u);

            // The two buttons sit 50 px either side of the frame's centre at two-thirds of its
            // height, with Try Again's right edge to the left of centre.
            YesBtn.X = (GameData.UIFRAME.Center.X - (long)YesBtn.Width - 50);
            YesBtn.Y = GameData.UIFRAME.Top + GameData.UIFRAME.Height * 0.667f;

            NoBtn = NewBasicButton(0, 0, "Save and Quit", Button.No, 0u, 1u);

            NoBtn.X = (GameData.UIFRAME.Center.X + 50);
            NoBtn.Y = GameData.UIFRAME.Top + GameData.UIFRAME.Height * 0.667f;

            RisenText = NewTextObject("The Ravager Has Risen", "font/Menu_50pt");
            // Centred by subtracting half the text width; FailedText is placed 25 px below the
            // bottom of RisenText.
            RisenText.X = GameData.UIFRAME.Center.X - RisenText.HalfWidth;
            RisenText.Y = GameData.UIFRAME.Top + GameData.UIFRAME.Height * 0.25f;

            FailedText = NewTextObject("You Have Failed", "font/Menu_24pt");
            FailedText.X = GameData.UIFRAME.Center.X - FailedText.HalfWidth;
            FailedText.Y = RisenText.Y + RisenText.Height + 25;
        }

        /// <summary>
        /// Passing LevelData matters because Briefing.onShow skips all its setup for any other
        /// argument.
        /// </summary>
        public void handleYes()
        {
            GameData.ui.ShowScreen(BrabeVik.UI.MenuScreen.Briefing, GameData.GetLevelData(GameData.CurrentLevel));

            SoundManager.playBGM(SoundManager.currentBGM);
        }

        public void handleNo()
        {
            GameData.ui.ShowScreen(BrabeVik.UI.MenuScreen.Start, null);
        }

        public override void onShow(object args = null)
        {
            SoundManager.stopBGM();
            
            base.onShow(args);
        }
    }
}
