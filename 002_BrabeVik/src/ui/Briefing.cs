/*
 * Runs the pre-battle briefing screen. onShow takes a LevelData and lays out the level title, the
 * captain and tip slabs, the skill-point counter and seven upgrade rows, deciding which parts
 * appear from GameData.NewGamePlus, GameData.CurrentLevel and PlayerStatus.TotalPlayers. It also
 * primes frame counters that update then counts down once per call: the multiplayer captain
 * reveal, a point-by-point skill tally, a one-by-one upgrade reveal on story level 1, and a
 * pulsing glow on the Enter Battle button. The tally and the level-1 reveal disable the focus
 * group: the tally re-enables it on New Game Plus or past level 1, and the reveal does so on level
 * 1 once it finishes. handleStart fires achievements, saves, passes the controller to the Story
 * and HowToPlay screens and then shows Story with the stored level data.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.file;
using DaldeRio.engineCore.particleSystem;

using BrabeVik.objects;
using BrabeVik.ui.elements;
using BrabeVik.effects;

using dataClasses;
using dataClasses.levelStructure;


namespace BrabeVik.ui
{
    public class Briefing : MenuScreen
    {
        /// <summary>
        /// Identifies buttons created through NewButton; Start is its only value.
        /// </summary>
        private enum Button
        {
            Start
        }
 
        /// <summary>
        /// All four decorations are created in the constructor but positioned only in onShow;
        /// briefingSlab2 is shown only on every third level.
        /// </summary>
        DecoEntity briefingSlab;
        DecoEntity briefingSlab2;
        DecoEntity pointsSlab;
        DecoEntity teamCaptainIcon;

        TextObject levelTitle;
        TextObject levelDescription;
        TextObject captainText;
        TextObject skillPoints;
        TextObject briefingSlab2Text;

        DaldeRio.engineCore.ui.Button startButton;
        DecoEntity startButtonEffect;

        /// <summary>
        /// Both particle systems are created anew on each onShow from
        /// ParticleDatabase.enemyExplosion and added to GameData.ui, so they are null until the
        /// first onShow with level data.
        /// </summary>
        ParticleBoss skillPointEffect;
        ParticleBoss teamCaptainEffect;

        private LevelData levelData = null;

        /// <summary>
        /// On story level 1, targetElement is the index of the next upgrade row to reveal, and
        /// delayCount counts update calls down from delayDuration (25) between reveals.
        /// </summary>
        private int targetElement = 0;
        private uint delayDuration = 25;
        private uint delayCount = 0;

        /// <summary>
        /// skillCount counts down skillDuration (10) update calls per tallied point; skillValue is
        /// the displayed number. It starts at SkillPoints minus lastPointsAdded, so with 5 points
        /// of which 3 are new the display goes 2, 3, 4, 5 over 30 updates.
        /// </summary>
        private uint skillDuration = 10;
        private uint skillCount = 0;
        private uint skillValue = 0;
        /// <summary>
        /// Public and static, so it can be set outside this screen; onShow reads it once and then
        /// resets it to 0, so a later showing starts the tally at the full total and ends it at
        /// once.
        /// </summary>
        public static int lastPointsAdded = 0; 
        private bool showSkillEffect = false;

        /// <summary>
        /// A signed int because showTeamCaptainEffect keeps decrementing it below zero: the burst
        /// fires once it is negative and the captain text appears at exactly -15.
        /// </summary>
        private int captainDuration = 90;
        private int captainCount = 0;

        /// <summary>
        /// Each name is passed to the UpgradeElement at the same index, and that index is also its
        /// focus-group index; index 6 gets special handling for multiplayer and in the level-1
        /// reveal.
        /// </summary>
        string[] upgradeReferences = new string[]{
            "BulletDamage",         // 0 - DAMAGE
            "BulletFlight",         // 1 - SPEED
            "CombinedFireRate",     // 2 - FIRE RATE
            "ShieldCooldown",       // 3 - SHIELD
            "SupportSystem",        // 4 - SUPPORT
            "Bomb",
            "TurretNumber"
        };

        /// <summary>
        /// Sized 7 to match upgradeReferences. t is the pulse phase of the start-button glow, kept
        /// in the range 0 to 1 by update.
        /// </summary>
        UpgradeElement[] upgradeElements = new UpgradeElement[7];
        float            t          = 0f;

        /// <summary>
        /// Builds every element once; positions that depend on the level and player state are
        /// assigned later in onShow.
        /// </summary>
        public Briefing()
            : base(8u, "ui/briefing_screen_bg")
        {
            this._disableBack = true;

            this.focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            briefingSlab                    = NewDeco(0, 0, "ui/UI_PrimaryXML", "BriefingSlab", 0.01f);
            briefingSlab.layer              = 0.5f;

            briefingSlab2                    = NewDeco(0, 0, "ui/UI_PrimaryXML", "BriefingSlab2", 0.01f);
            briefingSlab2.layer              = 0.5f;

            pointsSlab                      = NewDeco(0, 0, "ui/UI_PrimaryXML", "BriefingPointsSlab", 0.01f);
            pointsSlab.layer                = 0.5f;

            levelTitle                      = NewTextObject("", "font/Menu_30pt");
            levelDescription                = NewTextObject("", "font/Menu_14pt");
            levelDescription.TextboxWidth   = 415;

            captainText                     = NewTextObject("", "font/Menu_20pt");
            captainText.Color               = new Color(255, 195, 11);

            briefingSlab2Text               = NewTextObject("No penalties for refunding\npoints and trying different tactics", "font/Menu_20pt");
            briefingSlab2Text.Color         = new Color(255, 195, 11);

            teamCaptainIcon                 = NewDeco(0, 0, "ui/UI_PrimaryXML", "Summary_Crown");
            teamCaptainIcon.layer           = 0.3f;

            skillPoints                     = NewTextObject("0", "font/Menu_24pt");
            // Gold when points are available and brown when none are; update refreshes this
            // whenever no tally is running.
            skillPoints.Color               = (PlayerStatus.SkillPoints > 0) ? new Color(255, 195, 11) : new Color(64, 41, 21);
            skillPoints.Text                = PlayerStatus.SkillPoints.ToString();
            skillPoints.layer               = 0.3f;

            for (int i = 0; i < upgradeReferences.Length; i++)
            {
                // Rows are spaced 61 px apart below the points slab, so row 2 sits at UIFRAME.Top
                // + 60 + slab height + 5 + 122 + 28.
                upgradeElements[i]          = new UpgradeElement(183, (int)GameData.UIFRAME.Top + 60 + pointsSlab.renderObject.renderRect.Height + 5 + i * 61 + 28, upgradeReferences[i]);
                entities.Add(upgradeElements[i]);
                // Registers each row with the focus group using its list index.
                _fg.AddElementToIndex(upgradeElements[i], (uint)i, 0);
            }
            startButton                     = NewButton(0, 0, "ui/UI_PrimaryXML", "EnterBattle_Button", Button.Start, 7);
            startButton.layer               = 0.2f;

            startButtonEffect               = NewDeco(0, 0, "ui/UI_PrimaryXML", "UP_EnterBattle_Button", 0f);
            startButtonEffect.layer         = 0f;
            // Both origins are centred on the start button's rectangle, so the glow scales around
            // the button's centre and, sharing its position from onShow, stays centred over it.
            startButtonEffect.renderObject.origin.X = startButton.renderObject.origin.X = startButton.renderObject.renderRect.Width / 2;
            startButtonEffect.renderObject.origin.Y = startButton.renderObject.origin.Y = startButton.renderObject.renderRect.Height / 2;
        }

        /// <summary>
        /// The captain and tally animations run first each frame; the live skill-point text is
        /// written only when no tally is running, so it does not overwrite the counting display.
        /// </summary>
        public override void update()
        {
            base.update();

            showTeamCaptainEffect();
            showSkillPointAddition();

            // Once the tally is done, the counter follows PlayerStatus.SkillPoints directly and
            // shows the live value as points change.
            if (!showSkillEffect)
            {
                showElements();
                skillPoints.Color = (PlayerStatus.SkillPoints > 0) ? new Color(255, 195, 11) : new Color(64, 41, 21);
                skillPoints.Text = PlayerStatus.SkillPoints.ToString();
            }
            
            // t rises 0.02 per update and wraps after 50 calls; while the button is active the
            // glow grows from scale 1 to 1.15 and fades from gold to transparent on each cycle,
            // and otherwise it rests at full size in white with the phase reset.
            t += 0.02f;
            if (t >= 1.0f) t = 0f;

            if (startButton.currentState == DaldeRio.engineCore.ui.Button.ButtonState.Active)
            {
                startButtonEffect.renderObject.scale.X = startButtonEffect.renderObject.scale.Y = MathHelper.Lerp(1f, 1.15f, t);
                startButtonEffect.renderObject.color = Color.Lerp(Color.Gold, Color.Transparent, t);
            }
            else
            {
                startButtonEffect.renderObject.scale.X = startButtonEffect.renderObject.scale.Y = 1f;
                startButtonEffect.renderObject.color = Color.White;
                t = 0f;
            }   
        }

        /// <summary>
        /// Triggers achievement 3 when at least three upgrades are maxed and achievement 10 when
        /// everything is upgraded, then saves before leaving.
        /// </summary>
        public void handleStart()
        {
            if (PlayerStatus.UpgradesMaxed >= 3u)
                AchievementManager.TriggerAchievement(3u, "");

            if (PlayerStatus.FullyUpgraded())
                AchievementManager.TriggerAchievement(10u, "");

            FileManager.Save();

            // The controller is copied before Story is shown, so the story and tutorial screens
            // respond to the same controller that drove this briefing.
            GameData.ui.RetrieveScreen(UI.MenuScreen.Story).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_0).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_1).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_2).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_3).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;
            GameData.ui.RetrieveScreen(UI.MenuScreen.HowToPlay_4).focusGroup.SpecifiedController = this.focusGroup.SpecifiedController;

            GameData.ui.ShowScreen(BrabeVik.UI.MenuScreen.Story, this.levelData);

            // Cleared after handing the data to Story; the next onShow with a LevelData sets it
            // again.
            this.levelData = null;
        }

        /// <summary>
        /// When args is not a LevelData, everything after base.onShow is skipped and the layout and
        /// counters keep their previous state.
        /// </summary>
        public override void onShow(object args = null)
        {
            base.onShow(args);
            
            if (args == null || !(args is LevelData))
                return;

            // On every level only the specified controller moves focus.
            if (!GameData.NewGamePlus && GameData.CurrentLevel == 0)
                this.focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;
            else
                this.focusGroup.CurrentControlMode = FocusGroup.ControlMode.SPECIFIED;

            // Defaults to the primary input; this must happen before captainText is built, because
            // that text reads the controller's playerIndex.
            if (this.focusGroup.SpecifiedController == null)
                this.focusGroup.SpecifiedController = GameInput.PrimaryInput;

            LevelData data = args as LevelData;
            this.levelData = data;

            // Positions are offsets from GameData.UIFRAME. briefingSlab2 sits 243 px below
            // briefingSlab, and its text sits the same 243 px below captainText.
            briefingSlab.X          = briefingSlab2.X       = GameData.UIFRAME.Left + 15 + 696;
            briefingSlab.Y          = GameData.UIFRAME.Top + GameData.UIFRAME.Height * 0.5f - 167 - 92 + 21;
            briefingSlab2.Y         = briefingSlab.Y + 243;


            levelTitle.X            = (briefingSlab.X + 25) - 696;
            levelTitle.Y            = (briefingSlab.Y - 50) - 21;

            levelDescription.X      = briefingSlab.X + 25;
            levelDescription.Y      = briefingSlab.Y + 25;

            captainText.X           = briefingSlab.X + 125 - 110 - 25;
            captainText.Y           = briefingSlab.Y + 270 + 88 + 51 - 383;
            captainText.Align       = TextObject.Alignment.Center;
            captainText.TextboxWidth = 450;
            captainText.Text        = "Player " + base.focusGroup.SpecifiedController.playerIndex.ToString().ToUpper() + " is now\nTEAM CHIEFTAIN!\nHonor is yours to distribute points";

            briefingSlab2Text.X           = captainText.X;
            briefingSlab2Text.Y           = captainText.Y + 243;

            briefingSlab2Text.Align       = TextObject.Alignment.Center;
            briefingSlab2Text.TextboxWidth= 450;
            briefingSlab2Text.Text        = "No penalties for refunding\npoints and trying different tactics";

            teamCaptainIcon.X       = briefingSlab.X + 25 + 43 + 177 - 31;
            teamCaptainIcon.Y       = briefingSlab.Y + 250 + 37 + 88 - 210;

            levelTitle.Text         = data.LevelTitle;

            pointsSlab.X            = GameData.UIFRAME.Right - pointsSlab.renderObject.renderRect.Width - 533;
            pointsSlab.Y            = GameData.UIFRAME.Top + 65 + 29;
            startButtonEffect.X     = startButton.X = 1094;
            startButtonEffect.Y     = startButton.Y = 597;


            skillPoints.X           = pointsSlab.X + pointsSlab.renderObject.renderRect.Width - 85;
            skillPoints.Y           = pointsSlab.Y + 8;


            System.Diagnostics.Debug.WriteLine("TOTALPLAYERS: {0}", PlayerStatus.TotalPlayers);
            // Row 6 is enabled here first; later branches may hide it for story levels 0 and 1 or
            // disable it for multiplayer.
            this.upgradeElements[6].Enabled = true;

            Level.ClearLevel();

            // The tip slab shows when the next level number is a multiple of 3, for example
            // CurrentLevel 2, 5 or 8.
            briefingSlab2.Visible           = briefingSlab2Text.Visible = (GameData.CurrentLevel + 1) % 3 == 0;


            // Hidden here so that showTeamCaptainEffect can reveal them in sequence.
            briefingSlab.Visible            = captainText.Visible = teamCaptainIcon.Visible = false;

            // captainCount is primed only for multiplayer; with one player showTeamCaptainEffect
            // returns before using it.
            if (PlayerStatus.TotalPlayers != 1u)
                captainCount                = captainDuration;


            // Defaults specific to Story mode starting on level 0
            if (!GameData.NewGamePlus)
            {
                // On story levels 0 and 1 the points display and all rows start hidden; from level
                // 2 onward this branch leaves row visibility as it was.
                if (GameData.CurrentLevel < 2)
                {
                    pointsSlab.Visible      = skillPoints.Visible = false;

                    foreach (var i in upgradeElements)
                        i.Enabled = i.Visible = false;
                }

                if (GameData.CurrentLevel == 0)
                {
                    this.focusGroup.CurrentFocus    = this.startButton;
                }
                else 
                {
                    this.focusGroup.CurrentFocus    = this.upgradeElements[0];
                }

                // Level 1 shows the counter at "0", locks focus and primes the reveal so that the
                // first row appears after 25 updates.
                if (GameData.CurrentLevel == 1)
                {
                    pointsSlab.Visible      = skillPoints.Visible = true;
                    skillPoints.Text        = "0";
                    this.focusGroup.Enabled = false;

                    delayCount              = delayDuration;
                    targetElement           = 0;
                    
                }
            }
            else
            {
                // New Game Plus always shows and enables every row, with focus on the first one.
                foreach (var i in upgradeElements)
                    i.Enabled = i.Visible = true;

                this.focusGroup.CurrentFocus    = this.upgradeElements[0];
            }

            // With several players, row 6 is disabled and decreaseLevel is called until it returns
            // false, stripping that upgrade back down.
            if (PlayerStatus.TotalPlayers > 1)
            {
                this.upgradeElements[6].Enabled = false;
                while (this.upgradeElements[6].GetUpgrade().decreaseLevel()) { }
            }

            // Starts the tally when there are points: the counter turns brown, focus is locked and
            // showSkillEffect also holds back showElements, so on level 1 the row reveal waits for
            // the tally to finish.
            if (PlayerStatus.SkillPoints != 0)
            {
                skillPoints.Color       = new Color(64, 41, 21);
                skillCount              = skillDuration;
                skillValue              = (uint)((uint)PlayerStatus.SkillPoints - lastPointsAdded);
                this.focusGroup.Enabled = false;
                showSkillEffect         = true;
            }
            lastPointsAdded = 0;

            // spawnsPerSecond 0 means particles come only from explicit burst calls; the emitter
            // is a 1 px-high strip as wide as the crown icon, and particles live 12 to 15.
            teamCaptainEffect                       = ParticleDatabase.enemyExplosion();
            teamCaptainEffect.X                     = teamCaptainIcon.X - teamCaptainIcon.renderObject.renderRect.Width / 2;
            teamCaptainEffect.Y                     = teamCaptainIcon.Y;
            teamCaptainEffect.colorStart            = new Color(255, 195, 11);
            teamCaptainEffect.colorEnd              = Color.Transparent;
            teamCaptainEffect.Width                 = (uint)teamCaptainIcon.renderObject.renderRect.Width;
            teamCaptainEffect.Height                = 1;
            teamCaptainEffect.spawnsPerSecond       = 0;
            teamCaptainEffect.lifeMin               = 12;
            teamCaptainEffect.lifeMax               = 15;
            teamCaptainEffect.fade                  = false;
            teamCaptainEffect.particleLayer         = 0.1f;
            GameData.ui.add(teamCaptainEffect);



            // A 60 by 30 emitter over the counter that receives a 5-particle burst for each
            // tallied point.
            skillPointEffect                        = ParticleDatabase.enemyExplosion();
            skillPointEffect.X                      = skillPoints.X;
            skillPointEffect.Y                      = skillPoints.Y;
            skillPointEffect.colorStart             = new Color(255, 195, 11);
            skillPointEffect.colorEnd               = Color.Transparent;
            skillPointEffect.Width                  = 60;
            skillPointEffect.Height                 = 30;
            skillPointEffect.spawnsPerSecond        = 0;
            skillPointEffect.particleLayer          = 0.1f;
            GameData.ui.add(skillPointEffect);
        }

        /// <summary>
        /// Skipped for one player and for story level 0. Otherwise it shows the slab and counts
        /// down from 90: on the 91st call the count turns negative, which starts the effect, bursts
        /// 100 particles and shows the crown, and on the 105th call (count -15) the text appears
        /// and the effect is killed.
        /// </summary>
        private void showTeamCaptainEffect()
        {
            if (PlayerStatus.TotalPlayers == 1u || (!GameData.NewGamePlus && GameData.CurrentLevel == 0))
                return;

            briefingSlab.Visible = true;
            captainCount--;

            if (captainCount < 0)
            {
                if (!captainText.Visible)
                {
                    if (!teamCaptainEffect.spawning)
                    {
                        teamCaptainEffect.start();
                        teamCaptainEffect.burst(100);
                        teamCaptainIcon.Visible = true;
                    }

                    if (captainCount == -15)
                    {
                        captainText.Visible = true;
                        teamCaptainEffect.kill();
                    }
                }
            }
        }

        /// <summary>
        /// Each time skillCount reaches 0 the display rises by one, turns gold, plays the tally
        /// sound and bursts particles; once it reaches PlayerStatus.SkillPoints the effect stops
        /// and focus returns except on story levels 0 and 1, where showElements handles level 1.
        /// </summary>
        private void showSkillPointAddition()
        {
            if (showSkillEffect)
            {
                if (!skillPointEffect.spawning)
                {
                    skillPointEffect.start();
                }

                if (skillValue < PlayerStatus.SkillPoints)
                {
                    skillCount--;
                    if (skillCount == 0)
                    {
                        skillValue++;
                        skillPoints.Text = (skillValue).ToString();
                        skillPoints.Color = new Color(255, 195, 11);
                        skillCount = skillDuration;

                        SoundManager.playSound("FX_Menu_tallySkills");

                        skillPointEffect.burst(5);
                    }
                }
                else
                {
                    showSkillEffect = false;
                    skillPointEffect.kill();
                    if (GameData.NewGamePlus || GameData.CurrentLevel > 1)
                        this.focusGroup.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// Runs only on story level 1. One row is revealed every 25 updates, so all seven turns
        /// take 175 calls, and focus is enabled once targetElement passes the last row.
        /// </summary>
        private void showElements()
        {
            if (!GameData.NewGamePlus && GameData.CurrentLevel == 1)
            {
                if (targetElement < upgradeElements.Length)
                {
                    delayCount--;
                    if (delayCount == 0)
                    {

                        // Row 6 is revealed only for a single player, but its turn still uses up
                        // one delay slot.
                        if (targetElement != 6 || (targetElement == 6 && PlayerStatus.TotalPlayers == 1u))
                        {
                            upgradeElements[targetElement].Visible = upgradeElements[targetElement].Enabled = true;
                        }

                        delayCount = delayDuration;
                        targetElement++;
                    }
                }
                else
                    this.focusGroup.Enabled             = true;
            }
        }
    }
}
