/*
 * Exercises saving, loading and sound playback through the static FileManager, GameData and
 * SoundManager after booting the shared game fixture. Loads go through LoadNow, which expects a
 * load to stay pending until the next frame. The sound tests read private cue fields by reflection
 * to see what is actually playing.
 */
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using DaldeRio.engineCore;
using DaldeRio.engineCore.file;
using DaldeRio.engineCore.sound;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The save file and the sound banks, as the game opens them.
    /// </summary>
    [Collection("Game")]
    public class SaveAndSoundTests
    {
        private readonly GameFixture game;

        public SaveAndSoundTests(GameFixture fixture)
        {
            game = fixture;
        }

        private void LoadNow()
        {
            // Load only starts the read: loading stays true until one frame passes, and the check
            // after that frame catches a load that never finishes.
            FileManager.Load();
            Assert.True(FileManager.loading);
            game.Frames(1);
            Assert.False(FileManager.loading);
        }

        [Fact]
        public void AMissingFileLoadsTheDefaultsAndABrokenOneIsNotApplied()
        {
            game.Boot();
            GameData.SetData("CurrentLevel", 5);
            FileManager.Save();

            // A hand-written file, though well-formed XML holding a level of 9, is expected to
            // leave the saved level of 5 in place.
            File.WriteAllText(FileManager.FilePath, "<Serialize><CurrentLevel>9</CurrentLevel></Serialize>");
            LoadNow();
            Assert.Equal(5, BrabeVik.GameData.CurrentLevel);

            File.WriteAllText(FileManager.FilePath, "not a save");
            LoadNow();
            Assert.Equal(5, BrabeVik.GameData.CurrentLevel);

            File.Delete(FileManager.FilePath);
            // Reset clears the in-memory 5, so the 0 below can only come from loading with no file
            // present.
            GameData.Reset();
            LoadNow();
            Assert.Equal(0, BrabeVik.GameData.CurrentLevel);
            Assert.True(BrabeVik.GameData.NewGame);
        }

        [Fact]
        public void CuesAndTracksPlayFromTheBanks()
        {
            game.Boot();
            PositionalSound sound = SoundManager.playSound("FX_Menu_buttonConfirm");
            Assert.NotNull(sound);
            // A sound played at a place keeps it, for its pan and its distance.
            Assert.Equal(new Vector2(700, 300), SoundManager.playSound("FX_User_cannon", 700, 300).Position);
            // The cue is private, so reflection reads it to prove the sound is audible and not
            // merely returned.
            Cue cue = (Cue)typeof(PositionalSound).GetField("_cue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sound);
            Assert.True(cue.IsPlaying);

            SoundManager.playBGM("M_Credits");
            Cue track = (Cue)typeof(SoundManager).GetField("_bgm", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Equal("M_Credits", SoundManager.currentBGM);
            Assert.Equal("M_Credits", track.Name);
            Assert.True(track.IsPlaying);
        }

        [Fact]
        public void PositionedSoundsBeyondTheDistanceLimitDoNotPlay()
        {
            game.Boot();
            SoundManager.listenerPoint = new Microsoft.Xna.Framework.Vector2(640, 360);
            // From the listener at (640, 360), a sound 2000 units away still plays and one 2100
            // away returns null, so the limit lies between them.
            Assert.NotNull(SoundManager.playSound("FX_inGame_impactEnemy", 640 + 2000, 360));
            Assert.Null(SoundManager.playSound("FX_inGame_impactEnemy", 640 + 2100, 360));
        }
    }
}
