/*
 * Holds saved progress and settings as typed fields with starting defaults, next to a Serialize
 * struct that carries every value as a string, plus a few values not declared in this class.
 * EmptyData gives the base class a default Serialize, whose strings are all null.
 */
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using BrabeVik.objects;

namespace BrabeVik.file
{
    public class SaveData : DaldeRio.engineCore.file.SaveData
    {
		public bool NewGamePlus = false;
        public int CurrentLevel = 0;

        public uint FlawlessVictories = 0;
        public int SkillPoints = 0;
        public int AvailableSkillPoints = 0;
        public uint TotalScore = 0;

        /// <summary>
        /// Filled from PlayerStatus.GetUpgradeStatus(true) each time a SaveData is constructed.
        /// </summary>
        public string UpgradeStatus = PlayerStatus.GetUpgradeStatus(true);

        public uint ControllerLayout = 0;
        /// <summary>
        /// Sensitivity starts at 1, while every other number here starts at 0.
        /// </summary>
        public float ControllerSensitivity = 1;

        protected override object EmptyData()
        {
            Serialize s = new Serialize();
            return s;
        }

        public struct Serialize
        {
			public string NewGame;
            public string AchievementProgress;
            public string MusicVolume;
            public string SoundVolume;
			public string NewGamePlus;
            public string CurrentLevel;
            public string FlawlessVictories;
            public string SkillPoints;
            public string AvailableSkillPoints;
            public string TotalScore;
            public string UpgradeStatus;
            public string ControllerLayout;
            public string ControllerSensitivity;
        }
    }
}
