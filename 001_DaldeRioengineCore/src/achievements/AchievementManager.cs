/*
 * Keeps a static table of achievements loaded from an asset at InfoPath, tracks total and earned
 * points, and saves each achievement's state as one '#'-joined string in GameData under
 * "AchievementProgress". Initialize builds the table, sums the points and restores saved progress.
 * Most other methods treat a null table as "not loaded", and several of them call Initialize
 * lazily. TriggerAchievement asks one achievement to trigger; on success it adds the points and
 * notifies the engine, and it saves progress after every trigger that reaches that point.
 */
using System;
using System.Diagnostics;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.file;

namespace DaldeRio.engineCore.achievements
{
    public class AchievementManager
    {
        #region Achievement Methods

        /// <summary>
        /// Stays null until Initialize succeeds; the null check on it serves as the "initialized"
        /// test throughout the class.
        /// </summary>
        private static Achievement[] _achievements;
        /// <summary>
        /// Must be set before Initialize runs; while it is empty, Initialize logs an error and
        /// returns with the table still null.
        /// </summary>
        public static string InfoPath = "";

        private static Achievement[] Achievements
        {
            get { return _achievements; }
        }

        private static int _totalAchievements = 0;

        /// <summary>
        /// Sum of PointValue over all achievements, added up once in Initialize; Reset leaves it
        /// unchanged.
        /// </summary>
        private static uint _totalPoints = 0;
        /// <summary>
        /// Points of achieved entries: StateFromString rebuilds it, TriggerAchievement adds to it,
        /// and Reset sets it to zero.
        /// </summary>
        private static uint _currentPoints = 0;

        public static uint CurrentPoints
        {
            get { return _currentPoints; }
        }

        public static uint TotalPoints
        {
            get { return _totalPoints; }
        }

        /// <summary>
        /// FileManager.Save runs right after the data is stored, so every save call also writes to
        /// disk.
        /// </summary>
        public static void SaveAchievementProgress()
        {
            GameData.SetData("AchievementProgress", StateToString());
            FileManager.Save();
        }

        public static void LoadAchievementProgress()
        {
            StateFromString(GameData.GetData("AchievementProgress") as string);
        }

        /// <summary>
        /// Runs at most once: a later call returns at the null check, so _totalPoints is not summed
        /// twice.
        /// </summary>
        public static void Initialize()
        {
            Debug.WriteLine("Achievement Manager Initialize");
            if (_achievements != null)
                return;

            if(InfoPath == "")
            {
                Debug.WriteLine("Initialize Error: InfoPath undefined! No AchievementData available!");
                return;
            }

            //  Load AchievementData
            AchievementData data = AssetLoader.Load<AchievementData>(InfoPath, AssetLoader.ContentType.Default);

            //  Initialize Achievements
            _totalAchievements = data.Achievements.Length;
            _achievements = new Achievement[_totalAchievements];
            int i = 0;
            for (; i < _totalAchievements; i++) _achievements[i] = new Achievement(data.Achievements[i]);

            //  Count Total Points
            i = 0;
            for (; i < _totalAchievements; i++)
                _totalPoints += _achievements[i].PointValue;

            // This runs after _achievements is assigned, so the lazy Initialize call inside
            // StateFromString sees a loaded table and does not re-enter.
            LoadAchievementProgress();
        }

        /// <summary>
        /// Clears every achievement and the earned points, then saves at once, so the stored
        /// progress is overwritten too.
        /// </summary>
        public static void Reset()
        {
            if (_achievements == null)
            {
                Debug.WriteLine("Reset Error: AchievementManager not Initialized");
                return;
            }

            for (int i = 0; i < _totalAchievements; i++) _achievements[i].Reset();
            _currentPoints = 0;
            SaveAchievementProgress();
        }

        #endregion

        /// <summary>
        /// An id at or past _totalAchievements returns null instead of throwing.
        /// </summary>
        public static Achievement GetAchievement(uint id)
        {
            if (_achievements == null) Initialize();

            if (id >= 0 && id < _totalAchievements)
                return _achievements[id];
            else
                return null;
        }

        public static void TriggerAchievement(uint id, String parameters = "")
        {
            if (_achievements == null)
            {
                Debug.WriteLine("TriggerAchievement Error: AchievementManager not Initialized");
                return;
            }

            if (_achievements[id] == null)
            {
                Debug.WriteLine("Trigger Achievement Error: Achievement Not Found!");
                return;
            }

            // Points and the award are given only when Trigger reports success.
            if (_achievements[id].Trigger(parameters))
            {
                _currentPoints += _achievements[id].PointValue;
                AwardAchievement(id);
            }

            SaveAchievementProgress();
        }

        protected static void AwardAchievement(uint id)
        {
            GameData.engine.DoAchievementAward(id);
        }

        /// <summary>
        /// Pieces are joined in array order, for example "a", "b" and "c" become "a#b#c".
        /// StateFromString relies on this order to map each piece back by index.
        /// </summary>
        public static string StateToString()
        {
            if (_achievements == null) Initialize();

            String str = _achievements[0].StateToString();
            for (int i = 1; i < _totalAchievements; i++)
                str += '#' + _achievements[i].StateToString();

            return str;
        }

        public static void StateFromString(string input)
        {
            if (_achievements == null) Initialize();

            // An empty string leaves every achievement's state and _currentPoints unchanged.
            if (input == "") return;

            // Pieces are split on '#', so a single state string that contained '#' would shift
            // every later piece to the wrong index.
            string[] temp = input.Split('#');
            int i = 0;

            // Each saved piece maps to the achievement at the same index; achievements past the
            // end of a shorter saved string keep their state.
            for (; i < _totalAchievements && i < temp.Length; i++)
                _achievements[i].StateFromString(temp[i]);

            // CurrentPoints is rebuilt here from the Achieved flags; an award adds to it.
            _currentPoints = 0;
            i = 0;

            for (; i < _totalAchievements; i++)
            {
                if (_achievements[i].Achieved)
                    _currentPoints += _achievements[i].PointValue;
            }
        }
    }
}
