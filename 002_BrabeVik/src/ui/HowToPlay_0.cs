/*
 * The first tutorial page shows a text panel, then reveals three picture panels 500 ms apart.
 * After that an overlay on the third panel blinks on a six-second cycle, and the tutorial
 * narration plays on every show. onShow hides the panels and restarts the clock, and next page
 * opens HowToPlay_1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xml = System.Xml;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.sound;


namespace BrabeVik.ui
{
    public class HowToPlay_0 : HowToPlay
    {
        DecoEntity tut0 = null, tut1 = null, tut2 =null, tut2X = null;
        double t = 0;

        public HowToPlay_0() : base()
        {
            NewDeco(233, 122, "ui/UI_TutorialXML", "HowToPlay_1_Text");

            tut0 = NewDeco(474, 120, "ui/UI_TutorialXML", "HowToPlay_1_0");
            tut1 = NewDeco(665, 120, "ui/UI_TutorialXML", "HowToPlay_1_1");
            tut2 = NewDeco(856, 120, "ui/UI_TutorialXML", "HowToPlay_1_2");
            tut2.layer = 0.22f;
            // Placed at the same position as tut2 but on a different layer, so it is drawn over or
            // under it.
            tut2X = NewDeco(856, 120, "ui/UI_TutorialXML", "HowToPlay_1_2X");
            tut2X.layer = 0.20f;
        }

        public override void onShow(object args = null)
        {
            t = 0;
            tut0.Visible = tut1.Visible = tut2.Visible = tut2X.Visible = false;

            base.onShow(args);

            
            // The sound handle is kept in tutSound.
            tutSound = SoundManager.playSound("Tutorial_Screen1");
        }

        public override void update()
        {
            // Counts by the fixed target frame time rather than the measured elapsed time.
            t += GameData.targetElapsedTime;
            if (t > 500)
                tut0.Visible = true;
            if (t > 1000)
                tut1.Visible = true;
            if (t > 1500)
                tut2.Visible = true;
            // From 2000 ms the overlay shows while t mod 6000 is under 3000: shown 2000–3000,
            // hidden 3000–6000, shown again 6000–9000.
            if (t > 2000)
                tut2X.Visible = (t % 6000) < 3000;

            base.update();
        }

        #region virtual functions
        protected override void NEXTPAGE()
        {
            // Shows the next page with argument 1 before the base page handling runs.
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_1, 1);

            base.NEXTPAGE();
        }

        protected override void PREVIOUSPAGE()
        {
            base.PREVIOUSPAGE();
        }
        #endregion
    }
}
