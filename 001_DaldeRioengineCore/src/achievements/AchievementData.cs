/*
 * Plain data records for achievements: AchievementData holds an array of AchievementInfo, each
 * with name, type, description, points, a secret flag and optional parameters.
 */
using System;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace DaldeRio.engineCore.achievements
{
    class AchievementData
    {
        public AchievementInfo[] Achievements = null;
    }
    public class AchievementInfo
    {
        public string Name;
        public string Type;
        public string Description;
        public uint PointValue;
        public bool Secret;
        public string[] Parameters = null;
    }
}
