using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;

namespace DaldeRio.engineCore.ui
{
    /// <summary>
    /// A focusable element drawn from a sprite sheet. With sprite states, each state shows the
    /// key "STATE_key" (for example "UP_NewGame"); otherwise the key itself.
    /// </summary>
    public class Button : FocusElement
    {
        /// <summary>UP idle, Active focused, DOWN selected, DISABLED not enabled.</summary>
        public enum ButtonState { UP, Active, DOWN, DISABLED }

        protected ButtonState state = ButtonState.UP;
        protected bool _spriteStates;
        protected string _path;
        protected string _key;

        /// <summary>Sound cue played when the button is selected.</summary>
        public string SFX_DOWN;

        public ButtonState currentState { get { return state; } }
        public string spritesheetKey { get { return _key; } }

        public Button(float x, float y)
            : base(x, y, Rectangle.Empty)
        {
        }

        public Button(float x, float y, string sheetPath, string key, bool spriteStates)
            : base(x, y, Rectangle.Empty)
        {
            _path = sheetPath;
            _key = key;
            _spriteStates = spriteStates;
            setSpriteSheet();
        }

        public void SetGraphics(string path, string key)
        {
            _path = path;
            _key = key;
            setSpriteSheet();
        }

        /// <summary>
        /// Shows the sprite of the current state and fits the hitbox to it.
        /// </summary>
        protected virtual void setSpriteSheet()
        {
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(_path, _spriteStates ? state + "_" + _key : _key, ContentType));
            Rectangle r = renderObject.renderRect;
            Width = (uint)r.Width;
            Height = (uint)r.Height;
        }

        public override void update()
        {
            base.update();

            ButtonState next = !Enabled ? ButtonState.DISABLED
                : Selected ? ButtonState.DOWN
                : Focus ? ButtonState.Active
                : ButtonState.UP;
            if (next != state)
            {
                state = next;
                setSpriteSheet();
            }
        }

        public override void Clear()
        {
            base.Clear();
            if (state != ButtonState.UP && Enabled)
            {
                state = ButtonState.UP;
                setSpriteSheet();
            }
        }

        protected override void DoSelect()
        {
            if (SFX_DOWN != null)
                SoundManager.playSound(SFX_DOWN);
        }
    }
}
