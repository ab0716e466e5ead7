/*
 * Third tutorial page: it shows one tutorial graphic, chosen by the platform flag. Turning the
 * page shows the fourth or second page first, then runs the base page-turn code.
 */
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.core;

namespace BrabeVik.ui {
	public class HowToPlay_3 : HowToPlay {
		public HowToPlay_3()
			: base() {
				NewDeco(639, 120, "ui/UI_TutorialXML", (DaldeRio.engineCore.GameData.XBOX ? "HowToPlay_4" : "HowToPlay_4_PC"));
		}

		protected override void NEXTPAGE() {
			DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_4, (int)4);
			base.NEXTPAGE();
		}

		protected override void PREVIOUSPAGE() {
			DaldeRio.engineCore.GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_2, (int)2);
			base.PREVIOUSPAGE();
		}
	}
}
