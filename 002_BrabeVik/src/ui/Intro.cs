/*
 * A cutscene screen built from the intro asset, read as JSON, with GameLogo passed as its menu
 * screen. Input from any player drives its focus group.
 */
using Microsoft.Xna.Framework.Input;

using dataClasses;
using dataClasses.levelStructure;

using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;

namespace BrabeVik.ui {
	public class Intro : CutsceneScreen {

		public Intro() : base(UI.MenuScreen.GameLogo, "cutscenes/intro", true, true) {
			ContentType = DaldeRio.engineCore.utils.AssetLoader.ContentType.JSON;
            
			// Any player's input moves focus here.
			focusGroup.CurrentControlMode	= FocusGroup.ControlMode.ANY;
			Font	= "font/Menu_30pt";
			Text	= "";
		}
	}
}
