using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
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
            Game = new MainGame();
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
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
            for (int i = 0; i < limit && !condition(); i++)
                Game.RunOneFrame();
            Assert.True(condition(), "condition not reached in " + limit + " frames");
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
