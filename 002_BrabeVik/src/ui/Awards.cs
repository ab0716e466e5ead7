/*
 * Awards menu that lays out ten award tiles in two rows, on pages five columns wide, and slides
 * the whole set sideways so that the page holding the focused tile lines up at targetX. The
 * constructor places each tile and registers it in the focus group by row and column. update works
 * out the focused page from the focused column and eases every tile toward that page's start
 * through the static shiftX and the Shift delegate. Focus navigation stays disabled until the
 * slide settles. handleAward opens the description screen for the focused tile.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using BrabeVik.ui.elements;
using System;

namespace BrabeVik.ui
{
    public class Awards : BasicMenu
    {
        private static uint targetX = (uint)(GameData.UIFRAME.Left + 25);
        private static uint easeX = 5;
        private Action<AwardElement> shift = Shift;
        private DecoEntity _leftArrow;
        private DecoEntity _rightArrow;
        private AwardElement[] _awards = new AwardElement[10];
        private static float shiftX;
        private AwardElement _targetElement;
        private int _targetDistance;
        private int _targetOffset;

        public Awards()
            : base(2, 5)
        {
            System.Diagnostics.Debug.WriteLine("Awards initialization");
            _backPath = UI.MenuScreen.Start;
            focusGroup.LoopFocus = false;
            _menuTitle.Text = "Awards";
            textObjects.Add(_menuTitle);
            entities.Add(_backPrompt);

            uint index = 0;
            // Ten tiles at five per row give 2. In the loop below, i = 0 fills row 0 and i = 1
            // fills row 1, and o = i / 2 picks the page, which is 0 for both.
            uint columns = (uint)Math.Ceiling(_awards.Length / 5.0);
            while (index < _awards.Length)
            {
                for (int i = 0; i < columns; i++)
                {
                    int o = i / 2;
                    for (int j = 0; j < 5; j++)
                    {
                        _awards[index] = new AwardElement(index);
                        // Example: index 7 comes from i = 1, j = 2, so it sits 450 right of
                        // targetX at Top + 350 and is registered at row 1, column 2.
                        _awards[index].X = o * GameData.SAFEFRAME.Width + targetX + (j *225);
                        _awards[index].Y = ((i % 2) == 0) ? GameData.UIFRAME.Top + 125 : GameData.UIFRAME.Top + 350;
                        _awards[index].name = "Award";
                        uint row = (uint)(i % 2);
                        uint column = (uint)((o * 5) + j);
                        focusGroup.AddElementToIndex(_awards[index], row, column);
                        buttons.Add(_awards[index]);
                        index++;
                    }
                }
            }
        }
        public void handleAward()
        {
            // The focused element must be an AwardElement; its ID selects which description the
            // screen shows.
            GameData.ui.ShowScreen(UI.MenuScreen.AwardDescription, (focusGroup.CurrentFocus as AwardElement).ID);
        }

        public override void update()
        {
            base.update();
            // The focused column divided by five gives the page; that page's top-left tile (row 0,
            // column page·5) is the one that gets aligned to targetX.
            _targetOffset = focusGroup.GetIndex(focusGroup.CurrentFocus)[1] / 5;
            _targetElement = (AwardElement)focusGroup.GetElement(0, (uint)(_targetOffset * 5));
            if (_targetElement.X != targetX)
            {
                // Navigation is frozen while sliding, so focus cannot move to another page partway
                // through the animation.
                focusGroup.Enabled = false;
                _targetDistance = (int)targetX - (int)_targetElement.X;
                // An int divided by a uint is promoted to long, so the step is a truncated fifth
                // of the remaining gap. E.g. -1280 moves -256 and then -204. Once the gap is under
                // 5, the exact remainder is applied so X lands on targetX.
                shiftX = (Math.Abs(_targetDistance) < easeX) ? _targetDistance : _targetDistance / easeX;
                Array.ForEach(_awards, shift);
            }
            else focusGroup.Enabled = true;
        }

        private static void Shift(AwardElement e)
        {
            e.X += shiftX;
            // Flooring keeps each X whole, so the exact equality test in update can be met.
            e.X = (float)Math.Floor(e.X);
        }
    }
}
