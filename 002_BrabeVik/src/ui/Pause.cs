/*
 * Builds the in-game pause menu: a centred panel with six text buttons stacked down it, plus
 * handler methods named after each Button value. Pressing B on the screen's specified controller
 * resumes the game by returning the engine to Game mode. Restart, Main Menu and Quit all open a
 * Confirmation screen. Each hands it a title, a MethodInfo found by reflection, the object to call
 * it on and, for the first two, an argument array. The How to Play and Options handlers pass this
 * screen's controller on to the screens they open.
 */
using BrabeVik.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using BrabeVik.ui;

namespace BrabeVik.ui
{
    public class Pause : MenuScreen
    {
        enum Button
        {
            Resume,
            HowToPlay,
            RestartMission,
            Options,
            MainMenu,
            Quit
        }

        DecoEntity _pauseBg;

        TextButton _resume;
        TextButton _howToPlay;
        TextButton _restart;
        TextButton _options;
        TextButton _menu;
        TextButton _quit;

        public Pause() : base(6)
        {

            // Input comes only from the controller stored in focusGroup.SpecifiedController, which
            // the handlers below copy to the screens they open.
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;
            _useSnapshot = true;
            _disableBack = true;

            //MAIN

            _pauseBg = NewDeco(0, 0, "ui/UI_PrimaryXML", "PauseMenu");
            // This centres the panel in the UI frame: the frame's left edge, plus half the frame
            // width, minus half the panel width. The Y line does the same vertically.
            _pauseBg.X = GameData.UIFRAME.Left + GameData.UIFRAME.Width * 0.5f - _pauseBg.renderObject.renderRect.Width * 0.5f;
            _pauseBg.Y = GameData.UIFRAME.Top + GameData.UIFRAME.Height * 0.5f - _pauseBg.renderObject.renderRect.Height * 0.5f;
            _pauseBg.layer = .200f;

            _resume = this.NewTextButton(0, 0, "Resume", "font/Menu_24pt", Button.Resume, 0, 0);
            _howToPlay = this.NewTextButton(0, 0, "How to Play", "font/Menu_24pt", Button.HowToPlay, 1, 0);
            _restart = this.NewTextButton(0, 0, "Restart Mission", "font/Menu_24pt", Button.RestartMission, 2, 0);
            _options = this.NewTextButton(0, 0, "Options", "font/Menu_24pt", Button.Options, 3, 0);
            _menu = this.NewTextButton(0, 0, "Main Menu", "font/Menu_24pt", Button.MainMenu, 4, 0);
            _quit = this.NewTextButton(0, 0, "Dignified Quit", "font/Menu_24pt", Button.Quit, 5, 0);

            TextButton[] buttons ={
                _resume,
                _howToPlay,
                _restart,
                _options,
                _menu,
                _quit
                            };

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Font = "font/Menu_24pt";
                buttons[i].Color_Selected = Color.White;
                buttons[i].Color_Up = buttons[i].Color_Down = new Color(64, 41, 21);
                buttons[i].Color_Disabled = Color.DimGray;
                // Each button is centred on the panel. The first sits 120 units below the panel
                // top, and each later one is 45 lower, so the sixth is 345 below.
                buttons[i].X = _pauseBg.X + _pauseBg.renderObject.renderRect.Width * .5f - buttons[i].halfWidth;
                buttons[i].Y = _pauseBg.Y + 120 + (i * 45);
                buttons[i].SFX_DOWN = "FX_Menu_buttonConfirm";
            }
        }

        public override void update()
        {
            // The base update runs before the B check, so the menu's own input is handled first.
            base.update();
            if (focusGroup.SpecifiedController.B.pressed)
                handleResume();
        }

        public void handleResume()
        {
            EngineCore.DoMode(EngineCore.EngineMode.Game);
        }

        public void handleHowToPlay()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_0);
            // All five How to Play pages get this controller, so the player who paused can page
            // through them.
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_0).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_1).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_2).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_3).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_4).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
        }

        public void handleRestartMission()
        {
            // The argument array is Briefing, the current level's data and false, ready for
            // ShowScreen.
            GameData.ui.ShowScreen(UI.MenuScreen.Confirmation, new
            {
                title = "RESTART MISSION",
                method = GameData.ui.GetType().GetMethod("ShowScreen"),
                obj = GameData.ui,
                param = new object[] {
                    UI.MenuScreen.Briefing,
                    GameData.GetLevelData(GameData.CurrentLevel),
                    false
                }
            });
        }

        public void handleOptions()
        {
            // Pause is passed to ShowScreen as the second argument for Options.
            GameData.ui.ShowScreen(UI.MenuScreen.Options, UI.MenuScreen.Pause);
            GameData.ui.RetrieveScreen(UI.MenuScreen.Options).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
        }

        public void handleMainMenu()
        {
            // The argument array is Start, null and false, again for ShowScreen.
            GameData.ui.ShowScreen(UI.MenuScreen.Confirmation, new
            {
                title = "EXIT TO MAIN MENU",
                method = GameData.ui.GetType().GetMethod("ShowScreen"),
                obj = GameData.ui,
                param = new object[] {
                    UI.MenuScreen.Start,
                    null,
                    false
                }
            });
        }

        public void handleQuit()
        {
            // No param is passed, so Exit is invoked without parameters.
            GameData.ui.ShowScreen(UI.MenuScreen.Confirmation, new
            {
                title = "EXIT GAME",
                method = GameData.engine.GetType().GetMethod("Exit"),
                obj = GameData.engine
            });
        }
    }
}
