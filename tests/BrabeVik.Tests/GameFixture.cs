using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.file;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using BrabeVik.objects;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// One MainGame for the test run, started as Program starts it, with its save folder in a
    /// fresh temporary directory. Frames run one at a time; keys are fed to MonoGame's keyboard.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public MainGame Game;
        public string SaveHome;

        private static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public GameFixture()
        {
            SaveHome = Path.Combine(Path.GetTempPath(), "brabevik-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveHome);
            // As started with --editor, so the level editor can be opened.
            GameData.EDITOR = true;
            Game = new MainGame();
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        /// <summary>Frames are drawn one in this many, which keeps long runs quick.</summary>
        public int DrawEvery = 100;
        private long frame;

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Step();
        }

        private void Step()
        {
            if (frame++ % DrawEvery != 0)
                Game.SuppressDraw();
            Game.RunOneFrame();
        }

        /// <summary>Holds the keys down for two frames, then lets go for one.</summary>
        public void Press(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
            Frames(2);
            setKeys.Invoke(null, new object[] { new List<Keys>() });
            Frames(1);
        }

        /// <summary>Runs frames until the condition holds, failing after the limit.</summary>
        public void Until(Func<bool> condition, int limit = 600)
        {
            for (int i = 0; i < limit; i++)
            {
                if (condition())
                    return;
                Step();
            }
            Assert.Fail("condition not reached in " + limit + " frames");
        }

        /// <summary>Screens shown while booting, in order.</summary>
        public List<Type> BootScreens = new List<Type>();

        /// <summary>
        /// Plays the start as a user: skips the logo and the intro with Enter, picks the keyboard
        /// as the first player with Z on the game logo, and waits for the Start menu.
        /// </summary>
        public void Boot()
        {
            if (GameInput.PrimaryInput != null)
                return;
            for (int i = 0; i < 2000 && !(Screen is BrabeVik.ui.Start); i++)
            {
                Type shown = Screen == null ? null : Screen.GetType();
                if (shown != null && (BootScreens.Count == 0 || BootScreens[BootScreens.Count - 1] != shown))
                    BootScreens.Add(shown);
                if (shown == typeof(BrabeVik.ui.GameLogo))
                    Press(Keys.Z);
                else if (i % 60 == 59)
                    Press(Keys.Enter);
                else
                    Frames(1);
            }
            BootScreens.Add(Screen.GetType());
        }

        public MenuScreen Screen { get { return GameData.ui.currentScreen; } }

        /// <summary>Shows a screen in menu mode and waits out its input delay.</summary>
        public void Show(Enum screen, object args = null)
        {
            Boot();
            EngineCore.DoMode(EngineCore.EngineMode.Menu);
            GameData.ui.ShowScreen(screen, args);
            Frames(30);
        }

        /// <summary>
        /// Starts a level as Briefing's Enter Battle does, with the keyboard player alone, no upgrades
        /// and no tutorial, and waits for its first enemies.
        /// </summary>
        public void StartLevel(int level)
        {
            Boot();
            EngineCore.DoMode(EngineCore.EngineMode.Menu);
            Frames(10);
            BrabeVik.GameData.NewGame = false;
            BrabeVik.GameData.CurrentLevel = level;
            PlayerStatus.ClearPlayers();
            PlayerStatus.RegisterPlayer(GameInput.PlayerKeyboard);
            PlayerStatus.ResetUpgradeStatus();
            Show(UI.MenuScreen.Story, BrabeVik.GameData.GetLevelData(level));
            Until(() => EngineCore.activeWorlds.Contains(Level.Instance) && Level.Instance.count > 0);
        }

        public void Dispose()
        {
            Game.Dispose();
            try { Directory.Delete(SaveHome, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
