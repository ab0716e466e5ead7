/*
 * Wraps a Cue from an XACT SoundBank together with an AudioEmitter, and sets left/right pan and
 * volume from the distance to SoundManager.listenerPoint. If the cue lookup fails in the
 * constructor, the cue stays null, and each method checks for that. Update is the per-frame step.
 * It removes the sound through SoundManager.stopSound when there is no cue or the cue has stopped,
 * disposing a stopped cue. For positional sounds it recomputes pan and volume.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace DaldeRio.engineCore.sound
{
    public class PositionalSound
    {
        // Audio Objects
        private Cue _cue;
        /// <summary>
        /// Only the X of _soundpos ever changes; its Y and Z stay at 1 from Vector3.One.
        /// </summary>
        private AudioEmitter _audioEmitter;
        private Vector3 _soundpos;

        // Engine Values
        private bool _doPos = true;
        public bool DoPos {
            get { return _doPos; }
        }

        //  Positioning values
        private Vector2 _coord;
        public Vector2 Position
        {
            get { return _coord; }
        }

        public float Y
        {
            get { return _coord.Y; }
            set { _coord.Y = value; }
        }

        public float X
        {
            get { return _coord.X; }
            set { _coord.X = value; }
        }

        /// <summary>
        /// Musical data managed by the sound class
        /// </summary>
        public PositionalSound(String audioName, int X, int Y, SoundBank sfxBank, bool doPos = false)
        {
            try
            {
                // Failing to find the name in the bank leaves _cue null instead of failing
                // construction.
                _cue = sfxBank.GetCue(audioName);
            }
            catch
            {
                _cue = null;
            }
            _audioEmitter = new AudioEmitter();
            _soundpos = Vector3.One;

            _coord = Vector2.Zero;

            _doPos = doPos;

            // Only positional sounds get a position and pan at construction time.
            if (_doPos)
            {
                SetPosition(X, Y);
                SetVolume();
                Update();
            }
            else SetVolume();
        }

        public void SetPosition(float newX, float newY)
        {
            X = newX;
            Y = newY;
        }

        public void SetPan(float pan)
        {
            // Pan is clamped to [-1, 1]; the 3D settings are applied only to positional sounds
            // with a cue.
            _soundpos.X = MathHelper.Clamp(pan, -1, 1);
            _audioEmitter.Position = _soundpos;
            if (_doPos && _cue!=null)
                _cue.Apply3D(SoundManager.listener, _audioEmitter);
        }

        public void SetVolume(float vol = 0)
        {
            // The value is converted by SoundManager.getConvert and set only while the cue is
            // playing, so a call made before Play has no effect.
            float db = SoundManager.getConvert(vol);

            if (_cue != null && _cue.IsPlaying)
                _cue.SetVariable("Volume", db);
        }

        public String Name()
        {
            if (_cue == null)
                return "";
            else
                return _cue.Name;
        }

        /// <summary>
        /// Play or resume sound
        /// </summary>
        public void Play()
        {
            if (_doPos && _cue != null) _cue.Apply3D(SoundManager.listener, _audioEmitter);
            if(_cue!=null)
                _cue.Play();
            // The cue is playing at this point, so SetVolume now takes effect for non-positional
            // sounds.
            if (!_doPos) SetVolume();
        }

        public void Stop()
        {
            // Cues that are already stopped or disposed are skipped.
            if(_cue!=null && !_cue.IsStopped && !_cue.IsDisposed)
                _cue.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Update 3D sound status and motion characteristics only at startup or change event
        /// </summary>
        public void Update(GameTime gameTime = null)
        {
            //  Check position; a sound with no cue is removed at once.
            if (_cue == null)
            {
                SoundManager.stopSound(this);
                return;
            }
            
            // A finished cue is removed from SoundManager and disposed, and the emitter is
            // dropped.
            if (_cue.IsStopped)
            {
                SoundManager.stopSound(this);
                _cue.Dispose();
                _audioEmitter = null;
            }
            else
            {
                if (!_doPos)
                    return;

                // The distance is scaled by 2048: a sound 1024 pixels to the left of the listener
                // gives 0.5, then pan -0.5. Beyond 2048 pixels SetPan clamps the pan to ±1, but
                // SetVolume gets the unclamped size.
                float pan = (float)Vector2.Distance(_coord, SoundManager.listenerPoint) / 2048f;

                if (_coord.X < SoundManager.listenerPoint.X)
                    pan = -Math.Abs(pan);

                SetPan(pan);

                SetVolume(Math.Abs(pan));
            }
        }
    }
}
