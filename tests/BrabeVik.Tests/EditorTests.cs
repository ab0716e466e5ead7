/*
 * Starts level 24, presses F1 and checks that the editor world is running while the level is
 * paused. It then inserts and drags one enemy, adds a wave, inserts two enemies into it and
 * deletes one, saves, and reads region_3_IN.xml back with XmlSerializer to compare against the
 * edits. Pressing F1 again must close the editor and reactivate the level.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using BrabeVik.editor;
using BrabeVik.objects;
using dataClasses.levelStructure;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The level editor, opened with F1 over a running level as with --editor.
    /// </summary>
    [Collection("Game")]
    public class EditorTests
    {
        private readonly GameFixture game;

        public EditorTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void EditedWavesAreWhatSaveWrites()
        {
            game.StartLevel(24);
            game.Press(Keys.F1);
            Game3Editor editor = Assert.IsType<Game3Editor>(GameData.EDITORINSTANCE);
            Assert.Contains(editor, EngineCore.activeWorlds);
            Assert.False(Level.Instance.active);
            // Counts every spawn of the first wave before editing, so the saved count can be
            // checked as exactly one more.
            int firstWave = Level.Instance.GetLevelData().Waves[0].SubWaveData.Sum(s => s.SpawnData.Length);

            // Insert adds an enemy; dragging sets its place (X) and time (Y).
            game.Press(Keys.Insert);
            Game3Editor.currentEntity.X = 300;
            Game3Editor.currentEntity.Y = 500;
            // Setting X and Y is what a drag does; the spawn column and time read back here are
            // the values the save must contain.
            int movedX = Game3Editor.currentEntity.spawnX;
            double movedTime = Game3Editor.currentEntity.time;

            editor.ADD_WAVE();
            game.Press(Keys.Insert);
            game.Press(Keys.Insert);
            game.Press(Keys.Delete);

            // SAVE writes into the current directory, so it is pointed at a folder under the
            // fixture's SaveHome; the finally restores the working directory even if SAVE throws,
            // since later tests share the process.
            string folder = Directory.GetCurrentDirectory();
            string temp = Path.Combine(game.SaveHome, "editor");
            Directory.CreateDirectory(temp);
            Directory.SetCurrentDirectory(temp);
            try
            {
                editor.SAVE();
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
            }

            LevelData saved;
            using (FileStream file = File.OpenRead(Path.Combine(temp, "region_3_IN.xml")))
                saved = (LevelData)new XmlSerializer(typeof(LevelData)).Deserialize(file);
            SpawnData[] first = saved.Waves[0].SubWaveData.SelectMany(s => s.SpawnData).ToArray();
            Assert.Equal(firstWave + 1, first.Length);
            // Single requires exactly one sub-wave with the dragged time; the doubles are compared
            // exactly.
            SubWaveData moved = saved.Waves[0].SubWaveData.Single(s => s.SubWaveTime == movedTime);
            Assert.Contains(moved.SpawnData, s => s.MinX == movedX && s.MaxX == movedX && s.MinY == -100);
            // Two inserts and one delete in the added wave leave a single spawn.
            Assert.Single(saved.Waves.Last().SubWaveData.SelectMany(s => s.SpawnData));

            game.Press(Keys.F1);
            Assert.DoesNotContain(editor, EngineCore.activeWorlds);
            Assert.True(Level.Instance.active);
        }
    }
}
