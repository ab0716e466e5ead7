/*
 * Runs the title menu, whose six buttons sit on a wheel. All buttons share one pivot, and each is
 * turned a further sixth of a circle, so rotating them by a common angle brings a different one to
 * rotation 0. onShow picks the first focused button and snaps the wheel to it. Each update watches
 * for focus changes and eases the wheel toward the focused button, with a rotation sound started
 * when it begins moving and stopped when it arrives. It also sways two leaf decorations and keeps
 * the Awards/Buy graphic in step with GameData.DEMO. The handle methods carry out each button's
 * action.
 */
using System;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.sound;

using BrabeVik.objects;
using BrabeVik.ui.elements;


namespace BrabeVik.ui
{
    public class Start : MenuScreen
    {
        FocusElement currentButton;


        /// <summary>
        /// Order matches the last argument each button is created with below, 0 to 5.
        /// </summary>
        private enum Button
        {
            Start,
            Options,
            Awards_Buy,
            Quit,
            More,
            Continue
        };

        DaldeRio.engineCore.ui.Button btnStart;
        DaldeRio.engineCore.ui.Button btnOptions;
        DaldeRio.engineCore.ui.Button btnAwards_Buy;
        DaldeRio.engineCore.ui.Button btnQuit;
        DaldeRio.engineCore.ui.Button btnMore;
        DaldeRio.engineCore.ui.Button btnContinue;


        public Start()
            : base(1, 6, "ui/menu_background")
        {
            desitedAngle = 0;
            currentAngle = 0;
            angleOffset = (float)Math.PI / 3;
            stoneRotation = null;

            _disableBack = true;

            int offset_x = -7;
            int offset_y = 8;

            // All six buttons are created at the same point; only the rotations set below separate
            // them on screen.
            btnStart =      NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "NewGame",  Button.Start,       0, 0);
            btnOptions =    NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "Options",   Button.Options,     0, 1);
            btnAwards_Buy = NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "Awards",    Button.Awards_Buy,  0, 2);
            btnQuit =       NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "Quit",      Button.Quit,        0, 3);
            btnMore =       NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "Other",     Button.More,        0, 4);
            btnContinue =   NewButton(GameData.SAFEFRAME.Center.X + offset_x, GameData.SAFEFRAME.Center.Y + offset_y, "ui/UI_StartMenuXML", "Continue",  Button.Continue,    0, 5);


            // A shared pivot, 160 by 315 pixels from each sprite's corner, makes every rotation
            // swing a button around one common center.
            btnStart.renderObject.origin =
            btnOptions.renderObject.origin =
            btnAwards_Buy.renderObject.origin =
            btnQuit.renderObject.origin =
            btnMore.renderObject.origin =
            btnContinue.renderObject.origin =
                new Vector2(160, 315);


            // Button k sits k·π/3 around the wheel, so six steps make the full 2π circle. onShow
            // overwrites these with the same pattern offset by the starting angle.
            btnStart.renderObject.rotation =        0;
            btnOptions.renderObject.rotation =      angleOffset;
            btnAwards_Buy.renderObject.rotation =   2 * angleOffset;
            btnQuit.renderObject.rotation =         3 * angleOffset;
            btnMore.renderObject.rotation =         4 * angleOffset;
            btnContinue.renderObject.rotation =     5 * angleOffset;


            btnStart.SFX_DOWN = 
            btnOptions.SFX_DOWN = 
            btnAwards_Buy.SFX_DOWN = 
            btnQuit.SFX_DOWN =
            btnMore.SFX_DOWN = 
            btnContinue.SFX_DOWN = "FX_Menu_buttonConfirm";


            // The default mode, as in Tutorial: only the primary input moves focus.
            focusGroup.CurrentControlMode = default(FocusGroup.ControlMode);


            NewDeco(0, 0, "ui/UI_PrimaryXML", "StartMenu_CenterRing", 0f).renderObject.layerOffset = 0.6f;

            leavesA = NewDeco(GameData.SAFEFRAME.Center.X + 250, -100, "ui/uiSpriteSheet", "StartMenu_MoveLeaves", 0f);
            leavesA.renderObject.origin = new Vector2(leavesA.renderObject.renderRect.Width / 2, 100);
            leavesA.renderObject.layerOffset = 0.44f;

            leavesB = NewDeco(GameData.SAFEFRAME.Center.X - 150, -100, "ui/uiSpriteSheet", "StartMenu_MoveLeaves", 0f);
            leavesB.renderObject.origin = new Vector2(leavesB.renderObject.renderRect.Width / 2, 100);
            leavesB.renderObject.layerOffset = 0.43f;
        }

        /// <summary>
        /// desitedAngle is the wheel angle for the focused button; currentAngle is the angle drawn
        /// now, moved toward it each update.
        /// </summary>
        private double desitedAngle;
        private double currentAngle;
        private float angleOffset;

        /// <summary>
        /// Non-null only while the wheel is turning; it marks that the rotation sound has already
        /// been started.
        /// </summary>
        private PositionalSound stoneRotation;

        DecoEntity leavesA, leavesB;
        /// <summary>
        /// Accumulated sway phases for the two leaf decorations, advanced at varying speed in
        /// update.
        /// </summary>
        private double tA, tB;

        public override void onShow(Object args = null)
        {
            base.onShow(args);

            // Any skill points or a level past 0 puts focus on Continue; otherwise focus goes to
            // Start.
            if (PlayerStatus.TotalSkillPoints != 0 || GameData.CurrentLevel != 0)
                _fg.CurrentFocus = btnContinue;
            else
                _fg.CurrentFocus = btnStart;

            currentButton = _fg.CurrentFocus;
            getDesiredAngle();
            // Making the current angle equal the target shows the wheel already turned, with no
            // animation or sound when the screen opens.
            currentAngle = desitedAngle;

            btnStart.renderObject.rotation =         (float)desitedAngle;
            btnOptions.renderObject.rotation =      (float)desitedAngle + angleOffset;
            btnAwards_Buy.renderObject.rotation =   (float)desitedAngle + 2 * angleOffset;
            btnQuit.renderObject.rotation =         (float)desitedAngle + 3 * angleOffset;
            btnMore.renderObject.rotation =         (float)desitedAngle + 4 * angleOffset;
            btnContinue.renderObject.rotation =     (float)desitedAngle + 5 * angleOffset;

            SoundManager.playBGM("M_Menu");

            if (GameData.DEMO)
                btnAwards_Buy.SetGraphics("ui/UI_StartMenuXML", "Buy");
            else
                btnAwards_Buy.SetGraphics("ui/UI_StartMenuXML", "Awards");


            if (GameData.NewGame)
                btnContinue.Enabled = false;
            else
                btnContinue.Enabled = true;
        }

        public override void update()
        {
            // LEAVES A
            tA += (Math.Sin(GameData.totalTime / 600) + 1.2) * GameData.elapsedTime;
            // tA grows at sin(totalTime/600)+1.2 times the frame time, a factor between 0.2 and
            // 2.2. The phase therefore always moves forward at a varying speed, while the sway
            // stays within ±0.05 radians.
            leavesA.renderObject.rotation = (float)(Math.Sin(tA / 800) * 0.05);

            // LEAVES B
            tB += (Math.Cos(GameData.totalTime / 800) + 0.6) * GameData.elapsedTime;
            // tB's factor, cos(totalTime/800)+0.6, ranges from -0.4 to 1.6. This phase now and
            // then runs backward, which keeps the two leaves out of step.
            leavesB.renderObject.rotation = (float)(Math.Sin(tB / 500) * 0.05);

            
            // Bumper presses on the primary controller step the focus group's X index by one in
            // each direction.
            if (GameInput.PrimaryInput.LeftBumper.pressed)
            {
                focusGroup.IncrementIndex_X(-1);
            }

            if (GameInput.PrimaryInput.RightBumper.pressed)
            {
                focusGroup.IncrementIndex_X(1);
            }


            // ROTATOR
            if (_fg.CurrentFocus != currentButton)
            {
                // The target is recomputed only when focus changes, so between changes the wheel
                // keeps easing toward one fixed angle.
                currentButton = _fg.CurrentFocus;
                getDesiredAngle();
            }

            if (currentAngle != desitedAngle)
            {
                // The null check starts the sound once per turn rather than on every frame.
                if (stoneRotation == null) stoneRotation = SoundManager.playSound("FX_Menu_mainRotate");

                // Utils.adjustAngleToTargetByAmount is given a step of 0.02. Each button is then
                // redrawn at the new angle plus its own multiple of π/3.
                currentAngle = Utils.adjustAngleToTargetByAmount(currentAngle, desitedAngle, 0.02);

                btnStart.renderObject.rotation =        (float)currentAngle;
                btnOptions.renderObject.rotation =      (float)currentAngle + angleOffset;
                btnAwards_Buy.renderObject.rotation =   (float)currentAngle + 2 * angleOffset;
                btnQuit.renderObject.rotation =         (float)currentAngle + 3 * angleOffset;
                btnMore.renderObject.rotation =         (float)currentAngle + 4 * angleOffset;
                btnContinue.renderObject.rotation =     (float)currentAngle + 5 * angleOffset;
            }
            else
            {
                // Reaching the target stops and drops the sound, so the next turn starts a fresh
                // one.
                if (stoneRotation != null) stoneRotation.Stop();
                stoneRotation = null;
            }

            
            // DEMO
            if (GameData.DEMO &&    btnAwards_Buy.spritesheetKey != "Buy")
                btnAwards_Buy.SetGraphics("ui/UI_StartMenuXML", "Buy");

            else if (!GameData.DEMO && btnAwards_Buy.spritesheetKey != "Awards")
                btnAwards_Buy.SetGraphics("ui/UI_StartMenuXML", "Awards");


            // The DEMO check above compares spritesheetKey first, so SetGraphics runs only when
            // the mode and the shown graphic disagree, as when DEMO changes while the menu is
            // open.
            base.update();
        }


        /// <summary>
        /// Turns the focused button's second index into the angle that brings that button to
        /// rotation 0. For example, index 2 gives -2π/3, and that button's rotation becomes -2π/3 +
        /// 2·π/3 = 0. Indices 4 and 5 get 2π/3 and π/3 instead of -4π/3 and -5π/3, landing at 2π,
        /// the same spot. A null button leaves the target unchanged, and an index array of another
        /// length resets it to 0.
        /// </summary>
        public void getDesiredAngle()
        {
            if (currentButton == null) return;
            int[] index = _fg.GetIndex(currentButton);

            if (index.Length == 2)
            {
                if (index[1] < 4)
                {
                    desitedAngle = -Math.PI / 3 * index[1];
                }
                else
                {
                    desitedAngle = Math.PI / 3 * (6 - index[1]);
                }
            }
            else
            {
                desitedAngle = 0;
            }
        }


        /// <summary>
        /// With an existing game, a snapshot is taken and the confirmation screen gets a title plus
        /// an anonymous object naming the ShowScreen method, GameData.ui and the arguments.
        /// Together these describe the call ShowScreen(PlayersSelect, true, false). A new game goes
        /// straight to PlayersSelect.
        /// </summary>
        public void handleStart()
        {
            if (!GameData.NewGame)
            {
                EngineCore.doSnapshot();
                GameData.ui.ShowScreen(UI.MenuScreen.Confirmation, new {
                                title = "YOUR SAVE FILE WILL BE ERASED",
                                method = GameData.ui.GetType().GetMethod("ShowScreen"),
                                obj = GameData.ui,
                                param = new object[] { UI.MenuScreen.PlayersSelect, true, false } });
            }
            else
                GameData.ui.ShowScreen(UI.MenuScreen.PlayersSelect);
        }


        public void handleOptions()
        {
            // Start is passed along with Options, then the retrieved Options screen's focus group
            // gets the primary controller as its SpecifiedController.
            GameData.ui.ShowScreen(UI.MenuScreen.Options, UI.MenuScreen.Start);

            GameData.ui.RetrieveScreen(UI.MenuScreen.Options).focusGroup.SpecifiedController = GameInput.PrimaryInput;
        }


        public void handleAwards_Buy()
        {
            // In demo mode this button opens the market for the primary player's index instead of
            // the awards screen.
            if (GameData.DEMO)
                GameData.CallMarket(GameInput.PrimaryIndex);

            else
                GameData.ui.ShowScreen(UI.MenuScreen.Awards);
        }


        public void handleQuit()
        {
            MainGame.instance.Exit();
        }


        public void handleMore()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.More);
        }


        public void handleContinue()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.PlayersSelect);
        }


        public override void onClear()
        {
            // The rotation sound can still be playing if the screen is cleared mid-turn, so it is
            // stopped before the base clear.
            if (stoneRotation != null) SoundManager.stopSound(stoneRotation);

            base.onClear();
        }
    }
}
