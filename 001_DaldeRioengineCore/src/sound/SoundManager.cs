using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore;

namespace DaldeRio.engineCore.sound
{
    /// <summary>
    /// Static wrapper around the XACT audio engine. When loading fails, every public call becomes a
    /// no-op.
    /// </summary>
    public class SoundManager
    {
        public const int MAX_SOUNDS = 1;
        /// <summary>
        /// Sounds farther than this from listenerPoint are not started by the positioned playSound,
        /// and distKillSound stops them.
        /// </summary>
        public const float MAX_DISTANCE = 2048f;

        public static Vector2 listenerPoint = new Vector2(0, 0);
        private static string _currentBGM = "";
        public static string currentBGM
        {
            get
            {
                return _currentBGM;
            }
            protected set
            {
                _currentBGM = value;
            }
        }
        private static float _sfxVol = .85f;
        public static float sfxVol
        {
            get
            {
                return _sfxVol;
            }
            set
            {
                // Clamped to 0..1. Category errors are swallowed, and the value is saved to
                // GameData even without audio.
                _sfxVol = MathHelper.Clamp(value, 0, 1);
                try
                {
                    if (audioAvailable) SFX.SetVolume(_sfxVol);
                }
                catch (Exception err) { }

                GameData.SetData("SoundVolume", _sfxVol);
            }
        }
        private static float _bgmVol = .85f;
        public static float bgmVol
        {
            get
            {
                return _bgmVol;
            }
            set
            {
                _bgmVol = MathHelper.Clamp(value, 0, 1);
                try
                {
                    if (audioAvailable) MUSIC.SetVolume(_bgmVol);
                }
                catch (Exception err) { }

                GameData.SetData("MusicVolume", _bgmVol);
            }
        }
        public static AudioListener listener;					// This is just a really basic listener

        private static AudioEngine _audioEngine;			// This is the audio engine
        private static WaveBank sfxWaveBank;
        private static SoundBank sfxBank;				// All soundBanks contain a list of sounds
        private static WaveBank narrWaveBank;
        private static SoundBank narrBank;

        private static AudioCategory SFX;
        private static AudioCategory MUSIC;

        private static WaveBank musicWaveBank;
        private static SoundBank musicBank;				// We don't really need a music bank if the only thing we have in there are background music tracks, but every reference I saw to it had one, so I put it in. Just in case we want to put sounds in it later.

        private static List<PositionalSound> _sounds; 	// This is a list of sounds that are currently being played

        private static List<PositionalSound> _toDelete; // This is a list that keeps track of sounds that are marked for deletion

        protected static float distCalc = 0;				// This is just a variable for calculating distance from the listener to a sound effect (only updates when needed, less overhead, saves space)
        protected static Vector2 distVec = new Vector2();			// This will hold the vector for the distance (only updates when needed, less overhead, saves space)

        private static Cue _bgm;

        private static bool audioAvailable = false;

        public static void Initialize()
        {
            _sounds = new List<PositionalSound>();						// Initialize our sound effect playlist
            _toDelete = new List<PositionalSound>();					// Initialize our sound effect deletion playlist

            listener = new AudioListener();								// Initialize our listener

            // Set before loading, so any failure in the block below turns audio off for the whole
            // session.
            audioAvailable = true;
            try
            {
                _audioEngine = new AudioEngine("Content\\xact\\sounds.xgs");	// Initialize the audio engine (each component run separately is kind of buggy, so initialize then combine scripts into the engine.)

                sfxWaveBank = new WaveBank(_audioEngine, "Content\\xact\\sfx.xwb");
                sfxBank = new SoundBank(_audioEngine, "Content\\xact\\sfx.xsb");

                musicWaveBank = new WaveBank(_audioEngine, "Content\\xact\\music.xwb");
                musicBank = new SoundBank(_audioEngine, "Content\\xact\\music.xsb");

                SFX = _audioEngine.GetCategory("Default");
                MUSIC = _audioEngine.GetCategory("Music");
            }
            catch
            {
                audioAvailable = false;
            }
        }

        public static PositionalSound getSound(int id)
        {
            if (!audioAvailable)
                return null;

            // id is a list index, and indices shift as Update removes sounds.
            return _sounds[id];
        }

        /// <summary>
        /// Returns null when out of range or without audio. The sound stays in _sounds until
        /// stopped.
        /// </summary>
        public static PositionalSound playSound(string name, int x, int y)
        {
            if (isInSoundDistance(x, y) && audioAvailable)								// Get the distance between the sound and the listener and if it's less than max distance
            {
                _sounds.Add(new PositionalSound(name, x, y, sfxBank, true));				// Create a new sound using the name we specified and the position of the parent entity base our distance off of that, then add that sound to the sound effect playlist
                _sounds[_sounds.Count - 1].Play();										// Play the newly added sound
                return _sounds[_sounds.Count - 1];
            }
            else
                return null;
        }

        /// <summary>
        /// No distance check is made for this overload.
        /// </summary>
        public static PositionalSound playSound(string name)
        {
            if (!audioAvailable)
                return null;

            _sounds.Add(new PositionalSound(name, 0, 0, sfxBank, false));					// Create a new sound using the name we specified without an origin, then add that sound to the sound effect playlist.
            _sounds[_sounds.Count - 1].Play();											// Play the newly added sound
            return _sounds[_sounds.Count - 1];
        }

        public static Cue playNarration(string name)
        {
            if (!audioAvailable)
                return null;

            Cue narr;
            try
            {
                narr = narrBank.GetCue(name);
            }
            catch (Exception error)
            {
                narr = null;
            }

            if (narr != null)
            {
                // Example: sfxVol 0.85 sets a volume of -14.4 dB.
                narr.SetVariable("Volume", getDecibelFromPercentage(SoundManager.sfxVol));
                narr.Play();
            }

            return narr;
        }

        public static void stopAll()
        {
            if (!audioAvailable)
                return;

            int i = _sounds.Count;

            // stopSound only queues removal, so the list does not shrink during this loop; Update
            // removes the sounds.
            while ((i = i - 1) >= 0)
            {
                if (i >= _sounds.Count || _sounds[i] == null)
                {
                    continue;
                }

                    
                stopSound(_sounds[i]);
                
            }
        }

        public static void stopSound(PositionalSound sound)
        {
            if (!audioAvailable) return;
            if (sound == null) return;							// If sound is null, just return
            sound.Stop();										// Stop playing sound
            // A sound stopped twice is queued twice; the second Remove in Update finds nothing and
            // does no harm.
            _toDelete.Add(sound);								// Add sound to deletion list
        }

        public static bool distKillSound(PositionalSound sound)
        {
            if (!audioAvailable)
                return false;

            bool killed = false;

            if (!isInSoundDistance(sound.X, sound.Y))				// If sound is too far away
            {
                stopSound(sound);								// Stop playing
                killed = true;
            }

            return killed;
        }

        public static bool isInSoundDistance(float X, float Y)
        {
            distVec.X = X;										// Set distance vector by sound's origin, change vector as we need to calculate stuff from different spaces
            distVec.Y = Y;

            // Example: a sound at (3000, 360) with the listener at (640, 360) is 2360 away, beyond
            // MAX_DISTANCE.
            distCalc = (float)Vector2.Distance(distVec, listenerPoint);// Calculate distance between origin of sound and entity origin position
            return distCalc < MAX_DISTANCE;
        }

        public static void playBGM(string name = "")
        {
            if (!audioAvailable) return;
            // An empty name replays the current track, and does nothing if none has been set.
            if (name == "")
            {
                if (_currentBGM == "")
                    return;

                name = _currentBGM;
            }
            // Restarts only for a new name or a stopped cue. The same name while playing, or with
            // a null cue, does nothing.
            if (name != _currentBGM || (_bgm != null && !_bgm.IsPlaying))					// If BGM is not already playing
            {
                {
                    _currentBGM = name;									// Set Current BGM
                    stopBGM();											// Stop playing if a BGM is already playing
                    if (_bgm != null) _bgm.Dispose();
                    try
                    {
                        _bgm = musicBank.GetCue(_currentBGM);				// Get BGM cue based on name
                    }
                    catch
                    {
                        System.Console.WriteLine("BGM CUE NOT FOUND: " + _currentBGM);
                        _bgm = null;
                    }

                    // Reassigning the property reapplies the volume to the Music category and
                    // saves it.
                    bgmVol = _bgmVol;

                    if (_bgm != null) _bgm.Play();									// Play it
                }
            }
        }
        private static float backupMUSICVOL = 0;
        private static bool faded = false;
        public static void fadeOutBGM()
        {
            if (!audioAvailable || faded)
                return;

            faded = true;

            // Drops the music to 75% and keeps the old value. The faded flag makes repeat calls
            // no-ops until fadeInBGM, and the lowered value is saved to GameData in the meantime.
            backupMUSICVOL = bgmVol;
            bgmVol *= .75f;

            System.Console.WriteLine("FADE OUT CURRENT BGM");
        }

        public static void fadeInBGM()
        {
            if (!audioAvailable || !faded)
                return;

            faded = false;
            bgmVol = backupMUSICVOL;

            System.Console.WriteLine("FADE IN CURRENT BGM");
        }

        public static void stopBGM()
        {
            if (!audioAvailable)
                return;

            if (_bgm != null) _bgm.Stop(AudioStopOptions.Immediate);						// Stop playing current BGM
        }

        public static void Update(GameTime gameTime)
        {
            if (_audioEngine == null || !audioAvailable)
                return;

            // Example: a camera at (100, 0) puts the listener at (740, 360).
            listenerPoint.X = FP.camera.X + 640f;
            listenerPoint.Y = FP.camera.Y + 360f;

            _audioEngine.Update();										// Run audio engine updates - this is less important in this case, but I will include it anyways

            int i = _sounds.Count;

            // Walks backwards so RemoveAt does not skip the next entry.
            while ((i = i - 1) >= 0)											// Cycle through sound list
            {
                if (_sounds[i] != null)										// If current sound hasn't been deleted yet 
                    _sounds[i].Update(gameTime);							// Then update sound
                else
                    _sounds.RemoveAt(i);									// Else...delete sound
            }

            i = _toDelete.Count;

            while ((i = i - 1) >= 0)											// Cycle through deletion list
            {
                if (_toDelete[i] != null)									// If current sound hasn't been deleted yet
                {
                    _toDelete[i].Stop();									// Stop current sound
                    _sounds.Remove(_toDelete[i]);							// Delete current sound from playlist
                }
            }

            _toDelete.Clear();											// Clear delete list
        }

        public static float getDecibelFromPercentage(float currVal)
        {
            // Linear map from 0..1 to decibels: 1 gives 0 dB, 0.5 gives -48 dB and 0 gives -96 dB.
            return (1 - currVal) * -96.0f;

        }

        public static float getConvert(float currVal)
        {
            // Example: sfxVol 0.85 with currVal -0.25 gives 0.6, or -38.4 dB. Results below 0 go
            // under -96 dB, so 0.2 - 0.5 gives -124.8 dB.
            return getDecibelFromPercentage(sfxVol - Math.Abs(currVal));
        }
    }
}
