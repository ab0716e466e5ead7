using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.input
{
    /// <summary>
    /// Records a player's button presses for a limited time, so a button sequence can be matched.
    /// </summary>
    public class KeyLog
    {
        PlayerInput owner;

        private bool _logKeys;
        private List<GameInput.Key> _log = new List<GameInput.Key>();
        /// <summary>
        /// Time logged so far, in the same units as GameData.elapsedTime.
        /// </summary>
        private float _count = 0;
        /// <summary>
        /// Log window in frames; turned into time by multiplying by the target frame time.
        /// </summary>
        private uint _frameElapse = 60;

        public KeyLog(PlayerInput player)
        {
            owner = player;
        }

        public List<GameInput.Key> Log
        {
            get { return _log; }
        }
        
        /// <summary>
        /// The number of frames the log will record for.
        /// </summary>
        public uint LogDuration
        {
            get { return _frameElapse; }
            set { _frameElapse = value; }
        }
        
        /// <summary>
        /// Determines if the keys will begin to be tracked. Forces the log
        /// of keys to begin
        /// </summary>
        public bool LogKeys
        {
            get { return _logKeys; }
            set { _logKeys = value; }
        }

        public void update()
        {
            if(!_logKeys)
            {
                // While logging is off the timer stays at zero, so each new run gets the full
                // window.
                _count = 0;
                return;
            }

            // With 60 frames at a frame time of 1/60, the log stays open for about one second of
            // elapsed time, then clears.
            if((_count < _frameElapse * GameData.targetElapsedTime))
                log();
            else
                clearLog();
        }

        private void log()
        {
            // Several buttons pressed in the same frame are added in this fixed order, which a
            // pattern must match.
            _count += Convert.ToSingle(GameData.elapsedTime);

            if (owner.A.pressed) _log.Add(GameInput.Key.A);
            if (owner.B.pressed) _log.Add(GameInput.Key.B);
            if (owner.X.pressed) _log.Add(GameInput.Key.X);
            if (owner.Y.pressed) _log.Add(GameInput.Key.Y);

            if (owner.Left.pressed) _log.Add(GameInput.Key.Left);
            if (owner.Right.pressed) _log.Add(GameInput.Key.Right);
            if (owner.Up.pressed) _log.Add(GameInput.Key.Up);
            if (owner.Down.pressed) _log.Add(GameInput.Key.Down);

            if (owner.HatUp.pressed) _log.Add(GameInput.Key.HatUp);
            if (owner.HatDown.pressed) _log.Add(GameInput.Key.HatDown);
            if (owner.HatLeft.pressed) _log.Add(GameInput.Key.HatLeft);
            if (owner.HatRight.pressed) _log.Add(GameInput.Key.HatRight);

            if (owner.LeftBumper.pressed) _log.Add(GameInput.Key.LeftBumper);
            if (owner.RightBumper.pressed) _log.Add(GameInput.Key.RightBumper);

            if (owner.LeftTrigger.pressed) _log.Add(GameInput.Key.LeftTrigger);
            if (owner.RightTrigger.pressed) _log.Add(GameInput.Key.RightTrigger);

            if (owner.LeftStick.pressed) _log.Add(GameInput.Key.LeftStick);
            if (owner.RightStick.pressed) _log.Add(GameInput.Key.RightStick);

            if (owner.Back.pressed) _log.Add(GameInput.Key.Back);
            if (owner.Start.pressed) _log.Add(GameInput.Key.Start);
        }

        /// <summary>
        /// Clear the recorded input and reset the log timer
        /// </summary>
        public void clearLog()
        {
            _count = 0;
            // Clearing also turns logging off, so LogKeys must be set again before the next
            // sequence is recorded.
            _log.RemoveRange(0, _log.Count);
            _logKeys = false;
        }

        /// <summary>
        /// Checks the log for a pattern. Returns true if the pattern is there
        /// and resets the log
        /// </summary>
        public bool checkLog(GameInput.Key[] targetInput)
        {
            //  If the log isn't even long enough to contain the pattern, throw it out
            if (_log.Count < 1 || _log.Count < targetInput.Length)
                return false;
            else
            {
                //  Check each element in the input against the target
                for (int i = 0; i < targetInput.Length; i++)
                {
                    // The pattern must match from the start of the log; extra entries after it are
                    // ignored.
                    if (!_log[i].Equals(targetInput[i]))
                    {
                        //  If they don't match, exit
                        return false;
                    }
                }

                //  If the log survives intact, return true
                clearLog();

                return true;
            }
        }

        public override string ToString()
        {
            // Gives text like "One: A, B, Left".
            String str = owner.playerIndex + ": ";
            if (_log.Count == 0) return str;
            str += _log[0];
            for(int i = 1; i < _log.Count; i++)
            {
                str+= ", " + _log[i];
            }

            return str;
        }
    }
}
