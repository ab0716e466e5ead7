/*
 * Draws one player's panel on a controller setup screen. It is either an empty or waiting slot
 * with a join prompt or, once a PlayerActor is assigned, that player's fire mode icon, a
 * preference selector and a sensitivity slider. Assigning Player binds the panel's private
 * two-slot FocusGroup to that player's input in SPECIFIED mode, so only their controller moves
 * focus. update lets left and right cycle the fire mode while the preference element has focus,
 * and copies the slider value to the player while the slider has focus. render picks the mode icon
 * and hides the slider in keyboard mode.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using BrabeVik.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.input;


namespace BrabeVik.ui.elements
{
    public class ControllerSetupElement : Entity
    {
        #region PROPERTIES
        public PlayerActor Player
        {
            get
            {
                return _player;
            }
            set
            {
                // Reassigning the same player is a no-op, so the slider is not reset from the
                // player's stored sensitivity.
                if (_player == value)
                    return;

                _player = value;

                if (_player == null)
                {
                    _focusGroup.SpecifiedController = null;
                }
                else
                {
                    _focusGroup.SpecifiedController = _player.Input;
                    // Loads the player's stored sensitivity so the slider starts from it.
                    _slider.percent = _player.ControllerSensitivity;
                }
            }
        }

        PlayerActor _player;

        TextObject _num;
        TextObject _join;

        TextObject _or;
        RenderObject _xboxButton;
        RenderObject _pcButton;

        RenderObject _mode;
        PreferenceElement _preference;
        SensitivitySlider _slider;
        #endregion

        /// <summary>
        /// When true, an empty panel shows the active background and the join prompt; when false,
        /// an empty panel is drawn inactive with no prompt.
        /// </summary>
        bool _wait = false;
        FocusGroup _focusGroup = new FocusGroup(2);

        public ControllerSetupElement(uint playerSlot, bool wait = false)
        {
            ContentType = AssetLoader.ContentType.Engine;
            _wait = wait;

            _focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            if (!_wait)
                base.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "TowerBackground_Inactive", ContentType));
            else
                base.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "TowerBackground_Active", ContentType));
            
            layer = .02f;

            _num = new TextObject("Player " + playerSlot.ToString(), "font/Menu_24pt", this, 75, 55, .001f);
            // The blank line between the words leaves room for the button icon drawn at Y 353.
            _join = new TextObject("  Push\n\nTo Join", "font/Menu_24pt", this, 85, 310, .002f);

            _xboxButton = new RenderObject(this) { X = 125, Y = 353, layerOffset = -.001f };
            _xboxButton.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "AButtonGraphic", ContentType));

            if (!GameData.XBOX)
            {
                _or = new TextObject("or", "font/Menu_24pt", this, 118, 347, .001f);

                // With the XBOX flag off, the A button moves to 5 left of the "or" text, and the
                // ZButton icon sits 10 to the right of it.
                _xboxButton.X = _or.X - _xboxButton.renderRect.Width - 5;

                _pcButton = new RenderObject(this) { X = _or.X + _or.Width + 10, Y = 348, layerOffset = -.001f };
                _pcButton.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "ZButton", ContentType));
            }

            _mode = new RenderObject(this) { X = 140, Y = 355, layerOffset = -.001f };
            _preference = new PreferenceElement();
            _slider = new SensitivitySlider();
            _slider.layer = 0.100f;

            // The preference element goes in index 0 and the slider in index 1 of the focus group.
            _focusGroup.AddElementToIndex(_preference, 0, 0);
            _focusGroup.AddElementToIndex(_slider, 1, 0);
        }

        public override void added()
        {
            base.added();

            // Children are placed relative to the panel's position as it stands when added, each
            // .001 below the panel's layer.
            _preference.X = X + 50;
            _preference.Y = Y + 285;
            _preference.layer = layer - .001f;

            _slider.X = X + 105;
            _slider.Y = Y + 440;
            _slider.layer = layer - .001f;
        }

        public override void update()
        {
            base.update();

            // The background is re-chosen every update: inactive only when not waiting and no
            // player is assigned, otherwise active.
            if(!_wait && _player == null)
                base.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "TowerBackground_Inactive", ContentType));
            else
                base.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "TowerBackground_Active", ContentType));

            // With no player there is nothing to edit, so focus handling and input are skipped.
            if (_player == null)
                return;

            _focusGroup.update();
            _slider.update();

            // The player's sensitivity follows the slider only while the slider has focus.
            if(_slider.Focus)
                _player.ControllerSensitivity = (float)_slider.percent;

            if (_preference.Focus)
            {
                // Both the stick and the hat (d-pad) directions cycle the fire mode.
                if (_focusGroup.InputPressed(GameInput.Key.Left)
                    || _focusGroup.InputPressed(GameInput.Key.HatLeft))
                    _player.PrevFireMode();

                if (_focusGroup.InputPressed(GameInput.Key.Right)
                    || _focusGroup.InputPressed(GameInput.Key.HatRight))
                    _player.NextFireMode();
            }
            
        }

        public override void render()
        {
            base.render();

            // With no player, a waiting panel draws the join prompt, and any other panel draws
            // only its background.
            if (_player == null)
            {
                if (_wait)
                {
                    _num.Render();
                    _join.Render();

                    _xboxButton.render(null);

                    if (!GameData.XBOX)
                    {
                        _or.Render();
                        _pcButton.render(null);
                    }
                }

                return;
            }

            // The icon follows the current mode every frame: Bumpers and Buttons get their own
            // icons, and any other mode uses the keyboard icon.
            switch (_player.CurrentFireMode)
            {
                case PlayerActor.FireModes.Bumpers:
                    _mode.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "XboxBumpersIcon", ContentType));
                    break;
                case PlayerActor.FireModes.Buttons:
                    _mode.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "XboxButtonsIcon", ContentType));
                    break;
                default:
                    _mode.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "KeyboardIcon", ContentType));
                    break;
            }

            // In keyboard mode the slider is disabled and not drawn; other modes re-enable and
            // draw it.
            if (_player.CurrentFireMode.Equals(PlayerActor.FireModes.Keyboard))
                _slider.Enabled = false;
            else
            {
                _slider.Enabled = true;
                _slider.render();
            }

            _num.Render();
            _preference.render();
            _mode.render(null);
        }
    }
}
