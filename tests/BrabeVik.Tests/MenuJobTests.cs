/*
 * Plays the menu jobs through the shared MainGame, mostly with keyboard presses fed by the
 * fixture. Tests show a screen, often wait 30 frames so its input delay has passed, press keys,
 * and check the screen shown next, PlayerStatus and GameData values, and the text of the save
 * file. A pad is driven by setting its button's check flag and calling GameData.ui.update
 * directly. Several tests start a level or set flags (NewGame, NewGamePlus, XBOX) and reset only
 * some of them at the end, so each test sets what it depends on first.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.file;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using BrabeVik.objects;
using BrabeVik.ui;
using BrabeVik.ui.elements;
using dataClasses.levelStructure;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The game's menu jobs, played through MainGame with the keyboard.
    /// </summary>
    [Collection("Game")]
    public class MenuJobTests
    {
        private readonly GameFixture game;

        public MenuJobTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void BootShowsTheLogosThenTheStartMenuOnceThePlayerPressesA()
        {
            // Boot records screens only on its first call of the run, because later calls return
            // once a primary input exists; so this list holds whichever test booted first. The
            // keyboard is primary because Z was pressed on GameLogo.
            game.Boot();
            Assert.Equal(typeof(CompanyLogo), game.BootScreens[0]);
            Assert.Contains(typeof(Intro), game.BootScreens);
            Assert.True(game.BootScreens.IndexOf(typeof(GameLogo)) > game.BootScreens.IndexOf(typeof(Intro)));
            Assert.Equal(typeof(Start), game.BootScreens.Last());
            Assert.Same(GameInput.PlayerKeyboard, GameInput.PrimaryInput);
            Assert.False(FileManager.loading);
        }

        [Fact]
        public void StartMenuRotatesAndOffersContinueOnlyWithProgress()
        {
            game.Boot();
            GameData.NewGame = true;
            // The Start screen object is reused across Show calls, so the start variable still
            // refers to the shown screen after the second Show.
            game.Show(UI.MenuScreen.Start);
            Start start = (Start)game.Screen;
            FocusElement first = start.focusGroup.CurrentFocus;
            game.Press(Keys.Right);
            Assert.NotSame(first, start.focusGroup.CurrentFocus);
            Assert.DoesNotContain(start.buttons, b => b.name == "Continue" && b.Enabled);

            GameData.NewGame = false;
            game.Show(UI.MenuScreen.Start);
            Assert.Contains(start.buttons, b => b.name == "Continue" && b.Enabled);

            // New Game over a save asks first.
            while (start.focusGroup.CurrentFocus.name != "Start")
                game.Press(Keys.Right);
            game.Frames(30);
            game.Press(Keys.Z);
            Assert.IsType<Confirmation>(game.Screen);
        }

        [Fact]
        public void PlayersJoinAndLeaveThenStartGoesToTheBriefing()
        {
            game.Show(UI.MenuScreen.PlayersSelect);
            // The screen begins with no players joined. Z joins the keyboard and X removes it.
            Assert.Equal(0u, PlayerStatus.TotalPlayers);
            game.Press(Keys.Z);
            Assert.Equal(1u, PlayerStatus.TotalPlayers);
            game.Press(Keys.X);
            Assert.Equal(0u, PlayerStatus.TotalPlayers);

            // A pad joins with its own A and leaves with B.
            GameInput.PlayerGamePad2.A.check = true;
            GameData.ui.update();
            GameInput.PlayerGamePad2.A.check = false;
            Assert.NotNull(PlayerStatus.GetPlayerByInput(GameInput.PlayerGamePad2));
            GameInput.PlayerGamePad2.B.check = true;
            GameData.ui.update();
            GameInput.PlayerGamePad2.B.check = false;
            Assert.Equal(0u, PlayerStatus.TotalPlayers);

            game.Press(Keys.Z);
            game.Press(Keys.Enter);
            Assert.IsType<Briefing>(game.Screen);
        }

        [Fact]
        public void BriefingBuysAndRefundsUpgradesThenEnterBattleSavesAndStartsTheLevel()
        {
            game.Boot();
            // Sets up one keyboard player on level 1, with Damage at 0 (the decrease loop refunds
            // every level) and exactly 20 points.
            GameData.CurrentLevel = 1;
            PlayerStatus.ClearPlayers();
            PlayerStatus.RegisterPlayer(GameInput.PlayerKeyboard);
            while (PlayerStatus.BulletDamage.decreaseLevel()) { }
            PlayerStatus.ReceiveSkillPoints(20 - PlayerStatus.SkillPoints);
            game.Show(UI.MenuScreen.Briefing, GameData.GetLevelData(1));
            // Level 1 reveals the upgrades one by one before it takes input.
            game.Until(() => game.Screen.focusGroup.Enabled);
            game.Frames(2);

            // Right buys Damage level 1 for 5 points (20 → 15); Left refunds it.
            game.Press(Keys.Right);
            Assert.Equal(1, PlayerStatus.BulletDamage.levelsCurrent);
            Assert.Equal(15, PlayerStatus.SkillPoints);
            game.Press(Keys.Left);
            Assert.Equal(0, PlayerStatus.BulletDamage.levelsCurrent);
            Assert.Equal(20, PlayerStatus.SkillPoints);

            // Buys Damage again, then moves focus down seven times to the button that starts the
            // level. After the delay, Z starts the level, and the upgrade string must be both in
            // the data and in the save file.
            game.Press(Keys.Right);
            for (int i = 0; i < 7; i++)
                game.Press(Keys.Down);
            game.Frames(30);
            game.Press(Keys.Z);
            game.Until(() => EngineCore.Mode == EngineCore.EngineMode.Game && Level.Instance.count > 0);
            Assert.Equal("1|0|0|0|0|0|0", (string)GameData.GetData("UpgradeStatus"));
            Assert.Contains("<UpgradeStatus>1|0|0|0|0|0|0</UpgradeStatus>", System.IO.File.ReadAllText(FileManager.FilePath));
        }

        [Fact]
        public void PauseResumesAndItsConfirmedChoicesAct()
        {
            game.StartLevel(2);
            // The Pause screen is bound to the controller that paused, here the keyboard; X
            // resumes the level.
            game.Press(Keys.Escape);
            Assert.IsType<Pause>(game.Screen);
            Assert.Same(GameInput.PlayerKeyboard, game.Screen.focusGroup.SpecifiedController);
            game.Frames(30);
            game.Press(Keys.X);
            game.Until(() => EngineCore.Mode == EngineCore.EngineMode.Game && EngineCore.activeWorlds.Contains(Level.Instance));

            // Restart Mission, then Yes: the level's briefing.
            game.Frames(10);
            game.Press(Keys.Escape);
            game.Frames(30);
            // Two Downs reach Restart Mission; Z on the confirmation accepts, which leads to the
            // briefing.
            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.Z);
            Assert.IsType<Confirmation>(game.Screen);
            game.Frames(30);
            game.Press(Keys.Z);
            Assert.IsType<Briefing>(game.Screen);

            // Main Menu, then Yes: the Start menu.
            game.StartLevel(2);
            game.Press(Keys.Escape);
            game.Frames(30);
            // Four Downs reach Main Menu.
            for (int i = 0; i < 4; i++)
                game.Press(Keys.Down);
            game.Press(Keys.Z);
            game.Frames(30);
            game.Press(Keys.Z);
            Assert.IsType<Start>(game.Screen);
        }

        [Fact]
        public void PauseOpensHowToPlayForItsPlayerAndQuitAsksFirst()
        {
            game.StartLevel(2);
            game.Press(Keys.Escape);
            game.Frames(30);
            // One Down reaches How To Play, which opens bound to the pausing keyboard.
            game.Press(Keys.Down);
            game.Press(Keys.Z);
            Assert.IsType<HowToPlay_0>(game.Screen);
            Assert.Same(GameInput.PlayerKeyboard, game.Screen.focusGroup.SpecifiedController);

            game.Show(UI.MenuScreen.Pause);
            // Five Downs reach Quit. Its confirmation is read by reflection for the method it
            // would call, so Exit is never run. Right then Z picks the other choice and returns to
            // Pause.
            for (int i = 0; i < 5; i++)
                game.Press(Keys.Down);
            game.Press(Keys.Z);
            Confirmation confirm = Assert.IsType<Confirmation>(game.Screen);
            // Yes would end the program: the confirmation holds the engine's Exit.
            Assert.Equal("Exit", ((System.Reflection.MethodInfo)typeof(Confirmation).GetField("_method", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(confirm)).Name);
            game.Frames(30);
            game.Press(Keys.Right);
            game.Press(Keys.Z);
            Assert.IsType<Pause>(game.Screen);
        }

        [Fact]
        public void HowToPlayPagesGoBothWaysAndTheLastStartsANewGame()
        {
            game.StartLevel(2);
            // NewGame is set so that the last page starts play and clears the flag.
            GameData.NewGame = true;
            game.Show(UI.MenuScreen.HowToPlay_0);
            game.Press(Keys.Right);
            Assert.IsType<HowToPlay_1>(game.Screen);
            game.Frames(30);
            game.Press(Keys.Left);
            Assert.IsType<HowToPlay_0>(game.Screen);
            // Presses Z up to 30 times, 30 frames apart, until page 4 is reached.
            for (int i = 0; i < 30 && !(game.Screen is HowToPlay_4); i++)
            {
                game.Frames(30);
                game.Press(Keys.Z);
            }
            Assert.IsType<HowToPlay_4>(game.Screen);
            game.Frames(30);
            game.Press(Keys.Z);
            game.Until(() => EngineCore.Mode == EngineCore.EngineMode.Game);
            Assert.False(GameData.NewGame);
        }

        [Fact]
        public void SummaryContinuesToTheNextBriefingOrReplaysTheLevel()
        {
            game.StartLevel(3);
            // Takes the data of the running level, clears it and switches to menu mode, so the
            // summary can be shown as after a finished level. Showing the summary grants at least
            // 4 points.
            LevelData level = Level.Instance.GetLevelData();
            Level.ClearLevel();
            EngineCore.DoMode(EngineCore.EngineMode.Menu);
            int points = PlayerStatus.SkillPoints;
            game.Show(UI.MenuScreen.LevelSummary, level);
            Assert.True(PlayerStatus.SkillPoints >= points + 4);

            // Z, then Z again after the delay, replays level 3 and takes back the points the
            // summary gave. Enter on the summary goes on to level 4's briefing.
            game.Press(Keys.Z);
            game.Frames(30);
            game.Press(Keys.Z);
            Assert.IsType<Briefing>(game.Screen);
            Assert.Equal(3, GameData.CurrentLevel);
            Assert.Equal(points, PlayerStatus.SkillPoints);

            game.Show(UI.MenuScreen.LevelSummary, level);
            game.Press(Keys.Enter);
            Assert.IsType<Briefing>(game.Screen);
            Assert.Equal(4, GameData.CurrentLevel);
        }

        [Fact]
        public void DeathShowsItsCutsceneThenGameOverWithTryAgainAndSaveAndQuit()
        {
            game.StartLevel(2);
            // With HP at 1, the first point of damage drains the shield and the second takes the
            // last HP.
            LevelJobTests.SetHP(1);
            // The shield takes the first hit, the second ends the run.
            PlayerStatus.ReceiveDamage(1);
            PlayerStatus.ReceiveDamage(1);
            game.Until(() => game.Screen is CutsceneScreen);
            // Award 9 is set by the time the death cutscene shows.
            Assert.True(AchievementManager.GetAchievement(9).Achieved);
            game.Until(() => game.Screen is GameOver, 2000);
            game.Frames(30);
            // Z on GameOver is Try Again, back to the briefing. Right then Z is Save and Quit,
            // back to Start.
            game.Press(Keys.Z);
            Assert.IsType<Briefing>(game.Screen);

            game.Show(UI.MenuScreen.GameOver);
            game.Press(Keys.Right);
            game.Press(Keys.Z);
            Assert.IsType<Start>(game.Screen);
        }

        [Fact]
        public void ClearingTheLastLevelPlaysTheVictoryAndUnlocksNewGamePlus()
        {
            game.Boot();
            GameData.NewGamePlus = false;
            PlayerStatus.ClearPlayers();
            PlayerStatus.RegisterPlayer(GameInput.PlayerKeyboard);
            // Enter on the last level's summary plays the victory cutscene, turns on New Game
            // Plus, returns to level 0 and writes the flag to the save file. NewGamePlus is turned
            // off again at the end.
            GameData.CurrentLevel = GameData.LastLevel;
            game.Show(UI.MenuScreen.LevelSummary, GameData.GetLevelData(GameData.LastLevel));
            game.Press(Keys.Enter);
            Assert.IsType<CutsceneScreen>(game.Screen);
            Assert.True(GameData.NewGamePlus);
            Assert.Equal(0, GameData.CurrentLevel);
            Assert.Contains("<NewGamePlus>True</NewGamePlus>", System.IO.File.ReadAllText(FileManager.FilePath));
            game.Until(() => game.Screen is NewGamePlus, 2000);
            game.Frames(30);
            game.Press(Keys.Z);
            Assert.IsType<Start>(game.Screen);
            GameData.NewGamePlus = false;
        }

        [Fact]
        public void OptionsChangeTheVolumesAndKeepThem()
        {
            game.Boot();
            // Volumes start at 0.5. Options is bound to the primary input before it is shown, and
            // the Start argument is the screen X returns to.
            SoundManager.bgmVol = 0.5f;
            SoundManager.sfxVol = 0.5f;
            GameData.ui.RetrieveScreen(UI.MenuScreen.Options).focusGroup.SpecifiedController = GameInput.PrimaryInput;
            game.Show(UI.MenuScreen.Options, UI.MenuScreen.Start);
            // Each press moves a volume by 0.1: music 0.5 → 0.6, then sound 0.5 → 0.4.
            game.Press(Keys.Right);
            Assert.Equal(0.6f, SoundManager.bgmVol, 3);
            game.Press(Keys.Down);
            game.Press(Keys.Left);
            Assert.Equal(0.4f, SoundManager.sfxVol, 3);
            game.Press(Keys.X);
            Assert.IsType<Start>(game.Screen);
            string save = System.IO.File.ReadAllText(FileManager.FilePath);
            Assert.Contains("<MusicVolume>0.6</MusicVolume>", save);
            Assert.Contains("<SoundVolume>0.4</SoundVolume>", save);
        }

        [Fact]
        public void ControllerSetupSwitchesAPlayersFireMode()
        {
            game.Boot();
            PlayerStatus.ClearPlayers();
            PlayerStatus.RegisterPlayer(GameInput.PlayerGamePad1);
            PlayerActor pad = PlayerStatus.Players[0];
            // Starts in Bumpers so one Right from pad 1 must switch to Buttons.
            pad.CurrentFireMode = PlayerActor.FireModes.Bumpers;
            game.Show(UI.MenuScreen.ControllerSetup);
            // The pad's own Right, fed to its input as the pad would.
            GameInput.PlayerGamePad1.Right.check = true;
            GameData.ui.update();
            GameInput.PlayerGamePad1.Right.check = false;
            Assert.Equal(PlayerActor.FireModes.Buttons, pad.CurrentFireMode);
        }

        [Fact]
        public void CreditsScrollAndTheirKeySequenceMaxesTheUpgrades()
        {
            game.Boot();
            game.Show(UI.MenuScreen.Credits);
            Assert.False(PlayerStatus.FullyUpgraded());
            // Repeats the key sequence up to 40 times, 100 frames apart, until every upgrade is
            // maxed. The award checked afterwards must be earned by then as well.
            for (int i = 0; i < 40 && !PlayerStatus.FullyUpgraded(); i++)
            {
                game.Frames(100);
                game.Press(Keys.Enter);
                game.Press(Keys.C);
                game.Press(Keys.W);
                game.Press(Keys.V);
                game.Press(Keys.Enter);
            }
            Assert.True(PlayerStatus.FullyUpgraded());
            Assert.True(AchievementManager.GetAchievement((uint)BrabeVik.data.Achievements.ACHIEVEMENT.GAME_COMPLETED).Achieved);
        }

        [Fact]
        public void AwardsShowTheGridAndADescriptionAndHideLockedSecrets()
        {
            game.Boot();
            game.Show(UI.MenuScreen.Awards);
            // Ten award buttons, one per award id. Each is enabled unless its award is secret and
            // not yet earned.
            Assert.Equal(10, game.Screen.buttons.Count);
            for (uint id = 0; id < 10; id++)
            {
                Achievement award = AchievementManager.GetAchievement(id);
                Assert.Equal(!award.Secret || award.Achieved, game.Screen.buttons[(int)id].Enabled);
            }
            game.Press(Keys.Z);
            Assert.IsType<AwardDescription>(game.Screen);
            Assert.Contains(game.Screen.textObjects, t => t.Text == AchievementManager.GetAchievement(0).Name);
        }

        [Fact]
        public void AnAwardEarnedInPlayShowsItsNotification()
        {
            game.StartLevel(2);
            // Engine's private notification is read by reflection. Award 0 is reset, two players
            // are joined, and showing the summary must earn it and make the notification visible.
            AwardNotification toast = (AwardNotification)typeof(Engine).GetField("awardNotification", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameData.engine);
            AchievementManager.GetAchievement(0).Reset();
            PlayerStatus.ClearPlayers();
            PlayerStatus.RegisterPlayer(GameInput.PlayerKeyboard);
            PlayerStatus.RegisterPlayer(GameInput.PlayerGamePad1);
            LevelData level = Level.Instance.GetLevelData();
            game.Show(UI.MenuScreen.LevelSummary, level);
            Assert.True(AchievementManager.GetAchievement(0).Achieved);
            Assert.True(toast.Visible);
        }

        [Fact]
        public void MoreCyclesItsSlidesLeftAndRight()
        {
            game.Boot();
            game.Show(UI.MenuScreen.More);
            // Takes the first non-empty text that is not the fixed heading. Right must replace it
            // and Left must bring it back.
            string first = game.Screen.textObjects.Select(t => t.Text).First(t => t != "More from Example Studio" && t.Length > 0);
            game.Press(Keys.Right);
            Assert.DoesNotContain(game.Screen.textObjects, t => t.Text == first);
            game.Press(Keys.Left);
            Assert.Contains(game.Screen.textObjects, t => t.Text == first);
        }

        [Fact]
        public void ProgressVolumesAndAwardsAreLoadedBackFromTheSave()
        {
            game.Boot();
            // Saves points, music volume and award progress, changes all three, then loads; one
            // frame lets the loaded values apply, and they must match what was saved.
            PlayerStatus.ReceiveSkillPoints(7);
            int points = PlayerStatus.SkillPoints;
            SoundManager.bgmVol = 0.3f;
            AchievementManager.TriggerAchievement(5);
            string awards = (string)GameData.GetData("AchievementProgress");
            FileManager.Save();

            PlayerStatus.ReceiveSkillPoints(3);
            SoundManager.bgmVol = 0.9f;
            GameData.SetData("AchievementProgress", "");
            FileManager.Load();
            game.Frames(1);

            Assert.Equal(points, PlayerStatus.SkillPoints);
            Assert.Equal(0.3f, SoundManager.bgmVol, 3);
            Assert.Equal(awards, (string)GameData.GetData("AchievementProgress"));
        }

        [Fact]
        public void TrialOnTheConsoleShowsBuyResetsProgressAndEndsInDemoOver()
        {
            game.Boot();
            try
            {
                // Setting XBOX makes the next frame put the game in the trial, which adds Buy to
                // Start. A save then load in the trial leaves 0 skill points.
                GameData.XBOX = true;
                game.Frames(1);
                Assert.True(GameData.DEMO);
                game.Show(UI.MenuScreen.Start);
                Assert.Contains(game.Screen.buttons, b => b.spritesheetKey == "Buy");

                PlayerStatus.ReceiveSkillPoints(5);
                FileManager.Save();
                FileManager.Load();
                game.Frames(1);
                Assert.Equal(0, PlayerStatus.SkillPoints);

                game.StartLevel(2);
                // One engine update with this total game time, then ten frames, ends the run in
                // DemoOver in menu mode.
                GameData.engine.update(new Microsoft.Xna.Framework.GameTime(System.TimeSpan.FromMilliseconds(433300), System.TimeSpan.FromMilliseconds(16)));
                game.Frames(10);
                Assert.IsType<DemoOver>(game.Screen);
                Assert.Equal(EngineCore.EngineMode.Menu, EngineCore.Mode);
            }
            finally
            {
                GameData.XBOX = false;
                GameData.DEMO = false;
            }
            // After both flags are cleared in finally, two frames bring back the Start screen.
            game.Frames(2);
            Assert.IsType<Start>(game.Screen);
        }
    }
}
