/*
 * On-screen prompt that shows the icon for an input key next to a text label, choosing keyboard or
 * gamepad artwork to match the platform and the control mode of a referenced focus group. The
 * static Guide maps each supported key to two sprite names: index 0 for keyboard and index 1 for
 * gamepad. It is built the first time an element is constructed. update re-picks the icons on
 * every call, lays out the icons and label in the order set by Position, and resizes the hitbox to
 * cover them. render draws the icons and then the label.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using System.Collections.Generic;

namespace BrabeVik.ui.elements
{
    public class InputElement : Entity
    {
        public enum LabelPosition
        {
            Right,
            Left
        }
        /// <summary>
        /// Shared by all instances. A key passed to the constructor must have an entry here, or the
        /// lookups in update throw.
        /// </summary>
        public static Dictionary<GameInput.Key, string[]> Guide;

        private TextObject _label;
        private RenderObject _primeInput;
        private RenderObject _altInput;
        private GameInput.Key _key;
        private FocusGroup _ref;
        private LabelPosition position;
        /// <summary>
        /// A change takes effect on the next update, which recomputes the layout.
        /// </summary>
        public LabelPosition Position { get { return position; } set { position = value; } }

        public InputElement(GameInput.Key key, FocusGroup inputReference, string label = "", float x = 0.0f, float y = 0.0f)
            : base(x, y, null)
        {
            if (Guide == null) InitializeGuide();
            Position = LabelPosition.Right;
            ContentType = AssetLoader.ContentType.UI;
            _key = key;
            _ref = inputReference;

            _primeInput = new RenderObject(this);
            _altInput = new RenderObject(this);
            // Created before the update call below, because the layout there reads the label's
            // size.
            _label = new TextObject(label, "font/Menu_20pt", x, y);
            // Runs once so that sprites, positions and hitbox are set before the first frame
            // renders.
            update();
        }

        public override void update()
        {
            base.update();
            // On Xbox only the gamepad icon is assigned; the alternate icon is left as it is.
            if (GameData.XBOX)
                _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][1]));
            else switch (_ref.CurrentControlMode)
                {
                    // ANY shows both forms side by side, with the keyboard icon first and the
                    // gamepad icon as the alternate.
                    case FocusGroup.ControlMode.ANY:
                        _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][0]));
                        _altInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][1]));
                        break;
                    case FocusGroup.ControlMode.SPECIFIED:
                        // Without a specified controller, the primary input decides between
                        // keyboard and gamepad art.
                        if (_ref.SpecifiedController == null)
                        {
                            if (GameInput.PrimaryInput.InputType == GameInput.InputType.KEYBOARD)
                                _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][0]));
                            else _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][1]));
                        }
                        else {
                            if (_ref.SpecifiedController.InputType == GameInput.InputType.KEYBOARD)
                                _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][0]));
                            else _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][1]));
                        }
                        // Clearing the alternate sprite is what collapses the layout below to a
                        // single icon.
                        _altInput.useSpriteSheet(null);
                        break;
                    case FocusGroup.ControlMode.PRIMARY_ONLY:
                        if (GameInput.PrimaryInput.InputType == GameInput.InputType.KEYBOARD)
                            _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][0]));
                        else _primeInput.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", Guide[_key][1]));
                        _altInput.useSpriteSheet(null);
                        break;
                }
            if (Position == LabelPosition.Right)
            {
                // Icon positions are offsets from the element, while the label takes absolute
                // coordinates, which is why X and Y are added only to the label.
                _primeInput.X = 0;
                if (_altInput.spriteSheet != null)
                {
                    _altInput.X = _primeInput.X + _primeInput.renderRect.Width + 5;
                    // Example: with 40-wide icons, the alternate starts at 45 and the label at X +
                    // 90.
                    _label.X = X + _altInput.X + _altInput.renderRect.Width + 5;
                }
                else _label.X = X + _primeInput.renderRect.Width + 5;
            }
            else
            {
                _label.X = X;
                _primeInput.X = _label.Width + 5f;
                if (_altInput.spriteSheet != null) _altInput.X = _primeInput.X + _primeInput.renderRect.Width + 5;
            }
            // The alternate icon and the label are both centred on the primary icon's height, and
            // the primary icon's own Y stays at the element's origin.
            if (_altInput.spriteSheet != null) _altInput.Y = _primeInput.renderRect.Height * .5f - _altInput.renderRect.Height * .5f;
            _label.Y = Y + _primeInput.renderRect.Height * .5f - _label.HalfHeight;
            // Set Global Hitbox
            int w = 0;
            int h = 0;
            // Width sums the visible parts with a 5-unit gap between each; e.g. 40-wide icons and
            // a 100-wide label give 40 + 100 + 5 + 40 + 5 = 190. Height is the tallest of the
            // three parts.
            w = _primeInput.renderRect.Width + (int)_label.Width + 5;
            if (_altInput.spriteSheet != null) w += _altInput.renderRect.Width + 5;
            h = _primeInput.renderRect.Height;
            if (h < _altInput.renderRect.Height) h = _altInput.renderRect.Height;
            if (h < _label.Height) h = (int)_label.Height;
            setHitbox(w,h);
        }

        public override void render()
        {
            base.render();
            _primeInput.render();
            _altInput.render();
            // The label is drawn last so it sits above the icons.
            _label.Render();
        }

        /// <summary>
        /// Only the A, Back and Start keys get entries.
        /// </summary>
        private static void InitializeGuide()
        {
            Guide = new Dictionary<GameInput.Key, string[]>();
            Guide.Add(GameInput.Key.A, new string[] { "ZButton", "AButtonGraphic" });
            Guide.Add(GameInput.Key.Back, new string[] { "XButton", "BButtonGraphic" });
            Guide.Add(GameInput.Key.Start, new string[] { "EnterButton", "StartButtonGraphic" });
        }
    }
}
