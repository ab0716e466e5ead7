/*
 * After a stage is cleared, this screen tallies and shows the result. When shown with a LevelData,
 * it works out the skill points and the combined score, adds them to PlayerStatus, and fills in
 * the text columns. Each update then grows every player's bar toward its final score, and once all
 * bars are full it reveals a crown. Start moves on to the next briefing, or after the last level
 * to the victory cutscene, then saves. A asks for confirmation before ReplayYES takes back what
 * was awarded. The fields _earnedSkillPoints, _earnedPoints and _lastLevel carry state from onShow
 * to those handlers.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using BrabeVik.objects;
using BrabeVik.ui.elements;
using DaldeRio;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using dataClasses;
using dataClasses.levelStructure;
using System.Xml.Serialization;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.file;
using BrabeVik.ui;
using DaldeRio.engineCore.objects;

namespace BrabeVik.ui {
	public class LevelSummary : MenuScreen {
		public LevelSummary()
			: base(2, "ui/uiSpriteSheet", "SummaryBackground") {
				_lastLevel					= null;
				_earnedSkillPoints			= 0;
				_earnedPoints				= 0;

				// Arrays hold one entry per player slot (four), indexed the same as
				// PlayerStatus.Players and PlayerStatus.Score.
				_playerLabel				= new TextObject[4];
				_playerScore				= new TextObject[4];
				_playerBar					= new ScoreElement[4];

				_playerCurrentScore			= new float[4];
				_playerMaxScore				= new float[4];
				_playerIncrementScore		= new float[4];

				// Only one controller drives this screen; SummaryCalculation later switches it to
				// the top scorer's input.
				focusGroup.SpecifiedController	= GameInput.PrimaryInput;
				focusGroup.CurrentControlMode	= FocusGroup.ControlMode.SPECIFIED;

				_menuTitle						= NewTextObject("", "font/Menu_30pt");
				_totalScore_Left				= NewTextObject("Total Score: ", "font/Menu_24pt");
				_totalScore_Right				= NewTextObject("0", "font/Menu_24pt");
				_skillPointColumn_Left			= NewTextObject("", "font/Menu_17pt");
				_skillPointColumn_Right			= NewTextObject("", "font/Menu_17pt");
				_skillPointColumn_SpyLeft		= NewTextObject("", "font/Menu_17pt");
				_skillPointColumn_SpyRight		= NewTextObject("", "font/Menu_17pt");
				_skillPointColumn_Skills		= NewTextObject("", "font/Menu_17pt");
				_skillPointColumn_SpyRight.Color= _skillPointColumn_SpyLeft.Color = new Color(167, 235, 243);
				_totalScore_Right.Color			= _skillPointColumn_Skills.Color = new Color(254, 252, 62);
				_skillPointColumn_Skills.TextboxWidth		=
				_skillPointColumn_SpyRight.TextboxWidth		= _skillPointColumn_SpyLeft.TextboxWidth =
				_skillPointColumn_Right.TextboxWidth		= _skillPointColumn_Left.TextboxWidth	= 250;
				_skillPointColumn_Left.Align		= _skillPointColumn_Right.Align			= _skillPointColumn_SpyLeft.Align =
					_skillPointColumn_SpyRight.Align = TextObject.Alignment.Right;

				for (int i = 0; i < 4; ++i) {
					_playerLabel[i]					= NewTextObject("Player " + (i + 1), "font/Menu_20pt");
					_playerBar[i]					= new ScoreElement();
					deco.Add(_playerBar[i]);
					_playerScore[i]					= NewTextObject("0000", "font/Menu_20pt");
					_playerScore[i].Color			= Color.White;
				}

				// The zero coordinates are placeholders that PlaceElements replaces. update polls
				// Start and A directly to trigger these actions.
				_continue				= new InputElement(GameInput.Key.Start, focusGroup, "Continue", 0, 0) { Position = InputElement.LabelPosition.Left};
				entities.Add(_continue);
				_replay					= new InputElement(GameInput.Key.A, focusGroup, "Replay", 0, 0) { Position = InputElement.LabelPosition.Left };
				entities.Add(_replay);
				// The crown stays hidden until the tally finishes. SummaryCalculation moves it to
				// the Y of the top scorer's bar.
				Crown					= NewDeco(276, 0, "ui/UI_PrimaryXML", "Summary_Crown");
				Crown.Visible			= false;
		}
		//------------- Private Fields -----------------------
		private TextObject				_menuTitle;
		private TextObject				_totalScore_Left;
		private TextObject				_totalScore_Right;
		private TextObject				_skillPointColumn_Left;
		private TextObject				_skillPointColumn_Right;
		private TextObject				_skillPointColumn_SpyLeft;
		private TextObject				_skillPointColumn_SpyRight;
		private TextObject				_skillPointColumn_Skills;
		private DecoEntity				Crown;
		private InputElement			_continue;
		private InputElement			_replay;
		/// <summary>
		/// The handle comes from onShow; it is stopped when the tally completes and in onClear, so
		/// the loop never outlives the count.
		/// </summary>
		private PositionalSound			tallySound;

		/// <summary>
		/// This is the level passed to onShow, kept so ReplayYES can reopen its briefing. It is
		/// cleared once Continue or Replay uses it.
		/// </summary>
		private LevelData				_lastLevel;
		/// <summary>
		/// These are the amounts SummaryCalculation added to PlayerStatus, kept so ReplayYES can
		/// subtract exactly the same values.
		/// </summary>
		private int						_earnedSkillPoints;
		private uint					_earnedPoints;

		private TextObject[]			_playerLabel;
		private TextObject[]			_playerScore;
		private ScoreElement[]			_playerBar;

		/// <summary>
		/// Current is the animated value shown, max is the final score, and increment is max/100,
		/// so a bar fills in about 100 updates.
		/// </summary>
		private float[]					_playerCurrentScore;
		private float[]					_playerMaxScore;
		private float[]					_playerIncrementScore;

		/// <summary>
		/// Limits the captain sound to once per showing; onShow resets it.
		/// </summary>
		private bool					CHING_SOUND								= false;

        //------------- Event Handlers -----------------------
        public void handleContinue() {
			// The skill point count is handed to Briefing before it is zeroed below.
			Briefing.lastPointsAdded	= _earnedSkillPoints;

			_earnedSkillPoints			= 0;
			_earnedPoints				= 0;
			_lastLevel					= null;

			// Frees nothing: dynamic content shares the default content manager.
			AssetLoader.Unload(AssetLoader.ContentType.DYNAMIC_CONTENT);
			
			// Check for a flawless victory
			if (PlayerStatus.DamageTaken == false)
				GameData.FlawlessVictories++;
			
			// Before the last level, advance and show the next briefing. Otherwise the game is
			// complete, and the cutscene's next screen depends on whether this was already a
			// new-game-plus run.
			if (GameData.CurrentLevel < GameData.LastLevel) {
				GameData.CurrentLevel++;
				DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.Briefing,
					       GameData.GetLevelData(GameData.CurrentLevel));
			}
			else {
				if (GameData.NewGamePlus == false) {
					DaldeRio.engineCore.sound.SoundManager.playBGM("M_Menu_Intro");

					((DaldeRio.engineCore.GameData.ui.RetrieveScreen(UI.MenuScreen.VictoryCutscene) as System.Object) as CutsceneScreen).NextScreen = UI.MenuScreen.NewGamePlus;

					AchievementManager.TriggerAchievement(4);
				} else {
					((DaldeRio.engineCore.GameData.ui.RetrieveScreen(UI.MenuScreen.VictoryCutscene) as System.Object) as CutsceneScreen).NextScreen = UI.MenuScreen.Start;
					
					AchievementManager.TriggerAchievement(8);
				}

				// Equality works because this level's flawless result was counted just above.
				if (GameData.FlawlessVictories == GameData.TotalLevels)
					AchievementManager.TriggerAchievement(7);

				SoundManager.playBGM("M_Credits");
				DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.VictoryCutscene);

				// Resetting to level 0 and setting NewGamePlus means the next completed run takes
				// the other branch above.
				GameData.CurrentLevel = 0;
				GameData.NewGamePlus = true;
			}
			// Both branches save after the level and flag changes.
			FileManager.Save();
		}

		public void ReplayYES() {
			Briefing.lastPointsAdded	= 0;
			// Reverses SummaryCalculation's awards, so replaying a level does not count its points
			// twice.
			PlayerStatus.ReceiveSkillPoints(-_earnedSkillPoints);
			PlayerStatus.TotalScore		-= _earnedPoints;
			_earnedSkillPoints			= 0;
			_earnedPoints				= 0;

			// The briefing gets the stored level before the field is cleared.
			DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.Briefing, _lastLevel);
			_lastLevel					= null;
		}

		public void handleReplay() {
			DaldeRio.engineCore.EngineCore.doSnapshot();
			// The confirmation gets a title, this instance, an empty argument list and a
			// reflection handle to ReplayYES. If ReplayYES is renamed, GetMethod returns null.
			DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.Confirmation, new { title = "REPLAY LEVEL", method = this.GetType().GetMethod("ReplayYES"), obj = this, param = new Object[]{} }, false);
		}

		public override void update() {
			base.update();

			// done stays true only if no player's current score is below its maximum.
			bool	done					= true;
			for (int i = 0; i < 4; ++i) {
				if (_playerCurrentScore[i] < _playerMaxScore[i]) {
					// The clamp stops rounding overshoot. For example, max 250 with increment 2.5
					// lands exactly on 250 after 100 steps.
					_playerCurrentScore[i]	= FP.clamp(_playerCurrentScore[i]
						                       + _playerIncrementScore[i], 0, _playerMaxScore[i]);
					done					= false;
				}

				// The bar fraction is this player's score over the sum of all players' scores, so
				// bars show each share of the stage total; with a zero total the bars stay empty.
				_playerBar[i].SetWidthByPercent(_earnedPoints > 0 ? (double)_playerCurrentScore[i] / _earnedPoints : 0);
				
				// The score label follows the right end of the growing bar. This 170 offset
				// differs from the 200 that PlaceElements uses before the first update.
				_playerScore[i].X			= _playerBar[i].X
					                          + _playerBar[i].Width + 170;
			    // Flooring keeps the fractional animated value shown as a whole number.
			    _playerScore[i].Text		= Math.Floor(_playerCurrentScore[i]).ToString();
			}

			if (done) {
				if (PlayerStatus.TotalPlayers > 1)
					Crown.Visible = true;

				SoundManager.stopSound(tallySound);

				// Runs once per showing, on the first update where every bar is finished.
				if (CHING_SOUND == false) {
					CHING_SOUND = true;

					if (PlayerStatus.TotalPlayers > 1)
						SoundManager.playSound("FX_Menu_summaryCaptain");
				}
			}

			if (focusGroup.InputPressed(GameInput.Key.Start)) handleContinue();
			if (focusGroup.InputPressed(GameInput.Key.A)) handleReplay();
		}

		public override void onShow(object args = null) {
			base.onShow(args);

			// PlaceElements must run before SummaryCalculation, because the crown's Y is copied
			// from the bar positions.
			PlaceElements();
			// Without a LevelData argument nothing is recalculated, and the previous tally and
			// text stay as they were.
			if (args != null && args is LevelData) {
				_lastLevel				= args as LevelData;
				
				_menuTitle.Text			= "";

				SummaryCalculation();
				UpdateElementData();

				tallySound				= SoundManager.playSound("FX_Menu_briefPoints");

				if (PlayerStatus.TotalPlayers == 2) AchievementManager.TriggerAchievement(0);
				if (PlayerStatus.TotalPlayers == 4) AchievementManager.TriggerAchievement(1);

				// Awarded on a boss level when AvailableBombs equals Bomb.levelsCurrent.
				if (GameData.BossLevel && PlayerStatus.AvailableBombs == PlayerStatus.Bomb.levelsCurrent)
					AchievementManager.TriggerAchievement(2);

				// Level was passed without shields being damaged
				if (PlayerStatus.ShieldsDamaged == false)
					AchievementManager.TriggerAchievement(5);

				// Bonus level kills
				for (int i = 0; i < PlayerStatus.BonusKills; ++i)
					AchievementManager.TriggerAchievement(6);

				// Re-arms the one-shot sound for this new tally.
				CHING_SOUND				= false;
			}
		}
		
		//------------- Inner Functions -----------------------
		protected void SummaryCalculation() {
			// Skill points are 4 base, plus one per bonus kill, plus one if no damage was taken.
			// For example, 2 kills and no damage gives 4 + 2 + 1 = 7.
			_earnedSkillPoints			= 0;
			_earnedPoints				= 0;
			
			_earnedSkillPoints			+= 4;
			_earnedSkillPoints			+= PlayerStatus.BonusKills;
			
			if (PlayerStatus.DamageTaken == false) _earnedSkillPoints++;
			
			Crown.Y						= _playerBar[0].Y;

			// The first occupied slot is the starting top scorer. First throws if every slot is
			// null.
			PlayerActor			Highest	= PlayerStatus.Players.First(x => x != null);
			
			// _earnedPoints becomes the sum of all occupied slots' scores, which update uses as
			// the denominator for the bar widths.
			for (int i = 0; i < 4; ++i) {
				_playerCurrentScore[i]	= 0;
				if (PlayerStatus.Players[i] == null) continue;

				_playerMaxScore[i]		= PlayerStatus.Score[i];
				_playerIncrementScore[i]= _playerMaxScore[i] / 100;
				_earnedPoints			+= PlayerStatus.Score[i];
				
				// The comparison is strict, so on a tie the earlier slot keeps the crown.
				if (PlayerStatus.Score[i] > PlayerStatus.Score[Highest.PlayerIndex()]) {
					Highest				= PlayerStatus.Players[i];
					Crown.Y				= _playerBar[i].Y;
				}
			}

			
			// Update the input to the player who achieved the highest score
			DaldeRio.engineCore.GameData.ui.RetrieveScreen(UI.MenuScreen.Briefing).focusGroup.SpecifiedController	= Highest.Input;
			// The top scorer's controller now drives both this screen and the Briefing screen.
			focusGroup.SpecifiedController								= Highest.Input;
			
			// Awards are applied at once; ReplayYES is the only shown path that undoes them.
			PlayerStatus.ReceiveSkillPoints(_earnedSkillPoints);
			PlayerStatus.TotalScore += _earnedPoints;
		}

		protected void PlaceElements() {
			_menuTitle.X				= GameData.UIFRAME.Left + 10;
			_menuTitle.Y				= GameData.UIFRAME.Top + 10;
			_totalScore_Left.X			= GameData.UIFRAME.Left + 180;
			_totalScore_Right.X			= GameData.UIFRAME.Left + 372;
			_totalScore_Right.Y			= _totalScore_Left.Y = GameData.UIFRAME.Top + 100;

			_skillPointColumn_Left.X	= _skillPointColumn_SpyLeft.X = GameData.UIFRAME.Right - 626;
			_skillPointColumn_Right.X	= _skillPointColumn_SpyRight.X = GameData.UIFRAME.Right - 410;
			_skillPointColumn_Skills.X	= GameData.UIFRAME.Right - 150;
			_skillPointColumn_Left.Y	= _skillPointColumn_Right.Y = _skillPointColumn_Skills.Y =
				_skillPointColumn_SpyLeft.Y = _skillPointColumn_SpyRight.Y = GameData.UIFRAME.Top + 116;
            
			for (int i = 0; i < 4; ++i) {
				_playerLabel[i].X	= GameData.UIFRAME.Left + 210 + 60;
				// Rows start 256 below the frame top and are spaced by label height plus 30.
				_playerLabel[i].Y	= GameData.UIFRAME.Top + 256 + (_playerLabel[i].Height + 30) * i;
				
				_playerBar[i].X		= GameData.UIFRAME.Left + 320 + 40;
				_playerBar[i].Y		= _playerLabel[i].Y;
				
				_playerScore[i].X	= _playerBar[i].X + _playerBar[i].Width + 200;
				_playerScore[i].Y	= _playerLabel[i].Y;
			}
			
			// Continue/Replay
			_continue.X				= GameData.UIFRAME.Right - _continue.Width - 10;
			// Continue sits two button heights above the bottom edge, with Replay 5 pixels beneath
			// it.
			_continue.Y				= GameData.UIFRAME.Bottom - _continue.Height * 2 - 20;
			_replay.X				= GameData.UIFRAME.Right - _replay.Width - 10;
			_replay.Y				= _continue.Y + _continue.Height + 5;
		}

		protected void UpdateElementData() {
			for (int i = 0; i < 4; ++i) {
				// Rows for empty slots are hidden, so only joined players show a label, bar and
				// score.
				if (PlayerStatus.Players[i] == null) {
					_playerLabel[i].Visible	= _playerBar[i].Visible = _playerScore[i].Visible = false;
					continue;
				}

				_playerLabel[i].Visible	= _playerBar[i].Visible = _playerScore[i].Visible = true;
			}

			// Cleared first because the bonus value below is appended with +=.
			_skillPointColumn_SpyRight.Text =
				_skillPointColumn_SpyLeft.Text =
					_skillPointColumn_Left.Text =
						_skillPointColumn_Right.Text =
							_skillPointColumn_Skills.Text = "";

			_totalScore_Right.Text		= PlayerStatus.TotalScore.ToString();

			_skillPointColumn_Left.Text	= "Stage Cleared -";
			_skillPointColumn_Left.Text	+=	PlayerStatus.DamageTaken == false ? "\nNo Damage Taken -" :
				"\nDamage Taken -";
			
			_skillPointColumn_Right.Text= "Skill Points Earned:\nSkill Point Bonus:";
			
			// These values mirror SummaryCalculation: 4 for clearing, then 1 or 0 for no damage.
			_skillPointColumn_Skills.Text=	"4" +
				"\n" + (PlayerStatus.DamageTaken == false ? "1" : "0");

			// The spy rows start with two newlines so they land on the third line. The separate
			// text objects share one Y, below the two rows already in the other columns.
			if (Level.LevelContainsBonus(_lastLevel)) {
				if (PlayerStatus.BonusKills != 0)
					_skillPointColumn_SpyLeft.Text = "\n\nSpy Ship Killed -";
				else
					_skillPointColumn_SpyLeft.Text = "\n\nSpy Ship Missed -";
				
				_skillPointColumn_SpyRight.Text= "\n\nSkill Point Bonus:";
				
				// The bonus kill count becomes the third line of values, matching the one point
				// per kill added in SummaryCalculation.
				_skillPointColumn_Skills.Text +=	"\n" + PlayerStatus.BonusKills.ToString();
			}
		}
		
		public override void onClear() {
			Crown.Visible				= false;
			_menuTitle.Text				= "";
			_skillPointColumn_SpyRight.Text =
				_skillPointColumn_SpyLeft.Text =
					_skillPointColumn_Left.Text =
						_skillPointColumn_Right.Text =
							_skillPointColumn_Skills.Text = "";
			// Stops the tally loop if the screen is cleared before the count finishes.
			SoundManager.stopSound(tallySound);
			
			base.onClear();
		}

    }
}
