/*
 * Shows a two-page controls tutorial. The constructor lays out the popup, images, arrows and input
 * prompts relative to the centered popup and groups them into page arrays. Page 0 holds the bumper
 * image, the button or key image depending on GameData.XBOX, the right arrow and the Next prompt.
 * Page 1 holds the controller image, the left arrow and the Back and Begin prompts. ShowPage
 * toggles visibility through reflection. update turns pages, and on the last page it sets the
 * NewGame data to false, switches the engine to menu mode and saves.
 */
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DaldeRio.engineCore;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using BrabeVik.ui.elements;


namespace BrabeVik.ui
{
    public class Tutorial : MenuScreen
    {
        DecoEntity
            tutorialPopup,
            tutorialBumpers,
            tutorialButtons,
            tutorialKeys,
            tutorialController,

            LeftArrow,
            RightArrow;

        InputElement
            BackPrompt, NextPrompt, StartPrompt;

        /// <summary>
        /// LastPage is set to Pages.Length - 1 at the end of the constructor. CurrentPage is
        /// unsigned, so update checks it against 0 before stepping back.
        /// </summary>
        uint LastPage;
        uint CurrentPage = 0;
        object[][] Pages = new object[2][];


        public Tutorial() : base()
        {
            _disableBack = true;
            _useSnapshot = true;

            focusGroup.CurrentControlMode = FocusGroup.ControlMode.PRIMARY_ONLY;


            // INTITIALIZE ELEMENTS
            tutorialPopup = NewDeco(0, 0, "ui/UI_PrimaryXML", "TutorialPopup", -1f);
            // The popup is centered in UIFRAME, and every other element is placed from its
            // position.
            tutorialPopup.X = GameData.UIFRAME.Center.X - tutorialPopup.renderObject.renderRect.Width * 0.5f;
            tutorialPopup.Y = GameData.UIFRAME.Center.Y - tutorialPopup.renderObject.renderRect.Height * 0.5f;
            tutorialPopup.layer = 0.2f;

            tutorialBumpers = NewDeco(0, 0, "ui/UI_PrimaryXML", "Tutorial_Bumpers", -1f);
            tutorialBumpers.X = GameData.UIFRAME.Center.X - tutorialBumpers.renderObject.renderRect.Width * 0.5f;
            tutorialBumpers.Y = tutorialPopup.Y + 75;
            tutorialBumpers.layer = 0.1f;

            tutorialButtons = NewDeco(0, 0, "ui/UI_PrimaryXML", "Tutorial_Buttons", -1f);
            tutorialButtons.X = GameData.UIFRAME.Center.X - tutorialButtons.renderObject.renderRect.Width * 0.5f;
            tutorialButtons.Y = tutorialBumpers.Y + tutorialBumpers.renderObject.renderRect.Height + 25f;
            tutorialButtons.layer = 0.1f;

            tutorialKeys = NewDeco(0, 0, "ui/UI_PrimaryXML", "Tutorial_Keys", -1f);
            tutorialKeys.X = GameData.UIFRAME.Center.X - tutorialKeys.renderObject.renderRect.Width * 0.5f;
            tutorialKeys.Y = tutorialBumpers.Y + tutorialKeys.renderObject.renderRect.Height + 75f;
            tutorialKeys.layer = 0.1f;


            if (GameData.XBOX)
            {
                tutorialController = NewDeco(0, 0, "ui/UI_PrimaryXML", "Tutorial_Controller", -1f);
                // The console controller image is shifted 60 pixels left of center, while the PC
                // image is centered.
                tutorialController.X = GameData.UIFRAME.Center.X - tutorialController.renderObject.renderRect.Width * 0.5f - 60;
            }
            else 
            {
                tutorialController = NewDeco(0, 0, "ui/UI_PrimaryXML", "Tutorial_Controller_PC", -1f);
                tutorialController.X = GameData.UIFRAME.Center.X - tutorialController.renderObject.renderRect.Width * 0.5f;
            }
            tutorialController.Y = tutorialPopup.Y + 100;
            tutorialController.layer = 0.1f;

            LeftArrow = NewDeco(0, 0, "ui/UI_PrimaryXML", "LeftArrow_Active", -1f);
            // The arrows sit at fixed offsets of 235 and 635 from the popup's left edge, and 15
            // pixels above its bottom edge.
            LeftArrow.X = tutorialPopup.X + 235;
            LeftArrow.Y = tutorialPopup.Y + tutorialPopup.renderObject.renderRect.Height - LeftArrow.renderObject.renderRect.Height - 15f;
            LeftArrow.layer = 0.1f;

            RightArrow = NewDeco(0, 0, "ui/UI_PrimaryXML", "RightArrow_Active", -1f);
            RightArrow.X = tutorialPopup.X + 635;
            RightArrow.Y = tutorialPopup.Y + tutorialPopup.renderObject.renderRect.Height - RightArrow.renderObject.renderRect.Height - 15f;
            RightArrow.layer = 0.1f;

            NextPrompt = new InputElement(GameInput.Key.Start, focusGroup, "Next", 0, 0);
            NextPrompt.Position = InputElement.LabelPosition.Left;
            // Next is right-aligned 5 pixels left of the right arrow and vertically centered on
            // it; Back mirrors this to the right of the left arrow.
            NextPrompt.X = RightArrow.X - NextPrompt.Width - 5f;
            NextPrompt.Y = RightArrow.Y + RightArrow.renderObject.renderRect.Height * 0.5f - NextPrompt.halfHeight;
            NextPrompt.layer = 0.1f;
            entities.Add(NextPrompt);

            BackPrompt = new InputElement(GameInput.Key.Back, focusGroup, "Back", 0, 0);
            BackPrompt.X = LeftArrow.X + LeftArrow.renderObject.renderRect.Width + 5f;
            BackPrompt.Y = LeftArrow.Y + LeftArrow.renderObject.renderRect.Height * 0.5f - BackPrompt.halfHeight;
            BackPrompt.layer = 0.1f;
            entities.Add(BackPrompt);

            StartPrompt = new InputElement(GameInput.Key.A, focusGroup, "Begin", 0, 0);
            // Begin's right edge sits 665 pixels from the popup's left, on the right arrow's row,
            // which page 1 does not show.
            StartPrompt.X = tutorialPopup.X + 665 - StartPrompt.Width;
            StartPrompt.Y = RightArrow.Y + RightArrow.renderObject.renderRect.Height * 0.5f - StartPrompt.halfHeight;
            StartPrompt.layer = 0.1f;
            entities.Add(StartPrompt);


            // Going to build up a list of "pages", and their screens
            tutorialButtons.Visible = false;
            // Only one of these two images goes on page 0. The other belongs to no page, so
            // ShowPage never touches it, and this keeps it hidden.
            tutorialKeys.Visible = false;

            if (GameData.XBOX)
                Pages[0] = new object[] { tutorialBumpers, tutorialButtons, RightArrow, NextPrompt };
            else
                Pages[0] = new object[] { tutorialBumpers, tutorialKeys, RightArrow, NextPrompt };

            Pages[1] = new object[] { tutorialController, LeftArrow, BackPrompt, StartPrompt };


            // With two pages this is 1.
            LastPage = (uint)(Pages.Length - 1);
        }
        public override void onShow(object args = null)
        {
            base.onShow(args);

            // Every show starts from the first page, whatever page was open before.
            ShowPage(0);
        }

        public override void update()
        {
            base.update();

            // The checks form one chain, so a single press does one thing. On page 0, Start only
            // moves to page 1; finishing needs Start or A while already on the last page. The
            // CurrentPage != 0 guard keeps the unsigned CurrentPage - 1 from wrapping around.
            if ((focusGroup.InputPressed(GameInput.Key.Left) || focusGroup.InputPressed(GameInput.Key.Back)) && CurrentPage != 0)
            {
                ShowPage(CurrentPage - 1);
            }
            else if ((focusGroup.InputPressed(GameInput.Key.Right) || focusGroup.InputPressed(GameInput.Key.Start)) && CurrentPage < LastPage)
            {
                ShowPage(CurrentPage + 1);
            }
            else if ((focusGroup.InputPressed(GameInput.Key.Start) || focusGroup.InputPressed(GameInput.Key.A)) && CurrentPage == LastPage)
            {
                // The save comes after the flag is cleared and the mode is changed, so the saved
                // data has NewGame false.
                GameData.SetData("NewGame", false);
                EngineCore.DoMode(EngineCore.EngineMode.Menu);

                DaldeRio.engineCore.file.FileManager.Save();
            }
        }

        /// <summary>
        /// Page entries are typed as object, so each one's Visible is found by reflection: a public
        /// field first, then a property. An entry with neither is skipped. Every other page is
        /// hidden before the requested one is shown, so an entry on both pages ends up visible. A
        /// page past LastPage hides every page and then throws at Pages[page].
        /// </summary>
        private void ShowPage(uint page)
        {
            for (int i = 0; i < Pages.Length; i++)
            {
                if (i == page) continue;

                for (int j = 0; j < Pages[i].Length; j++)
                {
                    if (Pages[i][j].GetType().GetField("Visible") != null)
                        Pages[i][j].GetType().GetField("Visible").SetValue(Pages[i][j], false);

                    else if (Pages[i][j].GetType().GetProperty("Visible") != null)
                        Pages[i][j].GetType().GetProperty("Visible").SetValue(Pages[i][j], false, null);
                }

            }
			
			int p;
            for (p = 0; p < Pages[page].Length; p++)
            {
                if (Pages[page][p].GetType().GetField("Visible") != null)
                    Pages[page][p].GetType().GetField("Visible").SetValue(Pages[page][p], true);

                else if (Pages[page][p].GetType().GetProperty("Visible") != null)
                    Pages[page][p].GetType().GetProperty("Visible").SetValue(Pages[page][p], true, null);
            }

            CurrentPage = page;
        }
    }
}
