using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using BrabeVik.objects;
using BrabeVik.objects.bosses;
using BrabeVik.ui;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// Playing levels: waves, colours, damage, bosses and the summary.
    /// </summary>
    [Collection("Game")]
    public class LevelJobTests
    {
        private readonly GameFixture game;

        public LevelJobTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>Keeps the players alive through a level that nobody shoots at.</summary>
        internal static void SetHP(int hp)
        {
            typeof(PlayerStatus).GetField("hp", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, hp);
        }

        public static IEnumerable<Enemy> Enemies
        {
            get { return Level.Instance.entities.Values.SelectMany(l => l).OfType<Enemy>().Distinct(); }
        }

        [Fact]
        public void ALevelSpawnsEveryEnemyTypeAndEndsInItsSummary()
        {
            game.StartLevel(2);
            SetHP(1000);
            HashSet<Enemy.EnemyType> seen = new HashSet<Enemy.EnemyType>();
            bool hit = false;
            game.Until(() =>
            {
                foreach (Enemy e in Enemies)
                    seen.Add(e.enemyType);
                hit |= PlayerStatus.ShieldsDamaged;
                return game.Screen is LevelSummary && EngineCore.Mode == EngineCore.EngineMode.Menu;
            }, 20000);

            for (int type = 0; type <= 11; type++)
                Assert.Contains((Enemy.EnemyType)type, seen);
            // Ships that reached the ground hit the shield and then the health.
            Assert.True(hit, "no ship reached the ground");
            Assert.True(PlayerStatus.HP < 1000, "HP " + PlayerStatus.HP);
        }
    }
}
