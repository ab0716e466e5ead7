/*
 * Plays a looping tutorial scene: an enemy sprite pair falls 5 units per update, and each time it
 * passes Y 450 it registers one hit. The first hit bursts the explosion and removes the shield,
 * hits 2 and 3 do the same but empty a health icon, and the fourth empties the last icon, greys
 * the icons and back panel, and shows GAME OVER. A hit also hides the enemy until it passes 800,
 * when it respawns at 125. After the fourth hit, time accumulates until it exceeds 5000 and reset
 * restarts the scene. onShow must run before update, because it creates the explosion that update
 * uses.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.particleSystem;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.sound;

using BrabeVik.ui.elements;
using BrabeVik.effects;
using BrabeVik.objects;

namespace BrabeVik.ui
{
    public class HowToPlay_2: HowToPlay
    {
        DecoEntity back;
        Entity Shields, Health, Enemy_TOP, Enemy_BOTTOM, HP_0, HP_1, HP_2;
        TextObject GAMEOVER;

        ParticleBoss explosion;

        /// <summary>
        /// hits counts from 0 to 4, and hit latches so that one pass below 450 counts only once.
        /// </summary>
        int hits = 0;
        double time = 0;
        bool hit = false;
        public HowToPlay_2() : base()
        {
            NewDeco(233, 122, "ui/UI_TutorialXML", "HowToPlay_3_Text", -1);
            back = NewDeco(535, 120, "ui/UI_TutorialXML", "HowToPlay_3_Back", -1);
            back.layer = 0.25f;

            Enemy_TOP = new Entity();
            Enemy_TOP.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/EnemiesXML", "e_straight_1_o"));
            Enemy_TOP.layer = 0.1f;
            Enemy_TOP.Visible = false;
            
            Enemy_BOTTOM = new Entity();
            Enemy_BOTTOM.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/EnemiesXML", "e_straight_1_c"));
            Enemy_BOTTOM.layer = 0.12f;
            Enemy_BOTTOM.renderObject.color = GameData.ColorRef[0];
            Enemy_BOTTOM.Visible = false;

            Shields = new Entity();
            Shields.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("effects/shield", "SHIELD"));
            Shields.X = 537; Shields.Y = 515; Shields.layer = 0.05f;
            Shields.renderObject.scale.X = 49;
            Shields.renderObject.scale.Y = 0.75f;


            GAMEOVER = NewTextObject("GAME OVER", "font/Menu_30pt", 780, 300);
            GAMEOVER.X -= GAMEOVER.HalfWidth;
            GAMEOVER.Color = Color.White;
            GAMEOVER.Visible = false;

            HP_0 = new Entity(863, 535);
            HP_0.layer = 0f;

            HP_1 = new Entity(887, 535);
            HP_1.layer = 0f;

            HP_2 = new Entity(911, 535);
            HP_2.layer = 0f;
        }

        public override void  update()
        {
            if (hits < 4)
            {
                // The chained assignment keeps both enemy halves at the same height.
                Enemy_BOTTOM.Y = Enemy_TOP.Y += 5f;
                if (Enemy_TOP.Y > 450)
                {
                    if (!hit)
                    {
                        hits += 1;

                        // The fourth hit shows GAME OVER instead of an explosion.
                        if (hits != 4)
                        {
                            explosion.X = Enemy_TOP.X;
                            explosion.Y = Enemy_TOP.Y;
                            explosion.burst(20);
                        }
                        

                        if (hits == 2)
                            HP_2.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_EMPTY"));
                        if (hits == 3)
                            HP_1.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_EMPTY"));
                        if (hits == 4)
                        {
                            HP_0.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_EMPTY"));
                            HP_0.renderObject.color = HP_1.renderObject.color = HP_2.renderObject.color = back.renderObject.color = new Color(50, 50, 50, 255);
                            GAMEOVER.Visible = true;
                        }
                    }
                    // These run on every update between 450 and 800. At 5 units per update, the
                    // enemy stays hidden for about 70 updates.
                    hit = true;
                    Shields.Visible = false;
                    Enemy_TOP.Visible = Enemy_BOTTOM.Visible = false;
                }
                // Once the enemy falls past 800, the latch is cleared and the enemy reappears at
                // the top for another pass.
                if (Enemy_TOP.Y > 800)
                {
                    hit = false;
                    Enemy_BOTTOM.Y = Enemy_TOP.Y = 125;
                    Enemy_TOP.Visible = Enemy_BOTTOM.Visible = true;
                }

            }
            else
            {
                // The GAME OVER state holds until time exceeds 5000, then the scene restarts.
                time += GameData.targetElapsedTime;
                if (time > 5000) { reset(); }
            }

            base.update();

        }

        /// <summary>
        /// Restores the opening state: latch and counters cleared, shield and enemy shown at (748,
        /// 125), all icons full and untinted.
        /// </summary>
        public void reset()
        {
            hit = false;
            hits = 0;
            time = 0;
            Shields.Visible = true;
            Enemy_TOP.Visible = Enemy_BOTTOM.Visible = true;
            Enemy_BOTTOM.X = Enemy_TOP.X = 748; 
            Enemy_BOTTOM.Y = Enemy_TOP.Y = 125;

            HP_0.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_FULL"));
            HP_1.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_FULL"));
            HP_2.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("ui/hud/healthXML", "HEALTH_FULL"));

            GAMEOVER.Visible = false;
            back.renderObject.color = HP_0.renderObject.color = HP_1.renderObject.color = HP_2.renderObject.color = Color.White;
        }

        /// <summary>
        /// Builds the explosion for this showing, tinted from the first reference colour to black.
        /// Setting spawnsPerSecond to 0 means it emits only through burst.
        /// </summary>
        public override void onShow(object args = null)
        {
            explosion = ParticleDatabase.enemyExplosion();
            explosion.colorStart = GameData.ColorRef[0];
            explosion.colorEnd = Color.Black;
            explosion.spawnsPerSecond = 0;
            explosion.particleLayer = 0.1f;

            ((World)GameData.ui).add(Enemy_TOP);
            ((World)GameData.ui).add(Enemy_BOTTOM);
            ((World)GameData.ui).add(Shields);
            ((World)GameData.ui).add(explosion);

            ((World)GameData.ui).add(HP_0);
            ((World)GameData.ui).add(HP_1);
            ((World)GameData.ui).add(HP_2);

            explosion.start();

            // reset runs after the entities are added and before the base class shows the page.
            reset();

            base.onShow(args);

            tutSound = SoundManager.playSound("Tutorial_Screen3");
        }

        /// <summary>
        /// Hides both enemy halves before the base clears the screen.
        /// </summary>
        public override void onClear()
        {
            Enemy_TOP.Visible = false;
            Enemy_BOTTOM.Visible = false;
            base.onClear();
        }

        /// <summary>
        /// Passes the next page index (3) along with its screen; the previous page below is 1.
        /// </summary>
        protected override void NEXTPAGE()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_3, 3);
            base.NEXTPAGE();
        }

        protected override void PREVIOUSPAGE()
        {
            GameData.ui.ShowScreen(UI.MenuScreen.HowToPlay_1, 1);
           
            base.PREVIOUSPAGE();
        }
    }
}
