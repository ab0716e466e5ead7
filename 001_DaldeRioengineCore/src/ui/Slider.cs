/*
 * Horizontal slider built from a bar and a handle drawn from one sprite sheet. While focused, Left
 * and Right move the handle by about one percent of its travel, clamped to the bar, and each
 * enabled update turns the handle position back into percent. Setting percent places the handle
 * directly.
 */
using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.ui
{
    public class Slider:FocusElement
    {
        #region Const

        protected static string _barKey = @"SliderBar";
        protected static string _handleKey = @"Slider";
        #endregion

        #region Variables

        protected string _spritesheetPath;
        /// <summary>
        /// Must be set before use: the bar and handle widths, the hitbox and the step size all come
        /// from the loaded frames. Example: bar 210 wide and handle 10 give travel 200 and step
        /// ceil(2.0) = 2; bar 150 and handle 10 give ceil(1.4) = 2.
        /// </summary>
        public string SpritesheetPath
        {
            get { return _spritesheetPath; }
            set
            {
                _spritesheetPath = value;
                _bar.useSpriteSheet(SpriteSheet.getSpriteSheet(_spritesheetPath, _barKey, ContentType));
                _handle.useSpriteSheet(SpriteSheet.getSpriteSheet(_spritesheetPath, _handleKey, ContentType));

                _barWidth = _bar.renderRect.Width;
                _handleWidth = _handle.renderRect.Width;
                setHitboxTo(_handle.renderRect);
                _shiftAmt = (int)Math.Ceiling((_barWidth-_handleWidth)*0.01);
            }
        }

        private RenderObject _bar;
        private RenderObject _handle;
        private double _percent;
        private int _barWidth=0;
        private int _handleWidth=0;
        private int _shiftAmt;

        public double percent
        {
            get { return _percent; }
            // The handle position scales by the bar width less the handle's, so percent 1 puts the
            // handle flush with the bar's end.
            set { _percent = value; _handle.X = (float)((_barWidth - _handleWidth) * _percent); }
        }

        #endregion

        #region Constructors

        public Slider(float xVal, float yVal)
            : base(xVal, yVal, Rectangle.Empty)
        {
            _bar = new RenderObject(this);
            _handle = new RenderObject(this);

            // Gives the bar a slightly different layer from the handle so the two sort
            // consistently.
            _bar.layerOffset = .00000001f;
        }
        #endregion

        #region Methods

        public override void update()
        {
            base.update();

            // A disabled slider still runs the base update but neither moves nor recomputes
            // percent.
            if (!Enabled)
                return;

            if(Focus)
            {
                if (Group.InputCheck(GameInput.Key.Left))
                    _handle.X -= _shiftAmt;
                if (Group.InputCheck(GameInput.Key.Right))
                    _handle.X += _shiftAmt;

                // Clamped to 0..barWidth - handleWidth, matching the range percent maps onto.
                if (_handle.X < 0)
                    _handle.X = 0;
                if (_handle.X > _barWidth - _handleWidth)
                    _handle.X = _barWidth - _handleWidth;
            }

            // Recomputed every update, focused or not. With no width to move in, this float
            // division yields NaN or infinity instead of throwing.
            _percent = _handle.X / (_barWidth - _handleWidth);
        }

        public override void render()
        {
            base.render();

            _handle.render();
            _bar.render();
        }
        #endregion
    }
}
