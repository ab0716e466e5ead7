/*
 * A splash screen that centres the logo, starts the intro music and then fades the logo in and out
 * on a fixed timeline before showing the Intro screen. Start, right trigger or hat-up skip ahead
 * at any point, and back is disabled. onShow rewinds the timeline, so showing the screen again
 * replays it from the start.
 */
using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;

namespace BrabeVik.ui
{
    public class CompanyLogo : MenuScreen
    {
        DecoEntity logo = null;

        double time = -500; // Half of a second of blackscreen before colors fade in
        double totalTime = 5000;
        double fadeInTime = 1000;
        double fadeOutTime = 1000;

        public CompanyLogo() : base()
		{
            ContentType = AssetLoader.ContentType.Misc;

            _disableBack = true;
			_disposeOnClear = true;

			focusGroup.CurrentControlMode = FocusGroup.ControlMode.ANY;

            logo = NewDeco(0, 0, "ui/companyLogo");
            // Centred from the logo's render size: a 400 px-wide logo on a 1280 px base width gets
            // X 440.
            logo.X = (GameData.BASERESOLUTION.X - logo.renderObject.renderRect.Width) / 2;
            logo.Y = (GameData.BASERESOLUTION.Y - logo.renderObject.renderRect.Height) / 2;
            logo.renderObject.color = Color.Transparent;
            deco.Add(logo);            
		}

        public override void onShow(object args = null)
        {
            time = -500;
            SoundManager.playBGM("M_Menu_Intro");
            base.onShow(args);
        }

		public override void update()
		{
            Color newTint;

            // Timeline in ms: -500 to 0 black, 0 to 1000 fade in, 1000 to 4000 full white, 4000 to
            // 5000 fade out; at 4500 the logo is half faded.
            if (time <= 0) newTint = Color.Transparent;
            else if (time <= fadeInTime) newTint = Color.Lerp(Color.Transparent, Color.White, (float)(time / fadeInTime));
            else if (time >= totalTime - fadeOutTime) newTint = Color.Lerp(Color.Transparent, Color.White, (float)((totalTime - time) / fadeOutTime));
            else newTint = Color.White;
            logo.renderObject.color = newTint;

            // The time limit is checked before this frame's time is added, so the switch happens
            // on the first update at or past 5000 ms.
            if (time >= totalTime || GameInput.anyPlayerPressed(GameInput.Key.Start) || GameInput.anyPlayerPressed(GameInput.Key.RightTrigger) || GameInput.anyPlayerPressed(GameInput.Key.HatUp))
                nextScreen();
            time += GameData.elapsedTime;

			base.update();
		}

        void nextScreen()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.Intro);
        }
    }
}
