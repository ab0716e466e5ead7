/*
 * A Button whose size and look come from a text label parented to it rather than from a sprite
 * sheet. The label's offsets are zero, so it draws at the button's position, tinted by the
 * button's state.
 */
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.ui
{
    /// <summary>
    /// A button that is its text, coloured by its state.
    /// </summary>
    public class TextButton : Button
    {
        public Color Color_Up = Color.White;
        public Color Color_Down = Color.White;
        public Color Color_Selected = Color.Gold;
        public Color Color_Disabled = Color.Gray;

        private TextObject _label;

        public TextButton(string text, string font, float x, float y)
            : base(x, y)
        {
            _label = new TextObject(text, font, this);
            // Called only once _label exists, since the override below reads it; the plain Button
            // constructor used above does not call it.
            setSpriteSheet();
        }

        public string Font { get { return _label.Font; } set { _label.Font = value; setSpriteSheet(); } }

        /// <summary>The colour of the text in the current state.</summary>
        public Color Color
        {
            get
            {
                switch (state)
                {
                    // The focused state uses Color_Selected and the selected state uses
                    // Color_Down.
                    case ButtonState.Active: return Color_Selected;
                    case ButtonState.DOWN: return Color_Down;
                    case ButtonState.DISABLED: return Color_Disabled;
                    default: return Color_Up;
                }
            }
        }

        protected override void setSpriteSheet()
        {
            Width = _label.Width;
            Height = _label.Height;
        }

        public override void render()
        {
            base.render();
            _label.Color = Color;
            _label.Layer = layer;
            _label.Render();
        }
    }
}
