/*
 * Runs a five-page tutorial popup. The constructor builds the popup frame, page number, arrows and
 * the Next, Back and Begin prompts, and it records which prompts each page shows. onShow opens the
 * page passed in args, and ShowPage switches Visible on each page's objects through reflection.
 * update reads Left/Back and Right/A to call the virtual PREVIOUSPAGE and NEXTPAGE hooks. On the
 * last page, A or Start either enters a new game or shows the pause screen.
 */
using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.ui;
using BrabeVik.ui.elements;
using System.Reflection;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.file;

namespace BrabeVik.ui
{
    public class HowToPlay : MenuScreen
    {
        /// <summary>
        /// Index into Pages. It is set only by ShowPage and is compared against LastPage in update.
        /// </summary>
        private uint CurrentPage = 0;
        /// <summary>
        /// Each entry lists the objects shown on one page and is indexed by TutorialEnum values.
        /// The array length of 5 makes LastPage 4.
        /// </summary>
        private object[][] Pages = new object[5][];
        private InputElement BackPrompt;
        private InputElement NextPrompt;
        private InputElement StartPrompt;
        private DecoEntity[] TutorialImages = new DecoEntity[5];
        protected PositionalSound tutSound = null;

        private DecoEntity tutorialPopup, LeftArrow, RightArrow;
        private TextObject tutorialPage;
        private uint LastPage;

        public HowToPlay() : base(0)
        {
            _disableBack = true;
            _useSnapshot = true;
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            #region Learn to play
            tutorialPopup = NewDeco(0, 0, "ui/UI_TutorialXML", "TutorialPopup");
            tutorialPopup.X = GameData.UIFRAME.Center.X - tutorialPopup.renderObject.renderRect.Width * 0.5f;
            tutorialPopup.Y = GameData.UIFRAME.Center.Y - tutorialPopup.renderObject.renderRect.Height * 0.5f;
            tutorialPopup.layer = 0.3f;

            tutorialPage = NewTextObject("1", "font/Menu_20pt", 0, 0);
            tutorialPage.X = GameData.UIFRAME.Center.X - tutorialPage.halfWidth - 15f; //center text in box
            tutorialPage.Y = tutorialPopup.Y + tutorialPopup.renderObject.renderRect.Height - tutorialPage.Height - 22;
            tutorialPage.layer = 0.1f;
            tutorialPage.Visible = false;

            LeftArrow = NewDeco(0, 0, "ui/UI_PrimaryXML", "LeftArrow_Active");
            // The arrows sit at fixed offsets of 235 and 635 pixels into the popup, 15 pixels
            // above its bottom edge.
            LeftArrow.X = tutorialPopup.X + 235;
            LeftArrow.Y = tutorialPopup.Y + tutorialPopup.renderObject.renderRect.Height - LeftArrow.renderObject.renderRect.Height - 15;
            LeftArrow.layer = 0.1f;
            LeftArrow.Visible = false;

            RightArrow = NewDeco(0, 0, "ui/UI_PrimaryXML", "RightArrow_Active");
            RightArrow.X = tutorialPopup.X + 635;
            RightArrow.Y = tutorialPopup.Y + tutorialPopup.renderObject.renderRect.Height - RightArrow.renderObject.renderRect.Height - 15;
            RightArrow.layer = 0.1f;
            RightArrow.Visible = false;

            NextPrompt = new InputElement(GameInput.Key.A, focusGroup, "Next");
            NextPrompt.Position = BrabeVik.ui.elements.InputElement.LabelPosition.Left;
            // Ends 5 pixels left of RightArrow and is vertically centred on the arrow's height.
            NextPrompt.X = RightArrow.X - NextPrompt.Width - 5;
            NextPrompt.Y = RightArrow.Y + RightArrow.renderObject.renderRect.Height*.5f - NextPrompt.halfHeight;
            NextPrompt.layer = 0.1f;
            NextPrompt.update();
            entities.Add(NextPrompt);

            BackPrompt = new InputElement(GameInput.Key.Back, focusGroup, "Back");
            BackPrompt.X = LeftArrow.X + LeftArrow.renderObject.renderRect.Width + 5;
            BackPrompt.Y = LeftArrow.Y + LeftArrow.renderObject.renderRect.Height*.5f - BackPrompt.halfHeight;
            BackPrompt.layer = 0.1f;
            BackPrompt.update();
            entities.Add(BackPrompt);

            StartPrompt = new InputElement(GameInput.Key.Start, focusGroup, "Begin");
            // Begin's right edge is fixed at popup X + 665, which is 30 pixels past RightArrow's
            // left edge at + 635.
            StartPrompt.X = tutorialPopup.X + 665 - StartPrompt.Width;
            StartPrompt.Y = RightArrow.Y + RightArrow.renderObject.renderRect.Height * .5f - StartPrompt.halfHeight;
            StartPrompt.layer = 0.1f;
            StartPrompt.update();
            entities.Add(StartPrompt);

            // The same prompt objects appear on several pages, so ShowPage must hide the other
            // pages before it shows the current one, or a shared prompt could end up hidden.
            // LeftArrow, RightArrow and tutorialPage are in no page, so ShowPage never changes
            // their visibility.
            Pages[(int)TutorialEnum.MAIN1] = new object[] { NextPrompt };
            Pages[(int)TutorialEnum.MAIN2] = new object[] { NextPrompt, BackPrompt };
            Pages[(int)TutorialEnum.SHARD1] = new object[] { NextPrompt, BackPrompt };
            Pages[(int)TutorialEnum.SHARD2] = new object[] { NextPrompt, BackPrompt };
            Pages[(int)TutorialEnum.POWERUPS] = new object[] { BackPrompt, StartPrompt };

            // Derived from the array size. A new page needs both a larger Pages array and its own
            // entry, because ShowPage reads Length on every entry and a null entry would throw.
            LastPage = (uint)(Pages.Length - 1);
            #endregion
        }

        public override void onShow(object args = null)
        {
            base.onShow(args);

            // args, when given, is converted to the starting page index. For example, 2 opens the
            // third page and displays "3". An index beyond LastPage makes the Pages lookup in
            // ShowPage throw.
            if (args == null) ShowPage(0); 
            else ShowPage(Convert.ToUInt32(args));
            
        }

        public override void onClear()
        {
            base.onClear();

            if (tutSound != null)
                SoundManager.stopSound(tutSound);
            tutSound = null;
        }

        public override void update()
        {
            base.update();
            // Each branch returns, so at most one runs per frame. Back does nothing on page 0. On
            // the last page, A fails CurrentPage < LastPage and reaches the third branch, so A
            // acts as Next everywhere except the last page, where it finishes the tutorial.
            if ((focusGroup.InputPressed(GameInput.Key.Left) || focusGroup.InputPressed(GameInput.Key.Back))
                && CurrentPage != 0)
            {
                PREVIOUSPAGE();
                return;
            }

            else if ((focusGroup.InputPressed(GameInput.Key.Right) || focusGroup.InputPressed(GameInput.Key.A))
                && CurrentPage < LastPage)
            {
                NEXTPAGE();
                return;
            }

            else if ((focusGroup.InputPressed(GameInput.Key.A) || focusGroup.InputPressed(GameInput.Key.Start))
                && CurrentPage == LastPage)
            {
                // When NewGame is set the tutorial continues into play; otherwise the pause screen
                // is shown.
                if (GameData.NewGame)
                    ContinueToGame();
                else
                    GameData.ui.ShowScreen(UI.MenuScreen.Pause);
                return;
            }
        }

        /// <summary>
        /// Overridable hooks called by update for paging; their bodies are empty in this class.
        /// </summary>
        protected virtual void NEXTPAGE()
        {
        }

        protected virtual void PREVIOUSPAGE()
        {
        }

        /// <summary>
        /// Stops the tutorial sound, clears NewGame and switches the engine to game mode before
        /// saving, so the saved data already holds NewGame as false. The focus group is then
        /// returned to specified-controller mode.
        /// </summary>
        private void ContinueToGame()
        {
            if (tutSound != null)
                SoundManager.stopSound(tutSound);
            tutSound = null;

            GameData.SetData("NewGame", false);
            EngineCore.DoMode(EngineCore.EngineMode.Game);
            FileManager.Save();

            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;
        }

        /// <summary>
        /// Visible is looked up by reflection as a public field or else a property, so Pages can
        /// hold any object type, and objects with neither are skipped. For example, ShowPage(4)
        /// hides Next and Back through pages 0-3, then shows Back and Begin, leaving Next hidden.
        /// </summary>
        private void ShowPage(uint page)
        {
            // turn off elements on all but the current page
            for (int j = 0; j < Pages.Length; j++)
            {
                if (j == page)
                    continue;
                for (int k = 0; k < Pages[j].Length; k++)
                {
                    if (Pages[j][k].GetType().GetField("Visible") != null)
                        Pages[j][k].GetType().GetField("Visible").SetValue(Pages[j][k], false);
                    else if (Pages[j][k].GetType().GetProperty("Visible") != null)
                        Pages[j][k].GetType().GetProperty("Visible").SetValue(Pages[j][k], false, null);
                }
            }
            // turn on all the elements for the current page
            for (int k = 0; k < Pages[page].Length; k++)
            {
                if (Pages[page][k].GetType().GetField("Visible") != null)
                    Pages[page][k].GetType().GetField("Visible").SetValue(Pages[page][k], true);
                else if (Pages[page][k].GetType().GetProperty("Visible") != null)
                    Pages[page][k].GetType().GetProperty("Visible").SetValue(Pages[page][k], true, null);
            }

            CurrentPage = page;
            tutorialPage.Text = (CurrentPage + 1).ToString();
        }
    }
}
