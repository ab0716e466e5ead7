/*
 * Plays real levels through the shared fixture. Each test starts a level, runs frames, and
 * inspects the entities of Level.Instance. SetHP writes PlayerStatus's private hp directly so a
 * run lasts as long as a test needs, and Enemies lists the live enemies, each once. FightBoss
 * drives a boss fight by placing a damage blast over every hit area each round, in that area's
 * colour. It records the boss's phases as they change, and the boss tests check those phase lists.
 */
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
            // Reflection on the private static field "hp"; if that field is renamed, GetField
            // returns null and this line throws.
            typeof(PlayerStatus).GetField("hp", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, hp);
        }

        public static IEnumerable<Enemy> Enemies
        {
            // entities maps keys to lists, and one entity can sit in several lists, so Distinct
            // keeps each enemy once.
            get { return Level.Instance.entities.Values.SelectMany(l => l).OfType<Enemy>().Distinct(); }
        }

        [Fact]
        public void ALevelSpawnsEveryEnemyTypeAndEndsInItsSummary()
        {
            game.StartLevel(2);
            // 1000 HP keeps ships that reach the ground from ending the run before the summary.
            SetHP(1000);
            // A ship configured without art flies on with nothing drawn.
            Enemies.First().graphic = null;
            game.Frames(2);
            HashSet<Enemy.EnemyType> seen = new HashSet<Enemy.EnemyType>();
            bool hit = false;
            // Up to 20000 frames. On every frame it records each enemy type present and whether
            // the shield was hit. It stops once the LevelSummary is shown in menu mode.
            game.Until(() =>
            {
                foreach (Enemy e in Enemies)
                    seen.Add(e.enemyType);
                hit |= PlayerStatus.ShieldsDamaged;
                return game.Screen is LevelSummary && EngineCore.Mode == EngineCore.EngineMode.Menu;
            }, 20000);

            // Every EnemyType value from 0 to 11 must have appeared.
            for (int type = 0; type <= 11; type++)
                Assert.Contains((Enemy.EnemyType)type, seen);
            // Ships that reached the ground hit the shield and then the health.
            Assert.True(hit, "no ship reached the ground");
            Assert.True(PlayerStatus.HP < 1000, "HP " + PlayerStatus.HP);
        }

        [Fact]
        public void ABombDestroysTheShipsOnScreenAndTheSupportGunShootsByItself()
        {
            game.StartLevel(2);
            SetHP(1000);
            PlayerStatus.AvailableBombs = 1;
            // Waits until at least three enemies have their bottom edge between 20 and 600, so the
            // bomb has targets on screen. Graphic-type enemies are left out of the check.
            game.Until(() => Enemies.Count(e => e.bottom > 20 && e.bottom < 600) >= 3);
            Enemy[] onScreen = Enemies.Where(e => e.bottom > 20 && e.bottom < 600 && e.enemyType != Enemy.EnemyType.Graphic).ToArray();
            game.Press(Keys.Space);
            Assert.Equal(0, PlayerStatus.AvailableBombs);
            Assert.All(onScreen, e => Assert.True(e.world == null || e.HP < e.initialHP));

            // The support turret fires homing shots on its own once bought.
            PlayerStatus.SupportSystem.setLevel(5);
            // StartLevel calls ResetUpgradeStatus, so the support level has to be set again after
            // it for this run.
            game.StartLevel(2);
            SetHP(1000);
            PlayerStatus.SupportSystem.setLevel(5);
            // Score starts at 0, so any score must come from the support turret's shots.
            PlayerStatus.Score[0] = 0;
            game.Until(() => PlayerStatus.Score[0] > 0, 3000);
            Assert.Contains(Level.Instance.entities.Values.SelectMany(l => l), e => e is SupportProjectile);
        }

        /// <summary>
        /// Fights the level's boss with blasts of each hit area's own colour, as the players' shots
        /// reach it, until it is beaten or the frames run out; returns the phases it went through.
        /// </summary>
        private List<string> FightBoss(int level, System.Type bossType)
        {
            game.StartLevel(level);
            List<string> phases = new List<string>();
            Enemy boss = null;
            bool flashed = false;
            int rounds = 0;
            game.Until(() =>
            {
                // Health is refilled on every check, so boss attacks cannot end the fight.
                SetHP(1000);
                if (boss == null)
                    boss = Enemies.FirstOrDefault(e => e.GetType() == bossType);
                if (boss == null)
                    return false;
                // Once, after 200 rounds, three frames are drawn one by one, so the boss is
                // rendered while its hit flash may be showing.
                if (rounds == 200)
                {
                    // Draws a few frames of the boss with its hit flash.
                    game.DrawEvery = 1;
                    game.Frames(3);
                    game.DrawEvery = 100;
                }
                // CurrentPhase and hitWhite are read by reflection so the same loop works for
                // every boss type. Phases are added only when they differ from the last one
                // recorded.
                string phase = bossType.GetProperty("CurrentPhase").GetValue(boss).ToString();
                if (phases.Count == 0 || phases[phases.Count - 1] != phase)
                    phases.Add(phase);
                flashed |= (float)bossType.GetField("hitWhite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boss) > 0;
                // The hit areas are copied to a list before blasts are created, so the loop does
                // not walk the entities while new ones are added. Each blast matches its area's
                // position, size and colour, deals 2 damage, and is credited to player 0, whose
                // score is checked afterwards.
                foreach (HitArea area in Level.Instance.entities.Values.SelectMany(l => l).OfType<HitArea>().Distinct().ToList())
                {
                    AreaDamage blast = (AreaDamage)Level.Instance.create(typeof(AreaDamage));
                    blast.color = area.color;
                    blast.damage = 2;
                    blast.fromPlayer = 0;
                    blast.setHitbox((int)area.Width, (int)area.Height);
                    blast.X = area.X;
                    blast.Y = area.Y;
                }
                game.Frames(5);
                // Ends when the boss has left its world or after 3000 rounds. The round cap ends
                // Until without failing, so a boss that is not beaten still returns its phases.
                return boss.world == null || ++rounds == 3000;
            }, 20000);
            // Hits flash the boss and score for the player (Boss3's gems and skull take them on
            // their own counters).
            Assert.True(flashed);
            Assert.True(PlayerStatus.Score[0] > 0);
            return phases;
        }

        [Fact]
        public void Boss1TakesDamageThroughItsHitAreasAndChangesPhase()
        {
            // Level 9 holds Boss1. It must be gone at the end, having passed through the four
            // phases in order.
            List<string> phases = FightBoss(9, typeof(Boss1));
            Assert.Equal(0, Enemies.Count(e => e is Boss1));
            Assert.Equal(new[] { "None", "One", "Two", "Three" }, phases);
        }

        [Fact]
        public void Boss2TakesDamageThroughItsHitAreasAndChangesPhase()
        {
            List<string> phases = FightBoss(19, typeof(Boss2));
            Assert.Contains("LeftFistCycle", phases);
            Assert.Contains("Bomber", phases);
        }

        [Fact]
        public void Boss2sFistReachingThePlayersCostsThemOnePoint()
        {
            game.StartLevel(19);
            SetHP(1000);
            Boss2 boss = null;
            game.Until(() => (boss = Enemies.OfType<Boss2>().FirstOrDefault()) != null, 3000);
            // Forces the fist attack and moves the left fist's hit area down to the players' hit
            // line. Shield plus HP must drop by exactly 1 once the phase ends.
            boss.CurrentPhase = Boss2.Phases.LeftFistDown;
            HitArea fist = (HitArea)typeof(Boss2).GetField("LeftFistHitArea", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boss);
            fist.OffsetY = BrabeVik.GameData.playerHitY - boss.Y;
            int before = PlayerStatus.HP + PlayerStatus.ShieldStatus;
            game.Until(() => boss.CurrentPhase != Boss2.Phases.LeftFistDown);
            Assert.Equal(before - 1, PlayerStatus.HP + PlayerStatus.ShieldStatus);
        }

        [Fact]
        public void Boss3TakesDamageThroughItsHitAreasAndChangesPhase()
        {
            List<string> phases = FightBoss(29, typeof(Boss3));
            Assert.Contains("BombR", phases);
            Assert.Contains("FistFace_Attack", phases);
        }
    }
}
