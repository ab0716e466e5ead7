/*
 * An entity that starts a positional sound when it is added to the world, moves that sound to its
 * own X and Y on every update, and stops it when removed. Set soundID before the entity is added,
 * because loadSound reads it only then.
 */
using System;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.input;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.sound;

namespace DaldeRio.engineCore.objects {
    public class SoundEmitter : Entity {
        /// <summary>
        /// Stays null until added() runs and again after removed(), so every use checks for null
        /// first.
        /// </summary>
        PositionalSound _emitSound;

        string _soundID;
        public string soundID {
            get { return _soundID; }
            set { _soundID = value; Console.WriteLine("SOUNDID SET : " + value); }
        }

        public SoundEmitter(float newX, float newY) : base(newX, newY, (Mask)null) {
            Console.WriteLine("NEW EMITTER : " + newX + ", " + newY);
        }

        public override void added() {
            loadSound();
            base.added();
        }

        public override void removed() {
            if (_emitSound != null) SoundManager.stopSound(_emitSound);
            _emitSound = null;
            base.removed();
        }

		public void setSize(float newW, float newH) {
		}

        private void loadSound() {
            // Stops any sound already playing, so each emitter holds at most one sound.
            if (_emitSound != null) SoundManager.stopSound(_emitSound);
            _emitSound = SoundManager.playSound(_soundID, (int)X, (int)Y);
        }

        public override void update() {
            if (_emitSound != null) _emitSound.SetPosition(X, Y);
            base.update();
        }
    }
}
