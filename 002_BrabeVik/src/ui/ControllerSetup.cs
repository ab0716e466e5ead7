/*
 * Controller setup menu that lays out four setup elements in a row and refreshes which player each
 * one shows on every update.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using BrabeVik.objects;
using BrabeVik.ui.elements;

namespace BrabeVik.ui {
    public class ControllerSetup : BasicMenu {
        private ControllerSetupElement[] slots = new ControllerSetupElement[4];

        public ControllerSetup()
            : base() {
            entities.Add(_backPrompt);

            focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            for (int i = 0; i < 4; i++) {
                // Slots are numbered 1 to 4 and placed side by side, each shifted right by one
                // element width from 50 pixels inside the UI frame.
                slots[i] = new ControllerSetupElement((uint)i + 1);
                slots[i].X = GameData.UIFRAME.Left + 50 + slots[i].renderObject.renderRect.Width * i;
                slots[i].Y = GameData.UIFRAME.Top + 100;
                entities.Add(slots[i]);
            }
        }

        public override void update() {
            base.update();

            for (int i = 0; i < 4; i++) slots[i].Player = PlayerStatus.Players[i];         
        }
    }
}
