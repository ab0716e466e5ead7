using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.ui
{
    /// <summary>
    /// Text in a SpriteFont content (such as "font/Menu_24pt"). With a TextboxWidth the text wraps
    /// at that width and is aligned inside it; MaxLines cuts the lines that follow. With a parent,
    /// X and Y are offsets from the parent's position.
    /// </summary>
    public class TextObject : Entity
    {
        public enum Alignment { Left, Center, Right }

        public Color Color = Color.White;

        private string _text;
        private string _font;
        private Entity _parent;
        private Alignment _align = Alignment.Left;
        private float _textboxWidth;
        private int _maxLines;
        private List<string> _lines = new List<string>();
        private List<float> _lineWidths = new List<float>();
        private float _lineSpacing;

        public TextObject(string text, string font, float x = 0, float y = 0, float layer = 0)
            : this(text, font, null, x, y, layer)
        {
        }

        public TextObject(string text, string font, Entity parent, float x = 0, float y = 0, float layer = 0)
            : base(x, y, null)
        {
            ContentType = AssetLoader.ContentType.UI;
            renderObject.relative = false;
            _parent = parent;
            _text = text;
            _font = font;
            this.layer = layer;
            layout();
        }

        public string Text { get { return _text; } set { _text = value; layout(); } }
        public string Font { get { return _font; } set { _font = value; layout(); } }
        public Alignment Align { get { return _align; } set { _align = value; } }
        /// <summary>Wrapping width in pixels; 0 leaves each line whole.</summary>
        public float TextboxWidth { get { return _textboxWidth; } set { _textboxWidth = value; layout(); } }
        /// <summary>Most lines shown; 0 shows all.</summary>
        public int MaxLines { get { return _maxLines; } set { _maxLines = value; layout(); } }
        public float Layer { get { return layer; } set { layer = value; } }

        public float HalfWidth { get { return Width / 2f; } }
        public float HalfHeight { get { return Height / 2f; } }

        private SpriteFont spriteFont
        {
            get { return _font == null ? null : AssetLoader.Load<SpriteFont>(_font, ContentType); }
        }

        /// <summary>
        /// Splits the text into lines, wrapping words at TextboxWidth, and sets Width and Height.
        /// </summary>
        private void layout()
        {
            _lines.Clear();
            _lineWidths.Clear();
            SpriteFont f = spriteFont;
            if (f == null || string.IsNullOrEmpty(_text))
            {
                Width = (uint)Math.Max(0, _textboxWidth);
                Height = 0;
                return;
            }

            foreach (string paragraph in _text.Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string next = line.Length == 0 ? word : line + " " + word;
                    if (_textboxWidth > 0 && line.Length > 0 && f.MeasureString(next).X > _textboxWidth)
                    {
                        _lines.Add(line);
                        line = word;
                    }
                    else
                        line = next;
                }
                _lines.Add(line);
            }
            if (_maxLines > 0 && _lines.Count > _maxLines)
                _lines.RemoveRange(_maxLines, _lines.Count - _maxLines);

            float widest = 0;
            foreach (string line in _lines)
            {
                float w = f.MeasureString(line).X;
                _lineWidths.Add(w);
                widest = Math.Max(widest, w);
            }
            _lineSpacing = f.LineSpacing;
            Width = (uint)Math.Ceiling(_textboxWidth > 0 ? _textboxWidth : widest);
            Height = (uint)Math.Ceiling(_lineSpacing * _lines.Count);
        }

        /// <summary>
        /// Draws the text now, for elements that draw their own labels.
        /// </summary>
        public void Render()
        {
            SpriteFont f = spriteFont;
            if (f == null || GameData.SPRITEBATCH == null)
                return;

            float x = X + (_parent != null ? _parent.X : 0);
            float y = Y + (_parent != null ? _parent.Y : 0);
            for (int i = 0; i < _lines.Count; i++)
            {
                float offset = 0;
                if (_align == Alignment.Center)
                    offset = (Width - _lineWidths[i]) / 2f;
                else if (_align == Alignment.Right)
                    offset = Width - _lineWidths[i];
                // Depths outside 0..1 would be clipped away, so a label set just in front of 0 stays at 0.
                GameData.SPRITEBATCH.DrawString(f, _lines[i], new Vector2((int)(x + offset), (int)(y + i * _lineSpacing)), Color, 0, Vector2.Zero, 1, SpriteEffects.None, MathHelper.Clamp(layer, 0, 1));
            }
        }

        public override void render()
        {
            if (Visible)
                Render();
        }
    }
}
