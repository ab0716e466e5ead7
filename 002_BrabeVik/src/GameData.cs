/*
 * Adds game-wide static data to the engine's GameData: the level list, progress flags kept in the
 * save object, lookup tables for colors and fire-mode inputs, and enemy loadout lookups.
 * GetLevelData picks a difficulty variant of a level and stores its asset path in
 * CurrentLevelPath. GetLoadoutInfo prints that path when a loadout index is out of range. The
 * loadout and graphic lookups both read a single LoadoutData asset, which is loaded when the class
 * is first initialized.
 */
using System;

using DaldeRio.engineCore;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.utils;

using Microsoft.Xna.Framework;

using dataClasses.levelStructure;

using BrabeVik.file;
using BrabeVik.ui;
using BrabeVik.objects;

namespace BrabeVik {

	public class GameData : DaldeRio.engineCore.GameData {
		//
		// ============================================================================================================
		//
		//  STATICS
		// ============================================================================================================
		//
		public enum ColorType {
            /// <summary>
            /// In declaration order these values are 0 to 3, the same order as the entries in
            /// ColorRef.
            /// </summary>
            [StringEnum.StringValue("RED")]	Color1 = 0,
            [StringEnum.StringValue("BLUE")]	Color2 = 1,
            [StringEnum.StringValue("GREEN")]	Color3 = 2,
            [StringEnum.StringValue("YELLOW")]	Color4 = 3
        }

		//
		// LEVEL DATA
		//

		public const string levelListSource = "levels/levels";
		public const string loadoutSource = "enemies/LoadoutData";

		/// <summary>
		/// levelList must be assigned before any level method, LastLevel or TotalLevels is used,
		/// because each of them reads its Length.
		/// </summary>
		public static LevelStorage[] levelList;

		public static string CurrentLevelPath;
		public static int difficultyModifier = 1;
		public static int playerHitY = 660;

		public enum ColorList { PINK, YELLOW, GREEN, PURPLE }

		public static Point BASERESOLUTION = new Point(bufferWidth, bufferHeight);

		public static Color[] ColorRef = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Yellow };

		public static string[] FireModeBumper = new string[] { "RightBumper", "LeftBumper", "LeftTrigger", "RightTrigger" };
		public static string[] FireModeButtons = new string[] { "B", "X", "A", "Y" };
		public static string[] FireModeKeyboard = new string[] { "N1", "N2", "N3", "N4" };

		//
		// GAME DATA
		//

		// sourcefiles
		public const string uiSource = "ui/UI_PrimaryXML";

		// strings
		public const string NEW_GAME_PLUS = "NewGamePlus";
		public const string SKILL_POINTS = "SkillPoints";
		public const string AVAILABLE_SKILL_POINTS = "AvailableSkillPoints";
		public const string TOTAL_SCORE = "TotalScore";
		public const string UPGRADE_STATUS = "UpgradeStatus";

		// accessors
		public static bool NewGame {
			// Each accessor casts the base class's gameData to SaveData on every get and set, so
			// the value always comes from the current save object.
			set { (gameData as SaveData).NewGame			= value; }
			get { return (gameData as SaveData).NewGame;			}
		}

		public static bool NewGamePlus {
			set { (gameData as SaveData).NewGamePlus		= value; }
			get { return (gameData as SaveData).NewGamePlus;		}
		}

		public static int CurrentLevel {
			set { (gameData as SaveData).CurrentLevel		= value; }
			get { return (gameData as SaveData).CurrentLevel;		}
		}

		public static uint FlawlessVictories {
			set { (gameData as SaveData).FlawlessVictories	= value; }
			get { return (gameData as SaveData).FlawlessVictories;	}
		}

		public static int LastLevel {
			get { return levelList.Length - 1; }
		}

		public static Boolean BossLevel {
			get { return CurrentLevel == 9 || CurrentLevel == 19 || CurrentLevel == 29; }
		}

		public static int TotalLevels {
			get { return levelList.Length; }
		}

		/**
		 * Get level data by index.
		 */
		public static LevelStorage GetLevelPath(int i) {
			// Only the upper bound is checked, so an index at or past the end returns null.
			if (levelList.Length <= i)
				return null;

			return levelList [i];
		}

		public static LevelData GetLevelData(int i) {
			if (levelList.Length <= i)
				return null;

			LevelStorage level = levelList [i];

			// The variants are tried from XTREME down to Medium. Each one is taken if its path is
			// non-empty and either NewGamePlus is set or the player count exactly matches that
			// tier's count. With NewGamePlus the hardest available variant wins. Four players with
			// no XTREME path fail the checks for 3 and 2 players and load Easy.
			if ((NewGamePlus || PlayerStatus.TotalPlayers == 4) && level.XTREME != null && level.XTREME != "") {
				CurrentLevelPath = level.XTREME;
				return AssetLoader.Load<LevelData> (level.XTREME);
			}

			if ((NewGamePlus || PlayerStatus.TotalPlayers == 3) && level.Hard != null && level.Hard != "") {
				CurrentLevelPath = level.Hard;
				return AssetLoader.Load<LevelData> (level.Hard);
			}

			if ((NewGamePlus || PlayerStatus.TotalPlayers == 2) && level.Medium != null && level.Medium != "") {
				CurrentLevelPath = level.Medium;
				return AssetLoader.Load<LevelData> (level.Medium);
			}

			CurrentLevelPath = level.Easy;
			return AssetLoader.Load<LevelData> (level.Easy);
		}

		//
		// ENEMY TIERS / LOADOUTS / PATHS
		//

		// source: enemies/LoadoutData
		private static LoadoutData loadoutData = AssetLoader.Load<LoadoutData> (loadoutSource, AssetLoader.ContentType.XML);

		/// <summary>
		/// Reflection reads the loadoutData field named exactly like the enemy type, and then that
		/// object's Tier_0, Tier_1 or Tier_2 field. Example: a Grunt at tier 4 with loadout 3,
		/// where the tier has three entries, reads Tier_2, logs the error and returns Tier_2[0].
		/// </summary>
		public static LoadoutInfo GetLoadoutInfo(Enemy.EnemyType type, uint tier, uint loadout) {
			//
			// find enemy tier data by name of provided type
			TypeData enemyData = (TypeData) loadoutData.GetType ().GetField (type.ToString()).GetValue (loadoutData);

			//
			// peg bomb loadout
			if (type == Enemy.EnemyType.Bomb)
				loadout = 0;

			//
			// peg tier
			if (tier > 2)
				tier = 2;

			//
			// find loadout from set of tier loadouts
			LoadoutInfo[] tierLoadouts	= (LoadoutInfo[]) enemyData.GetType ().GetField ("Tier_" + tier).GetValue (enemyData);

			if (loadout > tierLoadouts.Length - 1) {
				Logger.log("LOADOUT OUT OF RANGE!<br>" +
					"    LEVEL: " 		 + CurrentLevelPath + "<br>" +
					"    ENEMY TYPE: " + type + "<br>" +
					"    ENEMY TIER: " + tier	+ "<br>" +
					"    BAD LOADOUT: " + loadout	+ "<br>");

				return GetLoadoutInfo(type, tier, 0);
			}

			return tierLoadouts [loadout];
		}

		//
		// ENEMY SHIPS / GRAPHICS
		//

		public static GraphicData GetGraphicData(string id) {
			// A linear scan that returns the first entry whose ID matches, or null if none does.
			foreach (GraphicData data in loadoutData.GraphicLoadouts)
				if (data.ID == id)
					return data;

			return null;
		}
	}
}
