using Microsoft.Xna.Framework.Graphics;

namespace DaldeRio.engineCore.utils.tweens {
    /**
	* Frame tweens use steps on elapsed time and may lose value.
	* If you're not updating each frame, this will apply insane values to the tween, causing it to reach its end much faster.
	* Do not use when updating based on elapsedTime.
	*/
    public class FrameTween : NumTween {
        
        public FrameTween( completeDelegate complete = null, uint type = 0 )
			: base( complete, type ) { }

		public override void update()
		{
			// Advances one unit per call regardless of real time, so _target counts updates, not
			// milliseconds.
			_time += 1;

			_t = _time / _target;
			// Easing only applies strictly between the ends so 0 and 1 stay exact.
			if ( _ease != null && _t > 0 && _t < 1 ) _t = _ease( _t );

			// Clamped to 1 so a tween that overshoots still ends on exactly the range end; the
			// value is set before finish, so the completion callback sees it.
			if ( _time >= _target ) {
				_t = 1;
				_finish = true;
			}

			value = _start + _range * _t;
			if ( _finish ) base.finish();
		}
    }
}
