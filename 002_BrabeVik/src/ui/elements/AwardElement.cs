/*
 * Shows one achievement, found by id, as a button in the awards list. It uses the LockedAward
 * sprite with a centred name label below it. Data fetches the achievement again from
 * AchievementManager on every access. When added, a secret achievement that is not yet achieved
 * shows "??????" and is disabled, and any other achievement shows its name and is enabled. An
 * achieved one switches to the Award sprite. render draws the label after the button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;

namespace BrabeVik.ui.elements
{
    public class AwardElement : Button
    {
        private uint _id;

        public uint ID { get { return _id; } }

        TextObject _label;

        public AwardElement(uint id) : base(0, 0, "ui/UI_PrimaryXML", "LockedAward", true)
        {
            _id = id;
            layer = .2f;

            // The label starts with the real name even for secret achievements, and added
            // overwrites it.
            _label = new TextObject(Data.Name, "font/Menu_14pt", this);
            _label.Align = TextObject.Alignment.Center;

            _label.TextboxWidth = 160;

            // The label is centred by lining up its half-width with the button's, within a
            // 160-wide text box, 135 units down.
            _label.X = halfWidth - _label.HalfWidth;
            _label.Y = 135;
            _label.Layer = .1f;

            SFX_DOWN = "FX_Menu_buttonConfirm";
        }

        protected Achievement Data
        {
            get { return AchievementManager.GetAchievement(_id); }
        }

        public override void added()
        {
            base.added();

            // Because && binds tighter than ||, the name is hidden only when the achievement is
            // secret and not achieved.
            if (Data.Secret && Data.Achieved || !Data.Secret) _label.Text = Data.Name;
            else _label.Text = "??????";

            if (Data.Secret && Data.Achieved || !Data.Secret) Enabled = true;
            else Enabled = false;

            // Changing _key alone does not change the look; setSpriteSheet has to reload the
            // sprite.
            if (Data.Achieved)
            {
                _key = "Award";
                setSpriteSheet();
            }
        }

        public override void render()
        {
            base.render();
            _label.Render();
        }
    }
}
