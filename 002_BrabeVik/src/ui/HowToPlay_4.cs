/*
 * Tutorial page that shows its picture, plays its tutorial sound when shown and steps back to the
 * third page.
 */
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.sound;

namespace BrabeVik.ui {
    /// <summary>
    ///     A page of the how-to-play tutorial
    /// </summary>
    public class HowToPlay_4 : HowToPlay {
        #region Constructor

        public HowToPlay_4() {
            NewDeco(639, 120, "ui/UI_TutorialXML", "HowToPlay_5");
        }

        #endregion

        #region Base Override Functions

        protected override void PREVIOUSPAGE() {
            // Shows the third page with argument 3 before the base handling runs.
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_3,3);
            base.PREVIOUSPAGE();
        }

        public override void onShow(object args = null) {
            base.onShow(args);
            tutSound = SoundManager.playSound("Tutorial_Screen5");
        }

        #endregion
    }
}
