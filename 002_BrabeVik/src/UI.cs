/*
 * Adds the game's own menu rules on top of the engine's UIWorld. The constructor sets the back and
 * select keys, the first and pause screens, and the two cutscene screens. Every other screen is
 * found by turning the enum name into a class name. Each frame, update plays the back sound when
 * back is allowed and pressed. ShowPause gives the pause screen to whichever device pressed pause.
 */
using System;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using BrabeVik.ui.elements;

namespace BrabeVik
{
    public class UI : UIWorld
    {

        /// <summary>
        /// Names other than the cutscenes must match class names in BrabeVik.ui, since
        /// GetScreenType resolves them by name.
        /// </summary>
        public enum MenuScreen
        {
            Start,
            Pause,
            Briefing,
            LevelSummary,
            CompanyLogo,
            Intro,
            PlayersSelect,
            Options,
            ControllerSetup,
            Confirmation,
            Tutorial,
            GameOver,
            Awards,
            AwardDescription,
            More,
            Credits,
            HowToPlay_0,
            HowToPlay_1,
            HowToPlay_2,
            HowToPlay_3,
            HowToPlay_4,
            NewGamePlus,
            DeathCutscene,
            VictoryCutscene,
            GameLogo,
            DemoOver,
            Story,
        }

        public UI()
        {
            // Back and select take arrays of keys, so select answers to either Start or A.
            back = new[] {GameInput.Key.B};

            select = new[] {GameInput.Key.Start, GameInput.Key.A};

            // _pauseScr is the screen ShowPause looks up to set its controller.
            _rootScr = MenuScreen.CompanyLogo;
            _pauseScr = MenuScreen.Pause;

            // The two cutscenes are registered as ready-made instances instead of being found by
            // name. Each one is built with a MenuScreen value and a cutscene asset path.
            AddScreen(MenuScreen.DeathCutscene,
                new CutsceneScreen(MenuScreen.GameOver, "cutscenes/badEndingCutscene", true, true));
            AddScreen(MenuScreen.VictoryCutscene,
                new CutsceneScreen(MenuScreen.NewGamePlus, "cutscenes/goodEndingCutscene", true, true));
        }

        /// <summary>
        /// Builds a type from the screen's name: MenuScreen.Options becomes "BrabeVik.ui.Options".
        /// Type.GetType returns null when no type has that name, so each enum name must match its
        /// class name.
        /// </summary>
        protected override Type GetScreenType(Enum screen)
        {
            return Type.GetType(@"BrabeVik.ui." + screen);
        }

        public override void update()
        {
            // This check runs before base.update, so disableBack is read from the screen that was
            // showing when the press happened.
            if (!currentScreen.disableBack && UIWorld.BackPressed())
                SoundManager.playSound("FX_Menu_buttonBack");

            base.update();
        }

        public override void ShowPause()
        {
            // Checks pads 1 to 4, then the keyboard. The first device with the pause key pressed
            // wins, so if two press on the same frame, the lower-numbered pad gets the pause menu.
            PlayerInput source = null;

            Keystroke pause = GameInput.PlayerGamePad1.getKeystroke(GameData.PAUSE_KEY);
            if (pause != null && pause.pressed) source = GameInput.PlayerGamePad1;

            if (source == null)
            {
                pause = GameInput.PlayerGamePad2.getKeystroke(GameData.PAUSE_KEY);
                if (pause != null && pause.pressed) source = GameInput.PlayerGamePad2;
            }

            if (source == null)
            {
                pause = GameInput.PlayerGamePad3.getKeystroke(GameData.PAUSE_KEY);
                if (pause != null && pause.pressed) source = GameInput.PlayerGamePad3;
            }

            if (source == null)
            {
                pause = GameInput.PlayerGamePad4.getKeystroke(GameData.PAUSE_KEY);
                if (pause != null && pause.pressed) source = GameInput.PlayerGamePad4;
            }

            if (source == null)
            {
                pause = GameInput.PlayerKeyboard.getKeystroke(GameData.PAUSE_KEY);
                if (pause != null && pause.pressed) source = GameInput.PlayerKeyboard;
            }
            
            // If no device shows the pause key pressed on this frame, the primary input controls
            // the menu.
            if (source == null)
                source = GameInput.PrimaryInput;

            // Set before base.ShowPause is called, so the pause screen already has its controller
            // when it opens.
            RetrieveScreen(_pauseScr).focusGroup.SpecifiedController = source;

            base.ShowPause();
        }
    }
}
