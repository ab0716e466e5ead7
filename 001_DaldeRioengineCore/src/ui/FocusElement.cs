/*
 * Implements a UI element that tracks mouse hover and input focus and fires a selection action.
 * Each update hit-tests the mouse against the hitbox. When the element has focus, a click or
 * select press marks it selected and calls DoSelect, which subclasses override. A delay armed
 * through FP.alarm stops repeated input from calling DoSelect again until EndDelay clears it.
 * Focus is set from outside through the Focus property.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.ui
{
    public class FocusElement : Entity
    {
        private bool _enabled;
        private bool _mouseFocus;
        private bool _focus;
        private bool _selectable;
        private bool _selected;
        private bool _delay;
        private FocusGroup _group;
        /// <summary>
        /// Interval passed to FP.alarm before another selection may call DoSelect.
        /// </summary>
        private float _delayInterval = 0.3f;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool MouseFocus
        {
            get { return _mouseFocus; }
        }

        public bool Selectable
        {
            get { return _selectable; }
        }

        public bool Selected
        {
            get { return _selected; }
        }

        public bool Focus
        {
            get { return _focus; }
            set { _focus = value; }
        }

        public FocusGroup Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public FocusElement(float xVal, float yVal, Rectangle hitbox)
        {
            X = xVal;
            Y = yVal;
            ContentType = AssetLoader.ContentType.UI;
            renderObject.relative = false;
            setHitbox(hitbox.Width, hitbox.Height, hitbox.X, hitbox.Y);
            Enabled = true;
        }

        public virtual void Clear()
        {
            _focus = false;
            _selected = false;
        }

        public override void update()
        {
            base.update();
            if (!Visible) return;
            if (Enabled)
            {
                if (collidePoint(X, Y, GameInput.mouseX, GameInput.mouseY))
                    _mouseFocus = true;
                else
                    _mouseFocus = false;
                if (_focus)
                {
                    // && binds tighter than ||, so UIWorld.SelectPressed() alone selects a focused
                    // element. A mouse click also needs the pointer over the hitbox and
                    // _selectable false.
                    if (!_selectable && _mouseFocus &&
                        GameInput.mouseLeftClick || UIWorld.SelectPressed())
                    {
                        _selected = true;
                        if (!_delay)
                            DoSelect();
                        // _delay stays true until the alarm calls EndDelay, so held or repeated
                        // input keeps _selected true without calling DoSelect again.
                        _delay = true;
                        FP.alarm(_delayInterval, EndDelay, true);
                    }
                    else if (!_delay)
                        _selected = false;
                }
                else
                    _delay = false;
            }
            else
            {
                // A disabled element drops both mouse and input focus, so it cannot be selected.
                _mouseFocus = false;
                _focus = false;
            }
        }

        private void EndDelay()
        {
            _delay = false;
        }

        protected virtual void DoSelect()
        {
        }
    }
}
