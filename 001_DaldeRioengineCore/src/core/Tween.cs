/*
 * Advances a progress value from 0 to 1 over a duration in seconds. A Tweener calls update each
 * frame and, once _finish is set, calls finish, which restarts, deactivates or detaches the tween
 * by its type before running the completion.
 */
using DaldeRio.engineCore.utils.tweens;

namespace DaldeRio.engineCore.core
{
    /// <summary>
    /// Runs from 0 to its duration in seconds of game time, eased, and calls its completion at the
    /// end. A persistent tween stops there, a looping one starts again, a one-shot one leaves its
    /// Tweener.
    /// </summary>
    public class Tween
    {
        public const uint LOOPING = 1;
        public const uint ONESHOT = 2;

        public bool active;

        protected float _time;
        protected float _target;
        protected float _t;
        protected easeDelegate _ease;
        protected internal bool _finish;

        private uint _type;
        private completeDelegate _complete;
        internal Tweener _parent;

        public Tween(float duration, uint type = 0, completeDelegate complete = null)
        {
            _target = duration;
            _type = type;
            _complete = complete;
        }

        public virtual void update()
        {
            // GameData.elapsedTime is in milliseconds, so dividing by 1000 keeps _time in the same
            // seconds as _target.
            _time += (float)(GameData.elapsedTime / 1000.0);
            // A zero duration yields 1 at once, and since _time >= 0 the tween finishes on its
            // first update.
            _t = _target > 0 ? _time / _target : 1;
            if (_ease != null && _t > 0 && _t < 1)
                _t = _ease(_t);
            if (_time >= _target)
            {
                _t = 1;
                _finish = true;
            }
        }

        public void start()
        {
            _time = 0;
            _t = 0;
            _finish = false;
            active = true;
        }

        public void finish()
        {
            switch (_type)
            {
                // Looping restarts from zero, so time past the end is dropped, and the completion
                // below runs with the tween already restarted.
                case LOOPING:
                    start();
                    break;
                case ONESHOT:
                    active = false;
                    if (_parent != null)
                        _parent.removeTween(this);
                    break;
                // Type 0 stays in its Tweener, inactive, so start can run it again.
                default:
                    active = false;
                    break;
            }
            _finish = false;
            if (_complete != null)
                _complete();
        }
    }
}
