/*
 * Shows the end credits as a column of centred header and body text that starts below the UI frame
 * and drifts upward one unit per update, fading each line in once it is inside the frame and out
 * again near the top. The constructor builds the text objects once from the engine's credits data.
 * onShow restacks them below the frame each time the screen opens, so the sequence replays from
 * the start. A closing thank-you line trails the last credit, stops at the frame's vertical
 * centre, and after that the screen accepts a logged key sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using BrabeVik.data;
using BrabeVik.objects;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.input;

namespace BrabeVik.ui
{
    public class Credits : BasicMenu
    {
        const uint scroll_rate = 1;
        const uint alpha_padding = 100;
        /// <summary>
        /// One delegate instance, reused for every call in update.
        /// </summary>
        System.Action<TextObject> scroll = new System.Action<TextObject>(Scroll);
        /// <summary>
        /// Holds the header and then the body for each element, in data order. InitialPlacement
        /// walks it in the same order, so the two loops must stay in step.
        /// </summary>
        TextObject[] creditsText;
        CreditsData data;
        TextObject lastElement;
        TextObject thanks;

        /// <summary>
        /// Becomes true once the thank-you line reaches the centre; until then Start and the
        /// logged-key check are ignored. onShow resets it.
        /// </summary>
        bool cheatReady = false;

        public Credits()
            : base(0)
        {
            _useBg = false;
            focusGroup.CurrentControlMode = FocusGroup.ControlMode.PRIMARY_ONLY;

            entities.Add(_backPrompt);
            data = DaldeRio.engineCore.utils.AssetLoader.Load<CreditsData>("credits_data", AssetLoader.ContentType.Engine);

            List<TextObject> objs = new List<TextObject>();
            foreach (Section s in data.Sections)
            {
                foreach (InfoElement i in s.InfoElements)
                {
                    TextObject hTO = NewTextObject(i.Header, "font/Menu_20pt", 0, 0);
                    hTO.TextboxWidth = 600;
                    hTO.Align = TextObject.Alignment.Center;
                    hTO.X = GameData.UIFRAME.Center.X - hTO.HalfWidth;
                    objs.Add(hTO);

                    TextObject bTO = NewTextObject(i.Body, "font/Menu_14pt", 0, 0);
                    bTO.TextboxWidth = 600;
                    bTO.Align = TextObject.Alignment.Center;
                    bTO.X = GameData.UIFRAME.Center.X - bTO.HalfWidth;
                    objs.Add(bTO);
                }
            }

            creditsText = objs.ToArray();
            // Requires the data to yield at least one info element, since the final index is read
            // without a check.
            lastElement = creditsText[creditsText.Length - 1];

            thanks = NewTextObject("Thank you for playing Rise of the Ravager!", "font/Menu_30pt", 0, 0);
            thanks.X = GameData.UIFRAME.Center.X - thanks.HalfWidth;
        }

        private void InitialPlacement()
        {
            int top = GameData.UIFRAME.Bottom;

            for(int idx = 0, cnt = 0; idx < data.Sections.Length; idx++)
            {
                for(int idy = 0; idy < data.Sections[idx].InfoElements.Length; idy++)
                {
                    // Example: a header 24 tall placed at Bottom puts its body at Bottom + 29. The
                    // next header goes at the body's top plus its height plus 50, and each
                    // finished section adds a further 75.
                    creditsText[cnt].Y = top;
                    // Starts fully transparent so Scroll fades it in from alpha 0.
                    creditsText[cnt].Color = new Microsoft.Xna.Framework.Color(0, 0, 0, 0);

                    top += (int)creditsText[cnt].Height + 5;

                    ++cnt;

                    creditsText[cnt].Y = top;
                    creditsText[cnt].Color = new Microsoft.Xna.Framework.Color(0, 0, 0, 0);

                    top += (int)creditsText[cnt].Height + 50;

                    ++cnt;
                }

                top += 75;
            }

            // The thank-you line sits one frame height below the last credit, so it only appears
            // after that credit has scrolled about a full frame further.
            thanks.Y = lastElement.Y + GameData.UIFRAME.Height;
        }

        public override void onShow(object args = null)
        {
            cheatReady = false;

            InitialPlacement();

            base.onShow(args);
        }

        public override void update()
        {
            base.update();

            Array.ForEach<TextObject>(creditsText, scroll);

            // Once at or above the centre it is no longer scrolled, so it stays there with its
            // current colour.
            if (thanks.Y > GameData.UIFRAME.Center.Y)
                scroll(thanks);

            if (thanks.Y <= GameData.UIFRAME.Center.Y)
                cheatReady = true;

            if (!cheatReady)
                return;

            // Start turns on key logging and blocks the back action while a sequence is entered.
            if (focusGroup.InputPressed(GameInput.Key.Start))
                _disableBack = focusGroup.InputLogKeys = true;

            // A matching logged sequence grants the completion achievement and maximises the
            // player's upgrades, on each update where InputLogged reports a match.
            if(focusGroup.InputLogged(GameData.SQUID_CHEAT))
            {
                DaldeRio.engineCore.achievements.AchievementManager.TriggerAchievement((uint)Achievements.ACHIEVEMENT.GAME_COMPLETED, "");
                PlayerStatus.MaxUpgrade();
            }

            // After the ready point, back stays disabled exactly as long as key logging is on.
            _disableBack = focusGroup.InputLogKeys;
        }

        static void Scroll(TextObject t)
        {
            t.Y -= scroll_rate;

            byte c = t.Color.A;

            // Example: alpha climbs 0, 10, ... 250 and then clamps to 255, so a line takes 26
            // updates to fade fully in once it is between Top + alpha_padding and Bottom. Above
            // that band, or below the bottom, it drops by 10 per update.
            if (t.Y > GameData.UIFRAME.Bottom || t.Y < GameData.UIFRAME.Top + alpha_padding)
            {
                if (c > 0)
                    c = (byte)DaldeRio.engineCore.core.FP.clamp((float)(c - 10), 0, 255);
            }
            else
            {
                if (c < 255)
                    c = (byte)DaldeRio.engineCore.core.FP.clamp((float)(c + 10), 0, 255);
            }

            // All four channels take the same value, giving a fade that tracks alpha.
            t.Color = new Microsoft.Xna.Framework.Color(c, c, c, c);
        }
    }
}
