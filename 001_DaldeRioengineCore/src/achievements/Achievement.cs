/*
 * Tracks one achievement's progress from its AchievementInfo. The Type string selects one of three
 * behaviours: OneTime awards on the first trigger, Count awards once a counter reaches the number
 * in the first parameter, and TrackId awards once every id listed in the parameters has been
 * triggered. Trigger returns true only on the call that first awards it. StateToString and
 * StateFromString save and restore progress as the achieved flag, a bar, then the count or the id
 * flags, and Reset clears all of it.
 */
using System;
using System.Diagnostics;

namespace DaldeRio.engineCore.achievements
{
    public class Achievement
    {
        public enum AchievementType { OneTime, TrackId, Count }

        private AchievementInfo _data;
        private AchievementType _type;

        private bool _achieved;
        private uint _currentCount;
        /// <summary>
        /// For Count, parsed from the first parameter; a parse failure leaves 0, which awards on
        /// the first trigger.
        /// </summary>
        private uint _targetCount;

        /// <summary>
        /// Built only for TrackId, one entry per parameter; null for the other types.
        /// </summary>
        private TrackableID[] _ids;

        public string Name { get { return _data.Name; } }
        public string Type { get { return _data.Type; } }
        public string Description { get { return _data.Description; } }
        public uint PointValue { get { return _data.PointValue; } }
        public bool Secret { get { return _data.Secret; } }

        public bool Achieved { get { return _achieved; } }
        public uint CurrentCount { get { return _currentCount; } }
        public uint TargetCount { get { return _targetCount; } }

        public Achievement(AchievementInfo data)
        {
            _data = data;
            _type = GetTypeFromString(_data.Type);
            if (_type.Equals(AchievementType.Count))
                uint.TryParse(_data.Parameters[0], out _targetCount);
            else if (_type.Equals(AchievementType.TrackId))
            {
                _ids = new TrackableID[_data.Parameters.Length];
                for (int i = 0; i < _data.Parameters.Length; ++i)
                    _ids[i] = new TrackableID(_data.Parameters[i]);
            }
        }

        public void Reset()
        {
            _achieved = false;
            _currentCount = 0;
            if (_ids != null)
                foreach (TrackableID z in _ids)
                    z.Triggered = false;
        }

        /// <summary>
        /// Exact, case-sensitive match on the enum names; any other string, including "OneTime",
        /// falls back to OneTime.
        /// </summary>
        private AchievementType GetTypeFromString(string input)
        {
            if (input == AchievementType.TrackId.ToString())
                return AchievementType.TrackId;
            if (input == AchievementType.Count.ToString())
                return AchievementType.Count;
            return AchievementType.OneTime;
        }


        /// <summary>
        /// Examples: a Count at 3 not yet achieved gives "0|3"; a TrackId achieved with a triggered
        /// and b not gives "1|a-1,b-0"; a OneTime gives just "0" or "1".
        /// </summary>
        public string StateToString()
        {
            string retVal = (_achieved?1:0).ToString();

            if (_type.Equals(AchievementType.Count))
                retVal += "|" + (_currentCount);
            else if (_type.Equals(AchievementType.TrackId))
            {
                // format of each piece is 'ID-TRIGGERED' with TRIGGERED as 1 or 0
                retVal += "|" + _ids[0].ID + "-" + ((_ids[0].Triggered) ? 1 : 0);
                for (int i = 1; i < _ids.Length; ++i)
                    retVal += "," + _ids[i].ID + "-" + ((_ids[i].Triggered) ? 1 : 0);
            }
         
            return retVal;
        }

        /// <summary>
        /// Empty input leaves the state as it is. Ids named in the string but not held here are
        /// skipped, and held ids the string omits keep their current flag.
        /// </summary>
        public void StateFromString(string input)
        {
            if (input == "")
                return;
            string[] parts = input.Split('|');

            // Any first part other than "0" reads as achieved.
            _achieved = (parts[0] == "0" ? 0 : 1) == 1;

            if (_type.Equals(AchievementType.Count))
                uint.TryParse(parts[1], out _currentCount);
            else if (_type.Equals(AchievementType.TrackId))
            {
                string[] data = parts[1].Split(',');
                foreach (string datum in data)
                {
                    string[] pieces = datum.Split('-');
                    TrackableID id = GetId(pieces[0]);
                    if (id!=null)
                        id.Triggered = ((pieces[1] == "0" ? 0 : 1) == 1);
                }
            }
        }

        private TrackableID GetId(string id = "")
        {
            foreach (TrackableID z in _ids)
                if (z.ID == id)
                    return z;
            return null;
        }

        /// <summary>
        /// The id matters only for TrackId; the other types ignore it.
        /// </summary>
        public bool Trigger(string id="")
        {
            switch (_type)
            {
                case AchievementType.Count:
                    return UpdateCount();
                case AchievementType.TrackId:
                    return RegisterId(id);
                case AchievementType.OneTime:
                default:
                    return CheckAward();
            }
        }

        /// <summary>
        /// The counter stops at the target. With a target of 2 the first call returns false, the
        /// second reaches 2 and awards, and later calls stay at 2 and get false from CheckAward.
        /// </summary>
        private bool UpdateCount()
        {
            if (_currentCount < _targetCount)
            {
                _currentCount++;
            }

            if (_currentCount < _targetCount)
                return false;

            return CheckAward();
        }

        /// <summary>
        /// An id that matches none marks nothing, but the all-triggered check still runs.
        /// </summary>
        private bool RegisterId(string id)
        {
            if (id == "")
            {
                Debug.WriteLine("Error - Unspecified ID");
                return false;
            }

            for (int i = 0; i < _ids.Length; ++i )
                if (_ids[i].ID == id)
                {
                    _ids[i].Triggered = true;
                    break;
                }

            for (int i = 0; i < _ids.Length; ++i)
                if (!_ids[i].Triggered)
                    return false;

            return CheckAward();
        }

        /// <summary>
        /// Latches the award so only the first successful call returns true.
        /// </summary>
        private bool CheckAward()
        {
            if (_achieved)
                return false;

            _achieved = true;
            return true;
        }
    }
}
