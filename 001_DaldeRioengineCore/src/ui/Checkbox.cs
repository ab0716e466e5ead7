/*
 * Defines a UI entity that loads from UI content, turns off its render object's relative flag and
 * keeps a checked or unchecked state, starting unchecked.
 */
using System;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.ui
{
    public class Checkbox : Entity
    {
        public Checkbox(float xVal, float yVal) : base(xVal, yVal, null)
        {
            ContentType = AssetLoader.ContentType.UI;
            renderObject.relative = false;
            currentState = ButtonState.Unchecked;
        }
        public enum ButtonState
        {
            Checked,
            Unchecked
        }

        #region state handling
        protected Enum state;
        /// <summary>
        /// The property is typed as Enum, so it takes values of any enum type, not only
        /// ButtonState. The backing field is null until the constructor assigns Unchecked.
        /// </summary>
        public Enum currentState
        {
            get
            {
                return state;
            }
            set
            {
                if (state == value) { return; }
                state = value;
            }
        }
        #endregion
    }
}
