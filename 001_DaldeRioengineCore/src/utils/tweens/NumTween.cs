using DaldeRio.engineCore.core;

namespace DaldeRio.engineCore.utils.tweens
{
    public delegate void completeDelegate();
    public delegate float easeDelegate(float t);

    /// <summary>
    /// Tweens one number from a start value across a range.
    /// </summary>
    public class NumTween : Tween
    {
        public float value;
        protected float _start;
        protected float _range;

        public NumTween(completeDelegate complete = null, uint type = 0)
            : base(0, type, complete) { }

        public override void update()
        {
            base.update();
            value = _start + _range * _t;
        }
    }
}
