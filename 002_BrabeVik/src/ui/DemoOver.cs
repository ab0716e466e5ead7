/*
 * Shows the demo-ended image as a menu screen, and jumps to the Start screen on any update where
 * GameData.DEMO is false.
 */
using BrabeVik.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;

namespace BrabeVik.ui
{
    public class DemoOver : MenuScreen
    {
        public DemoOver() : base(0)
        {
            this.NewDeco(0, 0, "ui/demoEndedScreen", null);
        }

        public override void update()
        {
            if (!GameData.DEMO)
            {
                GameData.ui.ShowScreen(UI.MenuScreen.Start);
            }
            base.update();
        }
    }
}
