/*
 * Runs the opening splash: the title art, then the logo, then a "Press ... to begin" prompt fade
 * in on a timer. Meanwhile the screen waits for any gamepad, or the keyboard when the XBOX flag is
 * off, to press A or Start. The first such input becomes the primary player; update records it in
 * GameInput and FileManager and starts the engine's load. Once FileManager reports that loading
 * has finished, it shows the Start menu. With the XBOX flag on, the chosen pad must belong to a
 * signed-in gamer, and a sign-in is requested for it otherwise.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.file;
using BrabeVik.data;
using BrabeVik.objects;

namespace BrabeVik.ui
{
    public class GameLogo : MenuScreen
    {
        #region PROPERTIES
        DecoEntity logo;
        DecoEntity title;
        TextObject actionLeft;
        TextObject actionMiddle;
        TextObject actionRight;
        DecoEntity actionIcon0;
        DecoEntity actionIcon1;

        /// <summary>
        /// Clock advanced by GameData.elapsedTime; starting at -500 keeps everything transparent
        /// for the first 500 units. Timeline: title 0 to 1000, logo 1000 to 1900, prompt 4000 to
        /// 4500.
        /// </summary>
        double time = -500;
        double titleFadeInTime = 1000;
        double logoFadeDelay = 1000;
        double logoFadeInTime = 900;
        double textFadeDelay = 4000;
        double textFadeInTime = 500;

        /// <summary>
        /// Set once the primary player's load has been started, so that setup runs a single time.
        /// </summary>
        bool primarySelected = false;
        /// <summary>
        /// The pad or keyboard that pressed to begin; null while still waiting.
        /// </summary>
        PlayerInput primaryPlayer = null;
        #endregion

        public GameLogo()
            : base(0)
        {
            ContentType = Content.MENU;

            _disableBack = true;
            _disposeOnClear = true;
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.PRIMARY_ONLY;

            logo = NewDeco(0, 0, "ui/gameLogo", null);
            logo.X = (GameData.UIFRAME.Width - logo.renderObject.renderRect.Width) / 2;
            logo.Y = (GameData.UIFRAME.Height - logo.renderObject.renderRect.Height) / 2;
            logo.renderObject.color = Color.Transparent;
            logo.renderObject.layerOffset = 0.2f;

            title = NewDeco(0, 0, "ui/gameLogo_text", null);
            title.X = (GameData.UIFRAME.Width - title.renderObject.renderRect.Width) / 2;
            // Centred like the logo, then raised by 197.
            title.Y = (GameData.UIFRAME.Height - title.renderObject.renderRect.Height) / 2 - 100 - 97;
            title.renderObject.color = Color.Transparent;

            actionLeft = NewTextObject("Press", "font/Menu_20pt", 0, 0);
            // With the XBOX flag on, the middle word is empty and both it and the second icon are
            // hidden below, leaving a single-button prompt.
            actionMiddle = NewTextObject((GameData.XBOX ? "" : "or"), "font/Menu_20pt", 0, 0);
            actionRight = NewTextObject("to begin", "font/Menu_20pt", 0, 0);
            actionIcon0 = NewDeco(0, 0, Content.UIPRIMARY, "StartButtonGraphic");
            actionIcon1 = NewDeco(0, 0, Content.UIPRIMARY, "EnterButton");

            actionLeft.Y = actionMiddle.Y = actionRight.Y = GameData.UIFRAME.Bottom - 25 - (actionLeft.Height / 2);
            actionIcon0.Y = GameData.UIFRAME.Bottom - 25 - (actionIcon0.renderObject.renderRect.Height / 2);
            actionIcon1.Y = GameData.UIFRAME.Bottom - 25 - (actionIcon1.renderObject.renderRect.Height / 2);
            actionLeft.Color = actionMiddle.Color = actionRight.Color = actionIcon0.renderObject.color = actionIcon1.renderObject.color = Color.Transparent;
            if(GameData.XBOX)
                actionMiddle.Visible = actionIcon1.Visible = false;

            deco.Add(logo);
            deco.Add(title);
        }

        public override void onShow(object args = null)
        {
            time = -500;
            
            base.onShow(args);

            // c is the row's total width with d = 5 between pieces, and the row starts at the
            // centre minus half of c. Example: widths 60, 30 and 80 with the XBOX flag on give c =
            // 180, so "Press" starts 90 left of centre.
            float d = 5;
            float c;
            if (GameData.XBOX)
            {
                c = actionLeft.Width + d + actionIcon0.renderObject.renderRect.Width + d + actionRight.Width;
                actionLeft.X = GameData.UIFRAME.Center.X - (c / 2);
                actionIcon0.X = actionLeft.X + actionLeft.Width + d;
                actionRight.X = actionIcon0.X + actionIcon0.renderObject.renderRect.Width + d;
            }
            else
            {
                c = actionLeft.Width + d + actionIcon0.renderObject.renderRect.Width + d + actionMiddle.Width + d + actionIcon1.renderObject.renderRect.Width + d + actionRight.Width;
                actionLeft.X = GameData.UIFRAME.Center.X - (c / 2);
                actionIcon0.X = actionLeft.X + actionLeft.Width + d;
                actionMiddle.X = actionIcon0.X + actionIcon0.renderObject.renderRect.Width + d;
                actionIcon1.X = actionMiddle.X + actionMiddle.Width + d;
                actionRight.X = actionIcon1.X + actionIcon1.renderObject.renderRect.Width + d;
            }
        }

        public override void update()
        {
            Color c, c1, c2;

            // Until time passes 0, all three groups stay transparent.
            if (time <= 0)
            {
                c2 = Color.Transparent;
                c = Color.Transparent;
                c1 = Color.Transparent;
            }
            else
            {
                if (time > logoFadeDelay)
                {
                    if (time - logoFadeDelay <= logoFadeInTime)
                        c2 = Color.Lerp(Color.Transparent, Color.White, (float)((time - logoFadeDelay) / logoFadeInTime));
                    else
                        c2 = Color.White;
                }
                else
                    c2 = Color.Transparent;

                if (time > textFadeDelay)
                {
                    if (time - textFadeDelay <= textFadeInTime)
                        c1 = Color.Lerp(Color.Transparent, Color.White, (float)((time - textFadeDelay) / textFadeInTime));
                    else
                        c1 = Color.White;
                }
                else
                    c1 = Color.Transparent;

                // The title has no delay and reaches full white at time 1000.
                if (time <= titleFadeInTime)
                    c = Color.Lerp(Color.Transparent, Color.White, (float)(time / titleFadeInTime));
                else
                    c = Color.White;
            }

            logo.renderObject.color = c2;
            title.renderObject.color = c;
            actionLeft.Color = actionMiddle.Color = actionRight.Color = actionIcon0.renderObject.color = actionIcon1.renderObject.color = c1;

            // Proceeds only when a player has been chosen and, with the XBOX flag on, that pad's
            // gamer is signed in.
            if (primaryPlayer != null && (!GameData.XBOX || GameData.LoggedInGamer(primaryPlayer.playerIndex)))
            {
                // Checked before the setup block, so the screen never changes in the same update
                // that starts the load; it waits for a later update where FileManager is no longer
                // loading.
                if (primarySelected)
                {
                    if (!FileManager.loading)
                        nextScreen();
                }
                if (!primarySelected)
                {
                    GameInput.PrimaryInput = primaryPlayer;
                    // With the XBOX flag off, the primary index is always 0, whichever input was
                    // chosen.
                    GameInput.PrimaryIndex = (GameData.XBOX) ? primaryPlayer.playerIndex : 0;

                    FileManager.playerIndex = GameInput.PrimaryIndex;

                    GameData.engine.InitializeLoad();

                    primarySelected = true;
                }
            }
            else if (primaryPlayer != null)
            {
                // An unsigned chosen pad is dropped on the next update, so the player must press
                // again after signing in.
                primaryPlayer = null;
            }
            else
            {
                // Pads are checked in order 1 to 4, then the keyboard. CheckInput ignores the rest
                // once one is chosen, so the earliest in this order wins a same-frame press.
                CheckInput(GameInput.PlayerGamePad1);
                CheckInput(GameInput.PlayerGamePad2);
                CheckInput(GameInput.PlayerGamePad3);
                CheckInput(GameInput.PlayerGamePad4);
                
                if(!GameData.XBOX)
                    CheckInput(GameInput.PlayerKeyboard);
            }

            // Advanced after the colours are set, so each update shows the state for the time at
            // its start.
            time += GameData.elapsedTime;

            base.update();
        }

        public override void onClear()
        {
            base.onClear();

            // Unloads the MENU content set as this screen's type in the constructor.
            AssetLoader.Unload(ContentType);
        }

        void nextScreen()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.Start, null, false);
        }

        void CheckInput(PlayerInput input)
        {
            // Does nothing once a primary input exists or a player is already chosen.
            if (GameInput.PrimaryInput != null || primaryPlayer != null)
                return;

            if (input.A.pressed || input.Start.pressed)
            {
                primaryPlayer = input;

                if (GameData.XBOX && !GameData.LoggedInGamer(input.playerIndex))
                {
                    GameData.SignInPlayer(input.playerIndex);
                }
            }
        }
    }
}
