using System.Collections.Generic;

namespace DaldeRio.engineCore.core
{
    /// <summary>
    /// Base of Entity and World: something that updates each frame and advances the tweens it
    /// holds.
    /// </summary>
    public class Tweener
    {
        /// <summary>Inactive entities and worlds are not updated.</summary>
        public bool active = true;

        private List<Tween> _tweens = new List<Tween>();

        public Tweener()
        {
        }

        public virtual void update()
        {
            updateTweens();
        }

        public Tween addTween(Tween t, bool start = false)
        {
            t._parent = this;
            _tweens.Add(t);
            if (start)
                t.start();
            return t;
        }

        public void removeTween(Tween t)
        {
            if (_tweens.Remove(t))
                t._parent = null;
        }

        public void clearTweens()
        {
            foreach (Tween t in _tweens)
                t._parent = null;
            _tweens.Clear();
        }

        /// <summary>
        /// Advances every active tween once; a tween that reached its end is finished here.
        /// </summary>
        public void updateTweens()
        {
            if (_tweens.Count == 0)
                return;

            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.active)
                    continue;
                t.update();
                if (t._finish)
                    t.finish();
            }
        }
    }
}
