/*
 * Ties an IncrementElement to one upgrade. GetUpgrade finds the upgrade on every call by reading,
 * through reflection, the static PlayerStatus field whose name was passed in. The upgrade's level
 * count becomes MaxValue, and its current level becomes the value when the element is added. Each
 * step also raises or lowers the upgrade's level and refreshes the cost labels from it. A step is
 * allowed only when both the pip range and the upgrade allow it. While focused, the data reloads
 * on every update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using BrabeVik.objects;
using DaldeRio.engineCore.utils;

namespace BrabeVik.ui.elements
{
    public class UpgradeElement : IncrementElement
    {
        TextObject _decreaseAmount, _increaseAmount, _upgradeName;

        int _upgradeNum;
        string _upgradeId;
        string _upgradeReference;

        /// <summary>
        /// _upgradeReference is stored first because everything after it calls GetUpgrade. Setting
        /// MaxValue runs the PlaceElements override, so _elementOffset.X is already 180 and the
        /// name lands at X + 190. The arrows end up at 49 and 88.
        /// </summary>
        public UpgradeElement(float xVal, float yVal, string upgradeReference) : base(xVal, yVal)
        {
            _upgradeReference = upgradeReference;
            _upgradeNum = GetUpgrade().levelsAmount;
            _upgradeId = GetUpgrade().name;
            MaxValue = (uint)_upgradeNum;
            _decreaseAmount = new TextObject("", "font/Menu_20pt", X + 38, Y + 30);
            _increaseAmount = new TextObject("", "font/Menu_20pt", X + 125, Y + 30);
            _upgradeName = new TextObject(_upgradeId, "font/Menu_17pt", X + _elementOffset.X + 10, Y + 3);

            _focusHighlight = new RenderObject(this);
            _focusHighlight.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/UI_PrimaryXML", "Upgrade_Highlight", ContentType));
            _focusHighlight.Y = 27;
            _focusHighlight.layerOffset = .001f;
            _useBG = false;
            UpdateData();

            _arrowRight.X += 13;
            _arrowLeft.X += 9;
        }

        protected override void PlaceElements()
        {
            _elementOffset.X = 180;
            _elementOffset.Y = 20;

            base.PlaceElements();

            // The arrows are moved to fixed spots left of the pips instead of flanking them.
            _arrowLeft.X = 40;
            _arrowRight.X = 75;
        }

        public Upgrade<int> GetUpgrade()
        {
            // The field is read with a null target, so it must be static, match the name exactly
            // and hold an Upgrade<int>.
            return (Upgrade<int>)typeof(PlayerStatus).GetField(_upgradeReference).GetValue(null);
        }

        protected void Decrease()
        {
            GetUpgrade().decreaseLevel();
        }

        protected void Increase()
        {
            GetUpgrade().increaseLevel();
        }

        private int _levelsCurrent;
        private int _increaseCost;
        private int _decreaseCost;

        private bool _canIncrease;
        private bool _canDecrease;

        private RenderObject _focusHighlight;

        public override void added()
        {
            CurrentValue = (uint)GetUpgrade().levelsCurrent;
            UpdateData();
            base.added();
        }

        public void UpdateData()
        {
            _levelsCurrent = GetUpgrade().levelsCurrent;
            _increaseCost = GetUpgrade().increaseCost();
            _decreaseCost = GetUpgrade().decreaseCost();

            // A cost of -1 shows "--", and one-digit costs get a leading zero: 7 becomes "07",
            // while 12 stays "12".
            if (_increaseCost == -1) _increaseAmount.Text = "--";
            else if (_increaseCost < 10) _increaseAmount.Text = "0" + _increaseCost;
            else _increaseAmount.Text = _increaseCost.ToString();

            // Instead of a number, a possible decrease shows "Refund" in amber.
            if (_decreaseCost == -1)
            {
                _decreaseAmount.Text = "--";
                _decreaseAmount.Color = Color.White;
            }
            else
            {
                _decreaseAmount.Text = "Refund";
                _decreaseAmount.Color = new Color(255, 195, 11);                
            }

            // This right-aligns the label so it ends 38 units right of X.
            _decreaseAmount.X = X - _decreaseAmount.Width + 38;
            UpdateElements();
        }

        protected override bool CanIncrease()
        {
            return base.CanIncrease() && GetUpgrade().canIncrease();
        }

        protected override bool CanDecrease()
        {
            return base.CanDecrease() && GetUpgrade().canDecrease();
        }

        protected override void HandleDecrease()
        {
            // The base step runs first and checks CanDecrease. Then the upgrade's own level
            // changes, and the labels reload to show the new costs.
            base.HandleDecrease();
            Decrease();
            UpdateData();
        }

        protected override void HandleIncrease()
        {
            base.HandleIncrease();
            Increase();
            UpdateData();
        }

        public override void update()
        {
            base.update();
            // Costs are reloaded every update while focused, so they stay current with the
            // upgrade's state.
            if (Focus) UpdateData();
        }

        public override void render()
        {
            // A disabled element draws nothing. Otherwise the name and increase cost always show,
            // and the refund label and highlight only show while focused.
            if (!Enabled) return;

            base.render();
            _upgradeName.Render();
            _increaseAmount.Render();
            if (Focus)
            {
                _decreaseAmount.Render();
                _focusHighlight.render();
            }
        }
    }
}
