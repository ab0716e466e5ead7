/*
 * A notification panel that shows an award has been unlocked. Show places it at the bottom centre
 * of the UI frame and puts the award's name in a one-line, 135 px centred box. render copies the
 * panel's current color onto both text lines each frame, then draws the panel, and draws nothing
 * while hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;

namespace BrabeVik.ui.elements
{
    public class AwardNotification : EngineNotification
    {
        private TextObject _unlocked;
        private TextObject _awardName;

        public AwardNotification() : base(0, 0, "ui/UI_PrimaryXML", "AwardNotification")
        {
            setHitboxTo(renderObject.renderRect);

            _unlocked = new TextObject("Award Unlocked", "font/Menu_12pt", this, 20, 25, .4f);
            _awardName = new TextObject("", "font/Menu_10pt", this, 20, 45, .4f);
            _awardName.TextboxWidth = 135;
            _awardName.Align = TextObject.Alignment.Center;
            _awardName.MaxLines = 1;
        }

        public override void Show(object args = null)
        {
            base.Show(args);

            X = GameData.UIFRAME.Center.X - halfWidth;
            Y = GameData.UIFRAME.Bottom - Height;


            // args is unboxed as a uint achievement id, so a null or a value of another type makes
            // the cast throw. The name is cut to fit 135 px.
            _awardName.Text = Utils.TruncateLine(AchievementManager.GetAchievement((uint)args).Name, _awardName.Font, 135);
        }

        public override void render()
        {
            if (!Visible) return;

            _unlocked.Color = renderObject.color;
            _unlocked.Render();

            _awardName.Color = renderObject.color;
            _awardName.Render();

            base.render();
        }
    }
}
