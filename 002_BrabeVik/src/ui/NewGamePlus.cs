/*
 * Shows a popup centred in the UI frame with a heading, a wrapped description and a Continue
 * prompt. Each update returns to the Start screen once A or Back is pressed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.sound;

namespace BrabeVik.ui
{
    public class NewGamePlus : BasicMenu
    {
        /*
            You have unlocked New Game +!
            Select Continue to try a new challenge!
        */

        private DecoEntity bg;

        private TextObject congrats, desc;

        private BrabeVik.ui.elements.InputElement aContinue;

        public NewGamePlus() : base(0)
        {
            // LOAD UP THOSE ASSETS
            _useBg = false;
            _disableBack = true;

            bg = NewDeco(0, 0, "ui/UI_PrimaryXML", "AwardPopup", 0.2f);
            // Centres the popup by subtracting half its sprite size from the frame centre.
            bg.X = GameData.UIFRAME.Center.X - (bg.renderObject.renderRect.Width* 0.5f);
            bg.Y = GameData.UIFRAME.Center.Y - (bg.renderObject.renderRect.Height * 0.5f);

            congrats = NewTextObject("Congratulations!", "font/Menu_30pt");
            congrats.X = GameData.UIFRAME.Center.X - congrats.HalfWidth;
            congrats.Y = bg.Y + 160;

            desc = NewTextObject("You have unlocked New Game Plus!\nSelect Continue to try a new challenge!", "font/Menu_20pt");
            desc.Color = new Color(64, 41, 21);
            desc.TextboxWidth = 500;
            desc.Align = TextObject.Alignment.Center;
            desc.X = GameData.UIFRAME.Center.X - desc.HalfWidth;
            // The description sits 15 units below the heading.
            desc.Y = congrats.Y + congrats.Height + 15;

            aContinue = new BrabeVik.ui.elements.InputElement(GameInput.Key.A, focusGroup, "Continue");
            aContinue.X = GameData.UIFRAME.Center.X - aContinue.halfWidth;
            // The Continue prompt is centred horizontally, with its bottom 25 units above the
            // popup's bottom edge.
            aContinue.Y = bg.Y + bg.renderObject.renderRect.Height - aContinue.Height - 25;

            entities.Add(aContinue);
            // Restricts the focus group to the PRIMARY_ONLY control mode.
            focusGroup.CurrentControlMode = DaldeRio.engineCore.ui.FocusGroup.ControlMode.PRIMARY_ONLY;
        }

        public override void update()
        {
            base.update();

            // Both A and Back lead to the Start screen.
            if (focusGroup.InputPressed(GameInput.Key.A) || focusGroup.InputPressed(GameInput.Key.Back))
                GameData.ui.ShowScreen(UI.MenuScreen.Start);
        }

    }
}
