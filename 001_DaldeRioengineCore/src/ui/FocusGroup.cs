/*
 * Keeps a grid of focusable elements and moves a single focus index around it each frame from
 * directional input and mouse movement. The update method clears every element's Focus and looks
 * for a mouse target. It then applies key presses through CheckKey until the index sits on a
 * usable slot, steps along the group orientation if it still does not, and sets Focus on the
 * element there. The shared _index is moved only through IncrementIndex_X/Y, which wrap at the
 * grid edges, and through the mouse and CurrentFocus paths. Input is read from one player or from
 * all players, depending on CurrentControlMode.
 */
using System;
using Microsoft.Xna.Framework;

using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;

namespace DaldeRio.engineCore.ui
{
    public class FocusGroup
    {
        /// <summary>
        /// Single-column grid: _dim.X keeps its default of 1, so the column index stays 0 unless
        /// moved by IncrementIndex_X, which wraps it back to 0.
        /// </summary>
        public FocusGroup(uint yDim)
        {
            _dim.Y = (int)yDim;
            _elementArray = new FocusElement[yDim, 1];
        }

        public FocusGroup(uint yDim, uint xDim)
        {
            _dim.Y = (int)yDim;
            _dim.X = (int)xDim;
            // The array is indexed [row, column], matching the (yIndex, xIndex) order used by
            // every accessor here.
            _elementArray = new FocusElement[yDim, xDim];
        }

        #region variables
        public enum ControlMode
        {
            PRIMARY_ONLY,
            ANY,
            SPECIFIED,
        }

        public enum FocusOrientation
        {
            VERT,
            HORIZ,
        }
        #endregion

        #region public accessors
        /// <summary>
        /// PRIMARY_ONLY and SPECIFIED read one player through Input; ANY goes through GameInput's
        /// any-player helpers instead.
        /// </summary>
        public ControlMode CurrentControlMode = ControlMode.PRIMARY_ONLY;
        public PlayerInput SpecifiedController = null;

        bool _enabled = true;
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        bool _loopFocus = true;
        public bool LoopFocus { get { return _loopFocus; } set { _loopFocus = value; } }
        
        public PlayerInput Input
        {
            get
            {
                // SPECIFIED with no controller set falls back to the primary input.
                if (CurrentControlMode.Equals(ControlMode.SPECIFIED) && SpecifiedController != null) return SpecifiedController;
                return GameInput.PrimaryInput;
            }
        }
        #endregion

        #region public functions
        FocusElement _selected;
        FocusElement _lastSelected;
        public FocusElement Selected { get { return _selected; } }
        public FocusElement LastSelected { get { return _lastSelected; } }

        public FocusElement CurrentFocus
        {
            get { return _elementArray[_index.Y, _index.X]; }
            // Clears Focus on every other non-null slot. If value is absent, hidden or disabled,
            // the index is unchanged and no element is left focused.
            set
            {
                for (_x = 0; _x < _dim.X; _x++)
                {
                    for (_y = 0; _y < _dim.Y; _y++ )
                    {
                        if (_elementArray[_y, _x] == null) continue;
                        if (_elementArray[_y, _x] == value && _elementArray[_y, _x].Visible && _elementArray[_y, _x].Enabled)
                        {
                            _index.Y = (int)_y;
                            _index.X = (int)_x;
                            _elementArray[_y, _x].Focus = true;
                        }
                        else _elementArray[_y, _x].Focus = false;
                    }
                }
            }
        }

        /// <summary>
        /// Held as System.Enum; update compares it to HORIZ with Equals, so any other value, VERT
        /// included, makes the fallback walk step along rows.
        /// </summary>
        System.Enum _gOrient = FocusOrientation.HORIZ;
        public System.Enum GroupOrientation { get { return _gOrient; } set { _gOrient = value; } }

        /// <summary>
        /// Out-of-range indexes throw. Overwriting a slot leaves the replaced element's Group
        /// pointing at this group.
        /// </summary>
        public void AddElementToIndex(FocusElement element, uint yIndex, uint xIndex = 0)
        {
            _elementArray[yIndex, xIndex] = element;
            element.Group = this;
        }

        /// <summary>
        /// Returns {y, x} of the first match, scanning row by row, or the one-element array {-1}
        /// when absent, so callers must check Length. A null argument matches the first empty slot.
        /// </summary>
        public int[] GetIndex(FocusElement element)
        {
            int x = 0;
            int y = 0;
            for (y = 0; y < _elementArray.GetLength(0); y++)
            {
                for (x = 0; x < _elementArray.GetLength(1); x++)
                {
                    if (_elementArray[y,x] == element)
                    {
                        int[] i = new int[2];
                        i[0] = y;
                        i[1] = x;
                        return i;
                    }
                }
            }

            int[] ret = new int[1];
            ret[0] = -1;
            return ret;
        }

        public FocusElement GetElement(uint y, uint x = 0)
        {
            return _elementArray[y, x];
        }

        /// <summary>
        /// The origin slot is not validated here. The next update moves off it if it is unusable.
        /// The last selection is forgotten, so a screen shown again takes its first selection.
        /// </summary>
        public void ResetSelected()
        {
            _index.X = 0;
            _index.Y = 0;
            _selected = null;
        }

        public void update()
        {
            // Cleared every update, so Selected is non-null only on a frame where the focused
            // element reports Selected. LastSelected keeps the previous update's Selected.
            _lastSelected = _selected;
            _selected = null;
            // A grid with a zero dimension returns here, leaving Selected null.
            if (_enabled == false || _elementArray.Length == 0) return;
            _mIndex.X = -1;
            _mIndex.Y = -1;
            //Initalize Control States
            for (_x = 0; _x < _dim.X; _x++)
            {
                for (_y = 0; _y < _dim.Y; _y++)
                {
                    if (_elementArray[_y,_x] != null)
                    {
                        _elementArray[_y,_x].Focus = false;
                        if (_elementArray[_y,_x].MouseFocus && !_elementArray[_y, _x].Selectable)
                        {
                            _mIndex.X = (int)_x;
                            _mIndex.Y = (int)_y;
                        }
                    }
                    
                }
            }
            // Focus follows the mouse when it moves over an element; a resting mouse leaves the
            // keys in charge.
            if (_mIndex.X != -1 && (GameInput.mouseDX != 0 || GameInput.mouseDY != 0))
                _index = _mIndex;
            _c = 0;
            // Pressed flags hold for the whole frame, so each pass repeats the move and skips
            // empty or unusable slots. Example: rows 0 to 2, row 1 disabled, index 0, Down
            // pressed: the first pass lands on 1, the second on 2, then it stops. With no press
            // the index never changes and the loop ends after Length passes.
            do
            { 
                if (_c < _elementArray.Length) _c++;
                else break;
                CheckKey();
            }
            while (!CheckElement(_index.Y, _index.X));

            // Fallback walk, wrapping along the orientation for at most Length steps, used when
            // input did not land on a usable slot.
            _c = 0;
            while (!CheckElement(_index.Y, _index.X))
            {
                if (_c < _elementArray.Length) _c++;
                else break;
                if (GroupOrientation.Equals(FocusOrientation.HORIZ)) IncrementIndex_X(1); else IncrementIndex_Y(1);
            }
            if (_elementArray[_index.Y, _index.X] != null)
            {
                _elementArray[_index.Y, _index.X].Focus = true;
                // Selected is set only when the focused element reports Selected during this
                // update.
                if (_elementArray[_index.Y, _index.X].Selected) _selected = _elementArray[_index.Y, _index.X];
            }
        }
        #endregion

        #region private data structures

        FocusElement[,] _elementArray;
        /// <summary>
        /// A value of -1 in both coordinates means no mouse target was found this update.
        /// </summary>
        Point _mIndex = new Point(-1,-1);
        Point _index = new Point(0, 0);
        Point _dim = new Point(1, 1);

        //Counter Variables
        uint _x;
        uint _y;
        uint _c;
        #endregion
        #region private functions

        private bool hasMouseFocus(FocusElement element)
        {
            // Tests the mouse position against the element placed at its own X and Y.
            if (element.collidePoint(element.X, element.Y, GameInput.mouseX, GameInput.mouseY)) return true;
            return false;
        }

        private void CheckKey()
        {
            if ((InputPressed(GameInput.Key.Down) || InputPressed(GameInput.Key.HatDown)) && AllowDown()) IncrementIndex_Y(1);
            if ((InputPressed(GameInput.Key.Up) || InputPressed(GameInput.Key.HatUp)) && AllowUp()) IncrementIndex_Y(-1);
            if ((InputPressed(GameInput.Key.Right) || InputPressed(GameInput.Key.HatRight)) && AllowRight()) IncrementIndex_X(1);
            if ((InputPressed(GameInput.Key.Left) || InputPressed(GameInput.Key.HatLeft)) && AllowLeft()) IncrementIndex_X(-1);
            if (_index.X < 0) _index.X = 0;
            if (_index.Y < 0) _index.Y = 0;
        }
        /// <summary>
        /// With LoopFocus on, every move is allowed and the index wraps. With it off, a move is
        /// allowed only into an in-range, usable neighbour, so focus halts at edges and before
        /// gaps.
        /// </summary>
        protected bool AllowDown()
        {
            if (LoopFocus) return true;
            return _index.Y < _dim.Y - 1 && CheckElement(_index.Y + 1, _index.X);
        }
        protected bool AllowUp()
        {
            if (LoopFocus) return true;
            return _index.Y > 0 && CheckElement(_index.Y - 1, _index.X);

        }
        protected bool AllowRight()
        {
            if (LoopFocus) return true;
            return _index.X < _dim.X - 1 && CheckElement(_index.Y, _index.X + 1);
        }
        protected bool AllowLeft()
        {
            if (LoopFocus) return true;
            return _index.X > 0 && CheckElement(_index.Y, _index.X - 1);
        }

        /// <summary>
        /// A slot is usable when it is non-null, Visible and Enabled. Coordinates must already be
        /// in range.
        /// </summary>
        protected bool CheckElement(int y, int x)
        {
            if (_elementArray[y, x] == null || !_elementArray[y, x].Visible || !_elementArray[y, x].Enabled) return false;
            return true;
        }
        /// <summary>
        /// Moves one step by the sign of x, so IncrementIndex_X(5) moves one column and 0 does not
        /// move. With 3 columns, 2+1 wraps to 0 and 0-1 wraps to 2. Returns true only when it
        /// wraps.
        /// </summary>
        public bool IncrementIndex_X(int x)
        {
            _index.X += FP.sign(x);
            if (_index.X > _dim.X - 1)
            {
                _index.X = 0;
                return true;
            }
            if (_index.X < 0)
            {
                _index.X = _dim.X - 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same stepping and wrapping as IncrementIndex_X, applied to rows.
        /// </summary>
        public bool IncrementIndex_Y(int y)
        {
            _index.Y += FP.sign(y);
            if (_index.Y > _dim.Y - 1)
            {
                _index.Y = 0;
                return true;
            }
            if (_index.Y < 0)
            {
                _index.Y = _dim.Y - 1;
                return true;
            }
            return false;
        }
        #endregion
        #region Engine Link

        public bool InputPressed(GameInput.Key key)
        {
            if (!CurrentControlMode.Equals(ControlMode.ANY))
            {
                // Uses reflection to find a field on the player input named exactly like the key
                // enum value. A missing field or a null Keystroke counts as not pressed.
                System.Reflection.FieldInfo inf = Input.GetType().GetField(key.ToString());
                if (inf == null) return false;
                Keystroke k = (Keystroke)inf.GetValue(Input);
                if (k == null) return false;
                return (bool)k.pressed;
            }
            return GameInput.anyPlayerPressed(key);
        }
        /// <summary>
        /// Same lookup as InputPressed, but returns the Keystroke's check flag instead of pressed.
        /// </summary>
        public bool InputCheck(GameInput.Key key)
        {
            if (!CurrentControlMode.Equals(ControlMode.ANY))
            {
                System.Reflection.FieldInfo inf = Input.GetType().GetField(key.ToString());
                if (inf == null) return false;
                Keystroke k = (Keystroke)inf.GetValue(Input);
                if (k == null) return false;
                return (bool)k.check;
            }
            return GameInput.anyPlayerCheck(key);
        }

        public bool InputLogKeys
        {
            get
            {
                // Reads the chosen player's key log flag, or the shared any-player flag in ANY
                // mode. The setter writes to the same target.
                if (!CurrentControlMode.Equals(ControlMode.ANY)) return Input.keyLog.LogKeys;
                return GameInput.anyPlayerLogKeys;
            }
            set
            {
                if (!CurrentControlMode.Equals(ControlMode.ANY)) Input.keyLog.LogKeys = value;
                else GameInput.anyPlayerLogKeys = value;
            }
        }

        public bool InputLogged(GameInput.Key[] keys)
        {
            // Passes the key sequence to the chosen player's key log, or to the any-player log in
            // ANY mode.
            if (!CurrentControlMode.Equals(ControlMode.ANY)) return Input.keyLog.checkLog(keys);
            return GameInput.anyPlayerCheckLog(keys);
        }
        #endregion
    }

}
