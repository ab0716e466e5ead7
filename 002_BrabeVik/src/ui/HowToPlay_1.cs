/*
 * Builds the second tutorial page: the constructor places a text image and, for Xbox, button and
 * bumper images, or for PC an extra PC-controls image that shifts the other two along in 191 px
 * steps. onShow plays the matching narration into tutSound. NEXTPAGE and PREVIOUSPAGE show
 * HowToPlay_2 and HowToPlay_0 with page numbers 2 and 0 before the base handling runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;

namespace BrabeVik.ui
{
    public class HowToPlay_1 : HowToPlay
    {
        public HowToPlay_1()
            : base()
        {
            NewDeco(233, 122, "ui/UI_TutorialXML", "HowToPlay_2_Text");

            if (GameData.XBOX)
            {
                NewDeco(474, 120, "ui/UI_TutorialXML", "HowToPlay_2_Buttons");
                NewDeco(665, 120, "ui/UI_TutorialXML", "HowToPlay_2_Bumpers");
            }
            else
            {
                NewDeco(474, 120, "ui/UI_TutorialXML", "HowToPlay_2_PC");
                NewDeco(665, 120, "ui/UI_TutorialXML", "HowToPlay_2_Buttons");
                NewDeco(856, 120, "ui/UI_TutorialXML", "HowToPlay_2_Bumpers");
            }
        }

        public override void onShow(object args = null)
        {
            base.onShow(args);
            tutSound = SoundManager.playSound(GameData.XBOX ? "Tutorial_Screen2" : "Tutorial_Screen2PC");
        }

        protected override void NEXTPAGE()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_2, 2);
            base.NEXTPAGE();
        }

        protected override void PREVIOUSPAGE()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_0, 0);
            base.PREVIOUSPAGE();
        }
    }
}
