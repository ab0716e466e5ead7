/*
 * Checks the rules the game's systems keep, mostly by calling the engine classes directly rather
 * than through menus: paths driven step by step on bare entities, bullets fired into a running
 * level, score and damage on the static PlayerStatus, upgrade costs, achievement triggers, and
 * which level file is picked. Every test shares the one GameFixture through the "Game" collection,
 * so static game state carries over from test to test. Tests that need loaded game data call Boot
 * first. Tests that replace global values (the level list, NewGamePlus, the achievement state) put
 * them back in finally blocks.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.input;
using BrabeVik.ai;
using BrabeVik.objects;
using dataClasses.levelStructure;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The rules the jobs rest on: paths, colours, scoring, damage, upgrades, awards and the
    /// choice of level.
    /// </summary>
    [Collection("Game")]
    public class GameRulesTests
    {
        /// <summary>
        /// The shared fixture; anything a test changes on it or on static game state is still there
        /// for the next test.
        /// </summary>
        private readonly GameFixture game;

        public GameRulesTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>
        /// Builds a node path from flat x,y pairs. NodePath(200, 5, 200, 200) gives two nodes,
        /// (200,5) then (200,200). A trailing odd value is dropped, because the length is halved
        /// with integer division.
        /// </summary>
        static Path.Data NodePath(params float[] xy)
        {
            PathData data = new PathData { Type = 0, Nodes = new NodeElement[xy.Length / 2], Properties = new Property[0] };
            for (int i = 0; i < data.Nodes.Length; i++)
                data.Nodes[i] = new NodeElement { X = xy[2 * i], Y = xy[2 * i + 1] };
            return new Path.Data.NodeData(data);
        }

        [Fact]
        public void APathReachesEachNodeAndThenCompletes()
        {
            EntityBase ship = new EntityBase(0, 0) { Width = 10, Height = 10 };
            Path path = new Path(5, 5, NodePath(200, 5, 200, 200));
            path.angleThreshold = 0.2f;
            path.setAngleToNode(5, 5);
            int nodes = 0, completed = 0;
            path.NodeComplete += (s, e) => nodes++;
            path.PathComplete += (s, e) => completed++;

            // Each step asks the path for a velocity at speed 4, then moves the ship by it. After
            // the 21 steps up to i == 20, the ship has covered about 84 units, well short of the
            // 195 to the first node, so no node can be reported yet.
            for (int i = 0; i < 200 && completed == 0; i++)
            {
                path.Update(ship, 4);
                ship.update();
                if (i == 20)
                    Assert.Equal(0, nodes);
            }
            Assert.Equal(2, nodes);
            Assert.Equal(1, completed);
            // The last node is (200,200); the 30-unit margin allows for the ship overshooting or
            // turning wide at the end.
            Assert.InRange(ship.centerX, 170, 230);
            Assert.InRange(ship.centerY, 170, 230);

            // Afterwards the ship keeps its heading, and the path completes only once.
            path.Update(ship, 4);
            Assert.Equal(1, completed);
            Assert.True(ship.velocity.Y > 3);

            // A straight path ends where Y reaches its EY property.
            PathData straight = new PathData { Type = 2, Nodes = new NodeElement[0], Properties = new[] { new Property { Name = "EY", Value = "150" } } };
            Path down = new Path(0, 0, new Path.Data.PathData(straight));
            EntityBase falling = new EntityBase(0, 0) { Width = 10, Height = 10 };
            bool done = false;
            down.PathComplete += (s, e) => done = true;
            for (int i = 0; i < 20; i++)
            {
                down.Update(falling, 5);
                falling.update();
            }
            Assert.False(done);
            for (int i = 0; i < 20; i++)
            {
                down.Update(falling, 5);
                falling.update();
            }
            Assert.True(done);
            Assert.Equal(0, falling.X, 0);

            // An element made a slave leaves its placing to its master, not to its own path; a
            // splitter's AI can be made before its ship.
            Color red = BrabeVik.GameData.ColorRef[0];
            // The element is built from a master AI, its own colour, the colour table and a 10 by
            // 10 entity. Setting Slave makes Update leave the entity's velocity at zero, even
            // though a path and speed are set.
            EnemyElementAI slave = new EnemyElementAI(new EnemyMasterAI(red, BrabeVik.GameData.ColorRef), red, BrabeVik.GameData.ColorRef, new EntityBase(0, 0) { Width = 10, Height = 10 });
            slave.Path = new Path(5, 5, NodePath(200, 5));
            slave.Velocity = 4;
            slave.Slave = true;
            slave.Update();
            Assert.Equal(Vector3.Zero, slave.Entity.velocity);
            // Only checks that a SplitterAI can be constructed without an entity and without
            // throwing.
            new SplitterAI(red, BrabeVik.GameData.ColorRef);
        }

        /// <summary>
        /// Spawns a shot 25 units below the target's bottom, aimed straight up (-π/2, with Y
        /// growing downward). At speed 10 it covers the gap within the 8 frames the test waits.
        /// aimAssist 0 keeps its course from bending.
        /// </summary>
        private Projectile Shoot(Enemy target, Color color)
        {
            Projectile shot = (Projectile)Level.Instance.create(typeof(Projectile));
            shot.X = target.centerX;
            shot.Y = target.bottom + 25;
            shot.setInformation(0, target.centerX, target.centerY, color);
            shot.currentAngle = -Math.PI / 2;
            shot.velocityHypotenuse = 10;
            shot.aimAssist = 0;
            return shot;
        }

        [Fact]
        public void ABulletHitsOnlyShipsOfItsOwnColourAndScores()
        {
            game.StartLevel(2);
            Enemy ship = null;
            // Waits for a StraightDown ship below Y 150, so it is well on screen and a shot from
            // beneath can reach it.
            game.Until(() => (ship = LevelJobTests.Enemies.FirstOrDefault(e => e.enemyType == Enemy.EnemyType.StraightDown && e.Y > 150)) != null);
            Color other = BrabeVik.GameData.ColorRef.First(c => c != ship.color);
            int hp = ship.HP;
            PlayerStatus.Score[0] = 0;

            Shoot(ship, other);
            game.Frames(8);
            Assert.Equal(hp, ship.HP);

            Shoot(ship, ship.color);
            game.Frames(8);
            // A same-colour hit either lowers HP or kills the ship, which removes it from its
            // world.
            Assert.True(ship.HP < hp || ship.world == null);
            Assert.True(PlayerStatus.Score[0] > 0);
        }

        [Fact]
        public void ScoreIsSharedByTheJoinedPlayersAndNeverGoesBelowZero()
        {
            PlayerStatus.ClearPlayers();
            // Pads 1 and 3 are joined; the assertions show pad 3 takes slot 2 and slot 1 stays
            // empty.
            PlayerStatus.RegisterPlayer(GameInput.PlayerGamePad1);
            PlayerStatus.RegisterPlayer(GameInput.PlayerGamePad3);
            Assert.NotNull(PlayerStatus.Players[2]);
            PlayerStatus.Score[0] = PlayerStatus.Score[1] = PlayerStatus.Score[2] = 0;

            // Player -1 splits the score among the joined players: 10 / 2 = 5 each to slots 0 and
            // 2. Then 5 - 20 in slot 2 stops at 0 rather than wrapping the uint, and slot 0 goes
            // from 5 - 2 to 3.
            PlayerStatus.ReceiveScore(-1, 10);
            Assert.Equal(new uint[] { 5, 0, 5 }, PlayerStatus.Score.Take(3));
            PlayerStatus.ReceiveScore(2, -20);
            Assert.Equal(0u, PlayerStatus.Score[2]);
            PlayerStatus.ReceiveScore(0, -2);
            Assert.Equal(3u, PlayerStatus.Score[0]);
        }

        [Fact]
        public void DamageDrainsTheShieldBeforeHealthAndTheShieldRecharges()
        {
            game.Boot();
            // Makes each PlayerStatus.Update advance exactly one target frame of time.
            GameData.elapsedTime = GameData.targetElapsedTime;
            PlayerStatus.ResetUpgradeStatus();
            PlayerStatus.Reset();
            int hp = PlayerStatus.HP;
            // One point of damage is taken entirely by the one-point shield, so HP is untouched
            // and only ShieldsDamaged is set.
            PlayerStatus.ReceiveDamage(1);
            Assert.Equal(0, PlayerStatus.ShieldStatus);
            Assert.Equal(hp, PlayerStatus.HP);
            Assert.True(PlayerStatus.ShieldsDamaged);
            Assert.False(PlayerStatus.DamageTaken);

            // With the shield at 0, both points of the second hit come off HP.
            PlayerStatus.ReceiveDamage(2);
            Assert.Equal(hp - 2, PlayerStatus.HP);
            Assert.True(PlayerStatus.DamageTaken);

            // Runs enough updates to cover shieldRecharge plus 100 more time units, so the shield
            // is back at 1 at the end.
            for (int i = 0; i * GameData.elapsedTime < PlayerStatus.shieldRecharge + 100; i++)
                PlayerStatus.Update();
            Assert.Equal(1, PlayerStatus.ShieldStatus);
            // Restores full health and shield so later tests do not start damaged.
            PlayerStatus.Reset();
        }

        [Fact]
        public void UpgradesChargeTheCostOfEachLevelAndStopAtTheirLimits()
        {
            PlayerStatus.ResetUpgradeStatus();
            // Tops skill points up to exactly 30, whatever earlier tests left.
            PlayerStatus.ReceiveSkillPoints(30 - PlayerStatus.SkillPoints);
            // Damage level 1 costs 5 (30 → 25) and level 2 costs 7 (25 → 18). Going down refunds
            // the 7 for the level removed.
            Assert.True(PlayerStatus.BulletDamage.increaseLevel());
            Assert.Equal(25, PlayerStatus.SkillPoints);
            Assert.True(PlayerStatus.BulletDamage.increaseLevel());
            Assert.Equal(18, PlayerStatus.SkillPoints);
            Assert.True(PlayerStatus.BulletDamage.decreaseLevel());
            Assert.Equal(25, PlayerStatus.SkillPoints);

            // Bomb stops at level 2, and its two levels cost 20 together (25 → 5).
            Assert.True(PlayerStatus.Bomb.increaseLevel());
            Assert.True(PlayerStatus.Bomb.increaseLevel());
            Assert.False(PlayerStatus.Bomb.increaseLevel());
            Assert.Equal(5, PlayerStatus.SkillPoints);
            // Too few points left for the next Damage level.
            Assert.False(PlayerStatus.BulletDamage.increaseLevel());
            // Seven levels joined by '|': Damage 1 first, Bomb 2 last.
            Assert.Equal("1|0|0|0|0|0|2", PlayerStatus.GetUpgradeStatus());

            PlayerStatus.ResetUpgradeStatus();
            // Decreasing a level already at 0 fails.
            Assert.False(PlayerStatus.Bomb.decreaseLevel());
        }

        [Fact]
        public void AwardsAreEarnedOnceByTheirOwnRule()
        {
            // OneTime: earned on the first trigger only. Count with "3": earned on the third
            // trigger only, never again after. TrackId: earned once every listed id has been seen,
            // and the ids seen survive a round trip through the state string.
            Achievement once = new Achievement(new AchievementInfo { Name = "a", Type = "OneTime" });
            Assert.True(once.Trigger());
            Assert.False(once.Trigger());

            Achievement count = new Achievement(new AchievementInfo { Name = "c", Type = "Count", Parameters = new[] { "3" } });
            Assert.False(count.Trigger());
            Assert.False(count.Trigger());
            Assert.True(count.Trigger());
            Assert.False(count.Trigger());

            Achievement ids = new Achievement(new AchievementInfo { Name = "t", Type = "TrackId", Parameters = new[] { "x", "y" } });
            Assert.False(ids.Trigger("x"));
            string state = ids.StateToString();
            Achievement reloaded = new Achievement(new AchievementInfo { Name = "t", Type = "TrackId", Parameters = new[] { "x", "y" } });
            reloaded.StateFromString(state);
            Assert.True(reloaded.Trigger("y"));

            // The manager counts the points of each award, clears them on reset, and loads a save
            // made before more awards were defined.
            game.Boot();
            // Keeps the manager's real state so the finally block can restore it whatever the
            // asserts do.
            string saved = AchievementManager.StateToString();
            try
            {
                AchievementManager.Reset();
                AchievementManager.TriggerAchievement(0);
                Assert.Equal(AchievementManager.GetAchievement(0).PointValue, AchievementManager.CurrentPoints);
                AchievementManager.Reset();
                Assert.Equal(0u, AchievementManager.CurrentPoints);
                // Loads only the text before the first '#', standing for an older save; this must
                // not throw.
                AchievementManager.StateFromString(saved.Split('#')[0]);
            }
            finally
            {
                AchievementManager.StateFromString(saved);
            }
        }

        [Fact]
        public void TheLevelVariantFollowsThePlayersAndNewGamePlus()
        {
            game.Boot();
            // Swapped for a one-entry list of known files; restored in finally.
            LevelStorage[] levels = BrabeVik.GameData.levelList;
            try
            {
                BrabeVik.GameData.levelList = new[] { new LevelStorage { Easy = "levels/region_1", Medium = "levels/region_2", Hard = "levels/region_3", XTREME = "levels/boss_1" } };
                BrabeVik.GameData.NewGamePlus = false;
                string[] titles = new string[5];
                PlayerStatus.ClearPlayers();
                // Joins each available input after the first, one at a time, and reads level 0's
                // title at each player count. 1 to 4 players should pick Easy, Medium, Hard and
                // XTREME. Index 0 of titles is never written, so Skip(1) drops it.
                foreach (PlayerInput input in GameInput.AvailableInput.Skip(1))
                {
                    PlayerStatus.RegisterPlayer(input);
                    titles[PlayerStatus.TotalPlayers] = BrabeVik.GameData.GetLevelData(0).LevelTitle;
                }
                Assert.Equal(new[] { "Region 1", "Region 2", "Region 3", "Boss 1" }, titles.Skip(1));

                PlayerStatus.ClearPlayers();
                PlayerStatus.RegisterPlayer(GameInput.PlayerKeyboard);
                // New Game Plus with one player picks the XTREME file; if XTREME is empty, it
                // falls back to Hard.
                BrabeVik.GameData.NewGamePlus = true;
                Assert.Equal("Boss 1", BrabeVik.GameData.GetLevelData(0).LevelTitle);
                BrabeVik.GameData.levelList[0].XTREME = "";
                Assert.Equal("Region 3", BrabeVik.GameData.GetLevelData(0).LevelTitle);
            }
            finally
            {
                BrabeVik.GameData.levelList = levels;
                BrabeVik.GameData.NewGamePlus = false;
            }
        }
    }
}
