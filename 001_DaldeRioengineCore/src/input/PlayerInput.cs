/*
 * Holds one player's input state: a Keystroke per button and direction, analog stick angle,
 * distance and vector, rumble strength, the input source and a KeyLog. Each frame, update() hands
 * the object to GameInput.updatePlayerInput, lets the KeyLog record from the refreshed keystrokes,
 * then decays rumble and sends it to the gamepad. getKeystroke maps a GameInput.Key to the field
 * with the same name.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DaldeRio.engineCore.input
{
    public class PlayerInput
    {
        #region Fields
    
        /// <summary>
        /// Also picks which gamepad receives the vibration set in update.
        /// </summary>
        public PlayerIndex playerIndex;

        public Keystroke Left = new Keystroke();
        public Keystroke Right = new Keystroke();
        public Keystroke Up = new Keystroke();
        public Keystroke Down = new Keystroke();

        public double LeftStick_Angle = 0;
        public float LeftStick_Distance = 0;
        public Vector2 LeftStick_Data = new Vector2();

        public Keystroke RS_Left = new Keystroke();
        public Keystroke RS_Right = new Keystroke();
        public Keystroke RS_Up = new Keystroke();
        public Keystroke RS_Down = new Keystroke();

        public double RightStick_Angle = 0;
        public float RightStick_Distance = 0;
        public Vector2 RightStick_Data = new Vector2();

        public Keystroke A = new Keystroke();
        public Keystroke B = new Keystroke();
        public Keystroke X = new Keystroke();
        public Keystroke Y = new Keystroke();

        public Keystroke RightBumper = new Keystroke();
        public Keystroke LeftBumper = new Keystroke();

        public Keystroke RightTrigger = new Keystroke();
        public Keystroke LeftTrigger = new Keystroke();

        public Keystroke Start = new Keystroke();
        public Keystroke Back = new Keystroke();

        public Keystroke LeftStick = new Keystroke();
        public Keystroke RightStick = new Keystroke();

        public Keystroke HatLeft = new Keystroke();
        public Keystroke HatRight = new Keystroke();
        public Keystroke HatUp = new Keystroke();
        public Keystroke HatDown = new Keystroke();

        public Keystroke N1 = new Keystroke();
        public Keystroke N2 = new Keystroke();
        public Keystroke N3 = new Keystroke();
        public Keystroke N4 = new Keystroke();

        /// <summary>
        /// Any value of 0.05 or less snaps to 0, so the repeated decay in update ends at zero
        /// instead of shrinking forever.
        /// </summary>
        public float RumbleLeft {
            get { return _rumbleLeft; } 
            set { _rumbleLeft = value > 0.05 ? value : 0; }
        }

        public float RumbleRight
        {
            get { return _rumbleRight; }
            set { _rumbleRight = value > 0.05 ? value : 0; }
        }
        /// <summary>
        /// Per-update rumble multiplier. Starting at 1.0, the value after 18 updates is about
        /// 0.054; on the 19th it is about 0.046 and snaps to 0.
        /// </summary>
        private float rumbleReduction = 0.85f;
        private float _rumbleLeft = 0, _rumbleRight = 0;

        private GameInput.InputType _InputType;

        /// <summary>
        /// Read-only here; the only way to change it is setInputType.
        /// </summary>
        public GameInput.InputType InputType
        {
            get { return _InputType; }
        }

        public KeyLog keyLog;
        #endregion

        /// <summary>
        /// setInputType runs before the KeyLog is created, and the KeyLog gets this instance as its
        /// owner.
        /// </summary>
        public PlayerInput(GameInput.InputType input = GameInput.InputType.NONE)
        {
            setInputType(input);
            keyLog = new KeyLog(this);
        }

        /// <summary>
        /// Grabs a specified input type's keystroke type
        /// </summary>
        public Keystroke getKeystroke(GameInput.Key key)
        {
            // Looks up a public instance field whose name matches the enum name, ignoring case;
            // for example Key.LeftBumper finds the LeftBumper field. A key with no matching field,
            // or a field that is not a Keystroke, gives null.
            Type thisType = this.GetType();
            System.Reflection.FieldInfo theField = thisType.GetField(key.ToString(),
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.Instance |
                                                System.Reflection.BindingFlags.IgnoreCase);
            if (theField == null) return null;
            return theField.GetValue(this) as Keystroke;
        }

        /// <summary>
        /// Assigns one of GameInput's input mode values to _InputType
        /// </summary>
        public void setInputType(GameInput.InputType input)
        {
            // Only these six values are accepted; any other value leaves the current input type as
            // it was.
            if (input.Equals(GameInput.InputType.NONE) ||
                input.Equals(GameInput.InputType.KEYBOARD) ||
                input.Equals(GameInput.InputType.GAMEPAD_1) ||
                input.Equals(GameInput.InputType.GAMEPAD_2) ||
                input.Equals(GameInput.InputType.GAMEPAD_3) ||
                input.Equals(GameInput.InputType.GAMEPAD_4) )
            {
                _InputType = input;
            }
        }

        public void update()
        {
            // Input is refreshed first so that keyLog.update sees this frame's presses.
            GameInput.updatePlayerInput(this);

            keyLog.update();

            // The decay goes through the properties so the 0.05 cutoff applies; the backing fields
            // then carry the result to SetVibration.
            RumbleRight *= rumbleReduction;
            RumbleLeft *= rumbleReduction;

            GamePad.SetVibration(playerIndex, _rumbleLeft, _rumbleRight);
        }
    }
}
