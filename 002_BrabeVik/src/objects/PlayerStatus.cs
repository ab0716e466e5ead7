/*
 * Holds all player state as static members shared across the game: up to four registered players
 * and their scores, the common HP and shield that hits drain, bombs, skill points and seven
 * upgrades. The skill point and total score setters write through to GameData, and Load reads
 * those values back along with the saved upgrade string. Reset runs at the start of a game, and
 * Update runs every frame to recharge the shield and, after death, count down to the death
 * cutscene. Upgrade fields are reached by reflection through upgrade_names, whose order fixes the
 * order of the saved upgrade string.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.file;
using System.Diagnostics;
using DaldeRio.engineCore.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.utils;
using DaldeRio;
using DaldeRio.engineCore.achievements;
namespace BrabeVik.objects
{
    class PlayerStatus
    {
        //maximum
        public const uint MaxHP = 3;

        #region SCORE
        //private
        protected static int totalSkillPoints = 0;
        /// <summary>
        /// Every assignment also stores the value under "SkillPoints", so the += in
        /// ReceiveSkillPoints is saved immediately.
        /// </summary>
        public static int TotalSkillPoints
        {
            set
            {
                totalSkillPoints = value;
                //save it
                DaldeRio.engineCore.GameData.SetData("SkillPoints", totalSkillPoints);
            }

            get
            {
                return totalSkillPoints;
            }
        }
        protected static int skillPoints = 0;
        /// <summary>
        /// Spendable points, kept apart from the lifetime total and stored on every set under
        /// "AvailableSkillPoints".
        /// </summary>
        public static int SkillPoints
        {
            set
            {
                skillPoints = value;
                //output what we have left... so we can show it on the next screen again.
                DaldeRio.engineCore.GameData.SetData("AvailableSkillPoints", skillPoints);
            }

            get
            {
                return skillPoints;
            }
        }
        protected static uint totalScore = 0;
        //public
        public static uint TotalScore
        {
            set
            {
                totalScore = value;
                //save it out
                DaldeRio.engineCore.GameData.SetData("TotalScore", totalScore);
            }

            get
            {
                return totalScore;
            }
        }
        /// <summary>
        /// Count of registered players, kept in step by RegisterPlayer, RemovePlayer and
        /// ClearPlayers. ReceiveScore uses it as the divisor when it shares score.
        /// </summary>
        protected static uint numPlayers = 0;
        public static uint TotalPlayers
        {
            get
            {
                return numPlayers;
            }
        }
        #endregion

        //bombs
        protected static int availableBombs = 0;
        /// <summary>
        /// Setting the bomb count also refreshes the level's bomb indicator.
        /// </summary>
        public static int AvailableBombs
        {
            get
            {
                return availableBombs;
            }
            set
            {
                availableBombs = value;
                Level.UpdateBombIndicator();
            }
        }

        public static int BonusKills = 0;
        //current status
        protected static int hp;
        /// <summary>
        /// A single HP value shared by all players. Its protected setter limits changes to this
        /// class and subclasses, that is Reset and ReceiveDamage.
        /// </summary>
        public static int HP
        {
            get
            {
                return hp;
            }
            protected set
            {
                hp = value;
            }
        }

        protected static int shieldStatus;
        public static int ShieldStatus
        {
            get
            {
                return shieldStatus;
            }
            protected set
            {
                shieldStatus = value;
            }
        }
        /// <summary>
        /// True only when the shield is exactly at capacity (1). The recharge loop in Update never
        /// raises it past that.
        /// </summary>
        public static bool ShieldsCharged
        {
            get
            {
                return ShieldStatus == ShieldCapacity;
            }
        }
        public static bool ShieldsDown
        {
            get
            {
                return ShieldStatus <= 0;
            }
        }

        /// <summary>
        /// Per-player score, indexed by player slot 0 to 3.
        /// </summary>
        public static uint[] Score = { 0, 0, 0, 0 };
        private static int ShieldCapacity = 1;
        /// <summary>
        /// Time accumulated toward a shield recharge. Update compares it with shieldRecharge, and
        /// ReceiveDamage resets it.
        /// </summary>
        private static double ShieldCooldownCurrent = 0;

        public static PlayerActor[] Players = new PlayerActor[4];
        public static PlayerActor PrimaryPlayer
        {
            get
            {
                // Returns the lowest occupied slot, or null when no one has joined.
                return Players.FirstOrDefault((x) => x != null);
                
            }
        }

        //current upgrade levels
        public static Upgrade<int> BulletDamage =             UpgradeManager.createUpgrade("Bullet Damage"            , /*levelsStart*/ 0, 0, /*levelsIncrementStart*/ 7,/*levelsIncrements*/ new int[] { 0, 5, 7, 10, 10, 15, 15, 20, });
        /// <summary>
        /// The level each upgrade reaches is turned into game values by the accessor properties at
        /// the end of the class.
        /// </summary>
        public static Upgrade<int> BulletFlight =             UpgradeManager.createUpgrade("Bullet Aim Assist"       , /*levelsStart*/ 0, 0, /*levelsIncrementStart*/ 4,/*levelsIncrements*/ new int[] { 0, 2, 5, 12, 20 });
        public static Upgrade<int> CombinedFireRate =         UpgradeManager.createUpgrade("Bullet Rate of Fire"      , /*levelsStart*/ 0, 0, /*levelsIncrementStart*/ 5,/*levelsIncrements*/ new int[] { 0, 2, 5, 12, 18, 25 });
        public static bool ShieldsDamaged;
        public static bool DamageTaken;
        public static bool dead;
        public static double deathWait;
        public static Upgrade<int> ShieldCooldown =           UpgradeManager.createUpgrade("Shield Recharge"          , /*levelsStart*/ 0, 0, /*levelsIncrementStart*/ 3,/*levelsIncrements*/ new int[] { 0, 7, 10, 15 });
        public static Upgrade<int> SupportSystem =            UpgradeManager.createUpgrade("Auto-Support Turret"      , /*levelsStart*/ 0, 0, /*levelsIncrementStart*/ 5,/*levelsIncrements*/ new int[] { 0, 6, 10, 15, 15, 20 });
        public static Upgrade<int> TurretNumber =             UpgradeManager.createUpgrade("Additional Turrets"       , /*levelsStart*/ 1, 4,/*levelsIncrementStart*/ 3 ,/*levelsIncrements*/ new int[] { 0, 20, 20, 20 });
        public static Upgrade<int> Bomb =                     UpgradeManager.createUpgrade("Bomb"                     , /*levelsStart*/ 0, 0,/*levelsIncrementStart*/ 2 ,/*levelsIncrements*/ new int[] { 0, 10, 10 });

        //upgrade save data helpers
        protected static string delimiter = "|";
        /// <summary>
        /// These strings must match the public upgrade field names, because they are looked up by
        /// reflection; a name with no matching field is skipped. Their order is the order of values
        /// in the saved string.
        /// </summary>
        protected static string[] upgrade_names = { "BulletDamage", "BulletFlight", "CombinedFireRate", "ShieldCooldown", "SupportSystem", "TurretNumber", "Bomb" };
        protected static uint upgradesMaxed = 0;

        /// <summary>
        /// Restores full HP and shield, clears scores and hit flags, refills bombs to the Bomb
        /// upgrade level and sets the death countdown to 1500. Players, skill points and upgrades
        /// are left untouched.
        /// </summary>
        public static void Reset()
        {
            HP = (int)MaxHP;
            ShieldStatus = ShieldCapacity;
            Score[0] = Score[1] = Score[2] = Score[3] = 0;
            BonusKills = 0;
            ShieldsDamaged = DamageTaken = false;
            AvailableBombs = Bomb.levelsCurrent;
            dead = false;
            deathWait = 1500;
        }
        /// <summary>
        /// Reads back what the property setters and UpdateUpgradeStatus stored. SetUpgradeStatus
        /// throws if the saved upgrade string does not hold exactly seven values.
        /// </summary>
        public static void Load()
        {
            //player stat data
            totalSkillPoints = (int)DaldeRio.engineCore.GameData.GetData("SkillPoints");
            skillPoints = (int)DaldeRio.engineCore.GameData.GetData("AvailableSkillPoints");
            totalScore = (uint)DaldeRio.engineCore.GameData.GetData("TotalScore");
            SetUpgradeStatus((string)DaldeRio.engineCore.GameData.GetData("UpgradeStatus"));
        }
        /// <summary>
        /// Adds to both the lifetime and the spendable totals, and each setter saves its value.
        /// </summary>
        public static void ReceiveSkillPoints(int points)
        {
            PlayerStatus.TotalSkillPoints += points;
            PlayerStatus.SkillPoints += points;
        }
        /// <summary>
        /// For slots 0 to 3, the amount is added to or subtracted from that player's score, clamped
        /// at zero because the score is unsigned; for example, 50 minus 80 gives 0. Index -1 shares
        /// the amount among registered players using integer division, so 100 among 3 players gives
        /// each 33. Any other index is ignored.
        /// </summary>
        public static void ReceiveScore(int playerIndex, int score)
        {
            if (playerIndex < 0 || playerIndex > 3) //an error?
            {
                if (playerIndex == -1) //ALL PLAYERS
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if(Players[i] != null)
                            ReceiveScore(i, score/(int)numPlayers);
                    }
                }
            }
            else if (score > 0)
                Score[playerIndex] += (uint)score;
            else if (Score[playerIndex] > (uint)Math.Abs(score))
                Score[playerIndex] -= (uint)Math.Abs(score);
            else
                Score[playerIndex] = 0;
        }
        /// <summary>
        /// The shield absorbs damage first, and any overflow comes out of HP. For example, with
        /// shield 1, HP 3 and damage 2, the shield goes to -1, so HP becomes 2 and the shield is
        /// reset to 0. ShieldsDamaged is set even after death, but the rumble, shake and sounds are
        /// not.
        /// </summary>
        public static void ReceiveDamage(int damage = 1)
        {
            Debug.WriteLine("PlayerStatus ReceiveDamage: {0}", damage);
            ShieldsDamaged = true;

            if (dead) return; //this game is over... you're dead.

            ControllerFeedback(5, 5);
            DaldeRio.engineCore.utils.Utils.quake.start(.3f, 150);

            //1. is the shield up?
            if (ShieldStatus > 0)
                DaldeRio.engineCore.sound.SoundManager.playSound("FX_inGame_shieldDown");
            else
                DaldeRio.engineCore.sound.SoundManager.playSound("FX_inGame_impactGround");

            ShieldStatus -= damage;
            if (ShieldStatus < 0)
            {
                DamageTaken = true;
                HP += ShieldStatus;
                ShieldStatus = 0;
            }
            // The recharge timer restarts only if it had already reached the full recharge time,
            // so a partly run timer keeps its progress.
            if (ShieldCooldownCurrent >= shieldRecharge)
                ShieldCooldownCurrent = 0;

            // Reaching zero HP sets dead, which starts the deathWait countdown in Update.
            if (HP <= 0)
            {
              //achievement-1-3
              DaldeRio.engineCore.achievements.AchievementManager.TriggerAchievement(9);

              dead = true;

              DaldeRio.engineCore.utils.Utils.flash.start(Color.White, 2);
              DaldeRio.engineCore.utils.Utils.quake.start(.4f, 2000);
            }
        }
        /// <summary>
        /// Applies the same rumble strengths to every registered player's input.
        /// </summary>
        public static void ControllerFeedback(float left, float right)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Players[i] != null)
                {
                    Players[i].Input.RumbleLeft = left;
                    Players[i].Input.RumbleRight = right;
                }
            }
        }

        public static void Update()
        {
            // While dead, deathWait counts down by the elapsed time. Once it reaches zero, the
            // flash, quake and music stop, the death cutscene is shown, the engine switches to
            // menu mode and the level is cleared.
            if (dead)
            {
                Debug.WriteLine("PlayerStatus Update: DEAD!!!");
                deathWait -= DaldeRio.engineCore.GameData.elapsedTime;
                if (deathWait <= 0)
                {
                    DaldeRio.engineCore.utils.Utils.flash.stop();
                    DaldeRio.engineCore.utils.Utils.quake.stop();

                    SoundManager.stopBGM();

                    //show the death cutscene
                    DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.DeathCutscene, null, false);
                    //switch to menu mode
                    EngineCore.DoMode(EngineCore.EngineMode.Menu);
                    //remove all enemies
                    Level.ClearLevel();
                }
            }
            ShieldCooldownCurrent += DaldeRio.engineCore.GameData.elapsedTime;
            // Adds shield one point at a time while it is below capacity and the timer has reached
            // shieldRecharge, so with a capacity of 1 it adds at most one point.
            while(ShieldStatus < ShieldCapacity && ShieldCooldownCurrent >=shieldRecharge)
            {
                DaldeRio.engineCore.sound.SoundManager.playSound("FX_inGame_shieldUp");
                ShieldStatus++;
            }
        }

        /// <summary>
        /// On Xbox the keyboard cannot join. Otherwise a PlayerActor is created in the slot chosen
        /// by GetPlayerIndex and the count rises. Joins are ignored once four players are
        /// registered.
        /// </summary>
        public static void RegisterPlayer(PlayerInput i)
        {
            if (DaldeRio.engineCore.GameData.XBOX && i == GameInput.PlayerKeyboard)
                return;
            if (PlayerStatus.TotalPlayers < 4)
            {
                PlayerActor ai = new PlayerActor(GetPlayerIndex(i), numPlayers, 0, 0);
                ai.Input = i;
                Players[ai.PlayerIndex()] = ai;
                numPlayers++;
            }
        }
        /// <summary>
        /// Frees the player's slot and lowers the count. The player passed in must be registered,
        /// because numPlayers is unsigned.
        /// </summary>
        public static void RemovePlayer(PlayerActor p)
        {
            Players[p.PlayerIndex()] = null;
            numPlayers--;
        }
        public static void ClearPlayers()
        {
            for (int i = 0; i < 4; i++)
            {
                Players[i] = null;
            }
            numPlayers = 0;
        }

        public static PlayerActor GetPlayerByInput(PlayerInput input)
        {
            return Players.FirstOrDefault((x) => x != null && x.Input == input); ;
        }

        /// <summary>
        /// An input's slot comes from its position in GameInput.AvailableInput: index 0 is treated
        /// as the keyboard, and the input at index n gets slot n-1, so index 2 gets slot 1. On
        /// non-Xbox, index 0 takes the first free slot. Any other input first moves whatever player
        /// already holds its slot.
        /// </summary>
        public static PlayerIndex GetPlayerIndex(PlayerInput input)
        {
            int inputIndex = Array.IndexOf(GameInput.AvailableInput, input) ;
            
            //only apply for windows(this actually gives us the index for controller)
            if (!DaldeRio.engineCore.GameData.XBOX)
            {
                //1. does the keyboard get its own slot? or get placed in a controller slot
                if (inputIndex == 0)
                {
                    //place it in an open slot
                    for (int i = 0; i < 4; i++)
                    {
                        if (Players[i] == null)
                            return (PlayerIndex)i; //good enough
                    }
                }
                else
                {
                    //move down if there is a keyboard player
                    CheckSlotForKeyboard((PlayerIndex)inputIndex - 1);
                }
            }

            
            return (PlayerIndex)inputIndex - 1;
        }

        /// <summary>
        /// Moves the occupant of the given slot by creating a new PlayerActor with the same input
        /// in the first free slot, then clears the original slot. numPlayers is unchanged because
        /// the player is only moved.
        /// </summary>
        public static void CheckSlotForKeyboard(PlayerIndex index)
        {
            if (Players[(int)index] == null)
                return; //nothing in the index to worry about

            PlayerInput input = Players[(int)index].Input;

            for (int i = 0; i < 4; i++)
            {
                if (Players[i] == null)
                {
                    Players[i] = new PlayerActor((PlayerIndex)i, 0, 0, 0);
                    Players[i].Input = input;
                    break;
                }
            }
            Players[(int)index] = null;
        }
        #region upgrade status
        public static uint UpgradesMaxed
        {
            get
            {
                return upgradesMaxed;
            }
            protected set
            {
                upgradesMaxed = value;
            }
        }
        /// <summary>
        /// Joins the current upgrade levels in upgrade_names order, separated by the delimiter,
        /// then drops the trailing delimiter. With SetToZero the result is "0|0|0|0|0|0|0".
        /// </summary>
        public static String GetUpgradeStatus(bool SetToZero = false)
        {
            string returnData = "";
            FieldInfo fieldInfo;
            foreach(string upgrade_name in upgrade_names)
            {
                if (SetToZero)
                {
                    returnData += 0 + delimiter;
                    continue;
                }
                fieldInfo = typeof(PlayerStatus).GetField(upgrade_name);
                if (fieldInfo == null)
                    continue;
                returnData += ((Upgrade<int>)fieldInfo.GetValue(null)).levelsCurrent.ToString() + delimiter;
            }
            returnData = returnData.Substring(0, returnData.Length - 1);
            return returnData;
        }
        /// <summary>
        /// Requires exactly one value per upgrade name and throws otherwise. A value that fails to
        /// parse becomes level 0, because TryParse writes 0 on failure.
        /// </summary>
        public static void SetUpgradeStatus(string data)
        {
            //parse each line...
            string[] lines = data.Split(delimiter.ToCharArray());
            if (lines.Length != upgrade_names.Length)
                throw new Exception("Upgrade Data Mismatch!");
            FieldInfo fieldInfo;
            string upgrade_name;
            int upgradeLevel;
            for (int i = 0; i < lines.Length; i++)
            {
                upgrade_name = upgrade_names[i];
                //read the value
                int.TryParse(lines[i], out upgradeLevel);
                fieldInfo = typeof(PlayerStatus).GetField(upgrade_name);
                if (fieldInfo == null)
                {
                    //this upgrade doesn't exist in status but existed in data right?!
                    continue;
                }
                //set the level
                ((Upgrade<int>)fieldInfo.GetValue(null)).setLevel(upgradeLevel);
            }
        }
        /// <summary>
        /// Sets every upgrade back to level 0. Nothing is saved until UpdateUpgradeStatus runs.
        /// </summary>
        public static void ResetUpgradeStatus()
        {
            FieldInfo fieldInfo;
            foreach (string upgrade_name in upgrade_names)
            {
                fieldInfo = typeof(PlayerStatus).GetField(upgrade_name);
                if (fieldInfo == null)
                {
                    //this upgrade doesn't exist in status but existed in data right?!
                    continue;
                }
                //set the level
                ((Upgrade<int>)fieldInfo.GetValue(null)).setLevel(0);
            }
        }
        /// <summary>
        /// Saves the current upgrade string, then recounts the upgrades whose current level equals
        /// levelsAmount. FullyUpgraded depends on this count, so call this after any level change.
        /// </summary>
        public static void UpdateUpgradeStatus()
        {
            DaldeRio.engineCore.GameData.SetData("UpgradeStatus", GetUpgradeStatus());
            upgradesMaxed = 0;
            //calculate how many upgrades are maxed
            FieldInfo fieldInfo;
            Upgrade<int> u;
            foreach (string upgrade_name in upgrade_names)
            {
                fieldInfo = typeof(PlayerStatus).GetField(upgrade_name);
                if (fieldInfo == null)
                {
                    continue;
                }
                u = (Upgrade<int>)fieldInfo.GetValue(null);
                if (u.levelsCurrent == u.levelsAmount)
                    upgradesMaxed++;
            }
        }
        /// <summary>
        /// True when the count from the last UpdateUpgradeStatus equals the number of upgrade
        /// names, which is seven.
        /// </summary>
        public static bool FullyUpgraded()
        {
            if (upgradesMaxed == upgrade_names.Length)
                return true;
            return false;
        }

        /// <summary>
        /// Sets every upgrade to its levelsAmount, then stores the status and writes it out through
        /// FileManager.
        /// </summary>
        public static void MaxUpgrade()
        {
            FieldInfo fieldInfo;
            Upgrade<int> u;
            foreach (string upgrade_name in upgrade_names)
            {
                fieldInfo = typeof(PlayerStatus).GetField(upgrade_name);
                if (fieldInfo == null)
                {
                    continue;
                }
                u = (Upgrade<int>)fieldInfo.GetValue(null);
                u.setLevel(u.levelsAmount);
            }
            UpdateUpgradeStatus();
            FileManager.Save();
        }
        #endregion
        #region upgrade_accessors
        //helper function for current weaponry
        public static int bulletDamage
        {
            get
            {
                // Maps the Bullet Damage level to damage per shot, from 1 at level 0 to 6 at level
                // 7. Any other level falls back to 1.
                switch (PlayerStatus.BulletDamage.levelsCurrent)
                {
                    case 0: return 1;
                    case 1: return 2;
                    case 2: return 3;
                    case 3: return 3;
                    case 4: return 4;
                    case 5: return 5;
                    case 6: return 5;
                    case 7: return 6;
                }
                return 1;
            }
        }
        
        public static double bulletVelocity
        {
            get
            {
                // Bullet speed rises by 3 per BulletFlight level, from 10 at level 0 to 22 at
                // level 4.
                switch (PlayerStatus.BulletFlight.levelsCurrent)
                {
                    case 0: return 10;
                    case 1: return 13;
                    case 2: return 16;
                    case 3: return 19;
                    case 4: return 22;
                }
                return 10;
            }
        }
        public static double bulletAimAssist
        {
            get
            {
                // Aim assist comes from the same upgrade as bullet speed and is 0 at level 0 or
                // any unlisted level.
                switch (PlayerStatus.BulletFlight.levelsCurrent)
                {
                    case 0: return 0;
                    case 1: return .006;
                    case 2: return .009;
                    case 3: return .015;
                    case 4: return .03;
                }
                return 0;
            }
        }

        public static double fireRate
        {
            get
            {
                // The value for CombinedFireRate shrinks from 500 at level 0 to 100 at level 5.
                switch (PlayerStatus.CombinedFireRate.levelsCurrent)
                {
                    case 0: return 500;
                    case 1: return 375;
                    case 2: return 300;
                    case 3: return 200;
                    case 4: return 150;
                    case 5: return 100;
                }
                return 500;
            }
        }

        public static double shieldRecharge
        {
            get
            {
                // Shield recharge time used by Update and ReceiveDamage: 10000 at level 0, falling
                // to 2000 at level 3.
                switch (PlayerStatus.ShieldCooldown.levelsCurrent)
                {
                    case 0: return 10000;
                    case 1: return 8000;
                    case 2: return 5000;
                    case 3: return 2000;
                }
                return 10000;
            }
        }

        public static double supportRecharge
        {
            get
            {
                // The value for SupportSystem falls from 3000 at level 0 to 250 at level 5.
                switch (PlayerStatus.SupportSystem.levelsCurrent)
                {
                    case 0: return 3000;
                    case 1: return 2500;
                    case 2: return 2000;
                    case 3: return 1500;
                    case 4: return 1000;
                    case 5: return 250;
                }
                return 3000;
            }
        }
        public static int supportDamage
        {
            get
            {
                // Support damage always equals the current bullet damage.
                return PlayerStatus.bulletDamage;
            }
        }
        #endregion
    }
}
