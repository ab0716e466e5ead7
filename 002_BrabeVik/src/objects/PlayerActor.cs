/*
 * Player entity that moves with a gamepad stick or follows the mouse, keeps itself inside the play
 * area, and sets off a screen-wide bomb from the hat-up input. Its fire mode picks the sprites for
 * both the base render object and a second tinted color layer, and the Input setter can force
 * keyboard mode. Sensitivity is stored as a per-update speed between the min and max constants but
 * exposed as a 0 to 1 fraction, and layer offsets and tint colors come from the player index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using BrabeVik.ui;
using BrabeVik.ui.elements;

namespace BrabeVik.objects {
    public class PlayerActor : EntityBase {
        public enum FireModes {
            None,
            Bumpers,
            Buttons,
            Keyboard
        }

        private FireModes _currentFireMode = FireModes.None;
        private float _currentSensitivity = 15;

        public FireModes CurrentFireMode {
            get { return _currentFireMode; }
            set {
                // Sprites are swapped only on a real change; FireModes.None matches no case, so
                // setting it keeps the current sprites but still reapplies the tint.
                if (_currentFireMode != value) {
                    _currentFireMode = value;

                    switch (value) {
                        case (FireModes.Buttons):
                            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                   "Diamond1"));
                            colorLayer.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                 "Diamond1_COLOR"));
                            break;
                        case (FireModes.Bumpers):
                            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                   "Bumper1"));
                            colorLayer.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                 "Bumper1_COLOR"));
                            break;
                        case (FireModes.Keyboard):
                            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                   "Keyboard"));
                            colorLayer.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML",
                                                                                 "Keyboard_COLOR"));
                            break;
                    }

                    colorLayer.color = getColor();
                }
            }
        }

        /// <summary>
        /// Lightens the player's palette color by adding 140 to each channel, saturating at 255: R
        /// 100 becomes 240, while R 120 fails the R &lt; 115 test and becomes 255.
        /// </summary>
        public Color getColor() {
            var tint = 140;
            Color result = GameData.ColorRef[PlayerIndex()];

            result.R = (result.R < 255 - tint) ? (byte)(result.R + tint) : (byte)255;
            result.G = (result.G < 255 - tint) ? (byte)(result.G + tint) : (byte)255;
            result.B = (result.B < 255 - tint) ? (byte)(result.B + tint) : (byte)255;

            return result;
        }

        public float ControllerSensitivity {
            // Maps the stored speed back to a fraction, e.g. the initial 15 gives (15 - 10) / 10 =
            // 0.5.
            get { return (_currentSensitivity - MinSensitivity)/MinSensitivity; }
            set {
                float newVal = value;

                // Clamping to 0..1 keeps the speed between 10 and 20, the min and max constants;
                // 0.5 stores 15.
                newVal = MathHelper.Clamp(newVal, 0, 1);

                _currentSensitivity = MinSensitivity + (MinSensitivity*newVal);
            }
        }

        public const uint MaxSensitivity = 20;
        public const uint MinSensitivity = 10;

        private PlayerInput _input;
        protected PlayerIndex _player;
        private RenderObject colorLayer;
        public bool fireSound = true;

        public PlayerActor(PlayerIndex p, float x = 0, float y = 0, float z = 0) : base(x, y, z) {
            _player = p;
            colorLayer = new RenderObject(this);
            // The color layer sits 0.0002 above the base sprite, and each player index shifts both
            // layers by another 0.0001.
            colorLayer.layerOffset = 0.0002f + (0.0001f*PlayerIndex());
            // Must come after colorLayer is created because the fire-mode setter writes to it; the
            // field starts at None, so this assignment always loads the bumper sprites.
            CurrentFireMode = FireModes.Bumpers;

            renderObject.layerOffset = 0 + (0.0001f*PlayerIndex());
        }

        public PlayerInput Input {
            get { return _input; }
            set {
                _input = value;
                _input.playerIndex = _player;

                // A keyboard input locks the player into keyboard mode, and NextFireMode and
                // PrevFireMode then return without changing it.
                if (_input.InputType == GameInput.InputType.KEYBOARD)
                    CurrentFireMode = FireModes.Keyboard;
            }
        }


        public PlayerIndex GetPlayer() {
            return _player;
        }

        public int PlayerIndex() {
            return (int)_player;
        }

        /// <summary>
        /// Toggles between Buttons and Bumpers; any mode other than Buttons becomes Buttons, and
        /// PrevFireMode performs the same toggle.
        /// </summary>
        public void NextFireMode() {
            if (Input.InputType == GameInput.InputType.KEYBOARD) return;

            CurrentFireMode = (CurrentFireMode == FireModes.Buttons) ? FireModes.Bumpers : FireModes.Buttons;
        }

        public void PrevFireMode() {
            if (Input.InputType == GameInput.InputType.KEYBOARD) return;

            CurrentFireMode = (CurrentFireMode == FireModes.Buttons) ? FireModes.Bumpers : FireModes.Buttons;
        }

        private void useBomb() {
            // Does nothing without a spare bomb; otherwise spends one and spawns an AreaDamage of
            // 100 damage whose hitbox covers 1280 by 720 from the origin, with flash, quake and
            // sound effects.
            if (PlayerStatus.AvailableBombs > 0) {
                PlayerStatus.AvailableBombs--;
                PlayerStatus.ControllerFeedback(1, 1);

                AreaDamage bomb = world.create(typeof(AreaDamage), true) as AreaDamage;
                bomb.renderObject.useSpriteSheet(null);
                bomb.color = Color.White;
                bomb.fromPlayer = -1;
                bomb.damage = 100;

                bomb.setHitbox(1280, 720);

                bomb.X = 0;
                bomb.Y = 0;

                Utils.flash.start(Color.White, 1f);
                Utils.quake.start(.4f, 200);

                SoundManager.playSound("FX_inGame_userBomb");
            }
        }

        public override void render() {
            colorLayer.render();
            base.render();
        }

        public override void update() {
            // fireSound is set back to true at the start of every update.
            fireSound = true;
            base.update();

            if (Input.InputType == GameInput.InputType.KEYBOARD) {
                if (Input.HatUp.pressed) useBomb();

                Y = GameInput.mouseY;
                X = GameInput.mouseX;
            } else {
                if (Input.HatUp.pressed) useBomb();

                // Stick Y is subtracted because stick up is positive while screen Y grows
                // downward; at the default speed 15, a stick X of 0.5 moves 7.5 pixels per update.
                Y -= Input.LeftStick_Data.Y*_currentSensitivity;
                X += Input.LeftStick_Data.X*_currentSensitivity;
            }

            // Keeps the position inside the safe frame, except that Y is capped at 625 instead of
            // the frame's bottom.
            if (Y < GameData.SAFEFRAME.Top) Y = GameData.SAFEFRAME.Top;
            else if (Y > 625) Y = 625;

            if (X < GameData.SAFEFRAME.Left) X = GameData.SAFEFRAME.Left;
            if (X > GameData.SAFEFRAME.Right) X = GameData.SAFEFRAME.Right;
        }
    }
}
