/*
 * Shows a focusable left/right selector: a row of MaxValue pips, the first CurrentValue of them
 * lit, on a slab background between two arrows. Setting MaxValue rebuilds all the pieces through
 * BuildElements, PlaceElements and UpdateElements, so it must happen before added, update or
 * render use those arrays. Setting CurrentValue clamps it to MaxValue and refreshes the sprites.
 * While the element is enabled and focused, Left and Right step the value by one through
 * HandleDecrease and HandleIncrease. Subclasses override those, along with CanDecrease,
 * CanIncrease and PlaceElements.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;

namespace BrabeVik.ui.elements
{
    public class IncrementElement : FocusElement
    {
        private uint _currentValue = 0;

        public uint CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // This clamps the value: with MaxValue 5, setting 7 stores 5.
                if (value > _maxValue) value = _maxValue;
                _currentValue = value;
                UpdateElements();
            }
        }

        private uint _maxValue;

        public uint MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                BuildElements();
            }
        }

        private RenderObject _bgLeft, _bgRight;
        private RenderObject[] _bgFill;

        private RenderObject[] _elements;

        protected RenderObject _arrowLeft, _arrowRight;

        private uint _elementWidth;

        protected Point _elementOffset = new Point(0, 0);

        protected bool _useBG = true;

        /// <summary>
        /// The default num of -1 leaves MaxValue unset, so a subclass can set it later.
        /// </summary>
        public IncrementElement(float xVal, float yVal, int num = -1) : base(xVal, yVal, Rectangle.Empty)
        {
            if (num != -1) MaxValue = (uint)num;
        }

        private void BuildElements()
        {
            // The arrows and slab ends are made once and reused on rebuilds, while the fill pieces
            // and pips are rebuilt every time.
            if (_arrowLeft == null)
            {
                _arrowLeft = new RenderObject(this);
                _arrowLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "LeftArrow_Active", ContentType));
            }

            if (_arrowRight == null)
            {
                _arrowRight = new RenderObject(this);
                _arrowRight.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "RightArrow_Active", ContentType));
            }

            // The slab and pips start 5 units to the right of the left arrow.
            _elementOffset.X = _arrowLeft.renderRect.Width + 5;

            if (_bgLeft == null)
            {
                _bgLeft = new RenderObject(this);
                _bgLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "IncrementSlabLeft", ContentType));
                _bgLeft.layerOffset = .01f;
            }

            if (_bgRight == null)
            {
                _bgRight = new RenderObject(this);
                _bgRight.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "IncrementSlabRight", ContentType));
                _bgRight.layerOffset = .01f;
            }

            // The width covers both slab ends plus every fill piece, and is used to place the
            // right arrow.
            _elementWidth = (uint)(_bgRight.renderRect.Width + _bgLeft.renderRect.Width);

            // Fill count is MaxValue * 3 - 4, so a maximum of 5 gives 11 fill pieces; a MaxValue
            // of 1 or 0 gets none.
            _bgFill = new RenderObject[Math.Max((int)(MaxValue * 3) - 4, 0)];
            for (int i = 0; i < _bgFill.Length; i++)
            {
                _bgFill[i] = new RenderObject(this);
                _bgFill[i].useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "IncrementSlabFill", ContentType));
                _bgFill[i].layerOffset = .01f;

                _elementWidth += (uint)_bgFill[i].renderRect.Width;
            }

            // There is one pip for each step of the value.
            _elements = new RenderObject[MaxValue];
            for (int i = 0; i < MaxValue; i++)
            {
                _elements[i] = new RenderObject(this);
            }

            PlaceElements();
            UpdateElements();
        }

        protected virtual void PlaceElements()
        {
            _bgLeft.X = _elementOffset.X;
            _bgLeft.Y = _elementOffset.Y;

            for (int i = 0; i < _bgFill.Length; i++)
            {
                // Fill pieces sit edge to edge right after the left slab end.
                _bgFill[i].X = _bgLeft.X + _bgLeft.renderRect.Width + (_bgFill[i].renderRect.Width * i);
                _bgFill[i].Y = _elementOffset.Y;
            }

            // This needs at least one fill piece, so MaxValue must be 2 or more; 2 gives two
            // pieces.
            _bgRight.X = _bgFill[_bgFill.Length - 1].X + _bgFill[_bgFill.Length - 1].renderRect.Width;
            _bgRight.Y = _elementOffset.Y;

            for (int i = 0; i < _elements.Length; i++)
            {
                // Pips are 30 units apart, starting 10 units into the slab, so pip 3 sits at
                // offset X + 100.
                _elements[i].X = _elementOffset.X + 10 + (30 * i);
                _elements[i].Y = _elementOffset.Y + 10;
            }

            // The left arrow's X is never set here; it stays at its default.
            _arrowRight.X = (_elementOffset.X + _elementWidth) + 5;
            _arrowLeft.Y = _arrowRight.Y = _elementOffset.Y + 5;
        }

        protected void UpdateElements()
        {
            for (int i = 0; i < _elements.Length; i++)
            {
                // Pips with an index below the value are lit, so a value of 2 lights pips 0 and 1.
                if (i < CurrentValue) _elements[i].useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "IncrementElement_On", ContentType));
                else _elements[i].useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "IncrementElement_Off", ContentType));
            }

            // Each arrow's sprite shows whether a step that way is allowed.
            if (CanDecrease()) _arrowLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "LeftArrow_Active", ContentType));
            else _arrowLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "LeftArrow_Inactive", ContentType));

            if (CanIncrease()) _arrowRight.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "RightArrow_Active", ContentType));
            else _arrowRight.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "RightArrow_Inactive", ContentType));
        }

        protected virtual bool CanDecrease()
        {
            return CurrentValue != 0;
        }

        protected virtual bool CanIncrease()
        {
            return CurrentValue != MaxValue;
        }

        protected virtual void HandleDecrease()
        {
            if (CanDecrease())
            {
                // The field is changed directly, skipping the clamping setter, which the
                // CanDecrease and CanIncrease checks make safe to skip.
                _currentValue--;
                UpdateElements();
            }
        }

        protected virtual void HandleIncrease()
        {
            if (CanIncrease())
            {
                _currentValue++;
                UpdateElements();
            }
        }

        public override void update()
        {
            base.update();

            // When disabled, the base update still runs but Left and Right are ignored.
            if (!Enabled) return;

            if (Focus)
            {
                if (Group.InputPressed(GameInput.Key.Left))
                    HandleDecrease();
                if (Group.InputPressed(GameInput.Key.Right))
                    HandleIncrease();
            }
        }

        public override void render()
        {
            base.render();

            // The arrows are drawn only while the element has focus.
            if (Focus)
            {
                _arrowLeft.render();
                _arrowRight.render();
            }

            if (_useBG)
            {
                _bgLeft.render();
                _bgRight.render();
                foreach (var bg in _bgFill) bg.render();
            }

            foreach (var element in _elements) element.render();
        }

        public override void added()
        {
            // The sprites are refreshed before base.added, so a value set earlier shows as soon as
            // the element appears.
            UpdateElements();
            base.added();
        }
    }
}
