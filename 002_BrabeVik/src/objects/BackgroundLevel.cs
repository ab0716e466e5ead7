/*
 * A world for one parallax background layer. It draws an optional sprite sheet, places background
 * turrets at given points and, if enabled, now and then spawns background enemies, all tinted and
 * scaled by the layer's color and scale. update runs the base world only for whole units of an
 * accumulated time scale, so each layer can run slower or faster than the engine. The BACKGROUND2
 * sky layer instead gets two smoke emitters, no random enemies, and a 20-second pre-run in begin,
 * so its smoke is already spread out when play starts.
 */
using Microsoft.Xna.Framework;
using System;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.particleSystem;

namespace BrabeVik.objects
{
    public class BackgroundLevel : World
    {
        Color spawnColor;
        float SpawnScale, TimeScale;
        SpriteSheet background;
        /// <summary>
        /// Fractional count of pending world updates, fed by TimeScale each frame.
        /// </summary>
        float updateTime = 0;

        Point[] TurretLocations = null;
        bool UseEnemies = true;

        bool FINAL_BACK = false;

        public BackgroundLevel(Color layerColor, float scale, float timeScale, SpriteSheet Background, bool useEnemies = true, Point[] turretLocations = null)
        {
            spawnColor = layerColor;
            SpawnScale = scale;
            TimeScale = timeScale;
            background = Background;
            TurretLocations = turretLocations;
            UseEnemies = useEnemies;
        }

        public override void begin()
        {

            if (background != null)
            {
                // The layer is recognised only by this exact sheet path and key.
                if (background.Path == "backgrounds/BACKGROUND2" && background.Key == "BACKGROUND_SKY")
                {
                    FINAL_BACK = true;
                    ParticleBoss b;
                    b = effects.ParticleDatabase.FINALSTAGE_backgroundSmokeEffect();
                    b.X = 750;
                    b.Y = 700;
                    b.start();
                    add(b);
                    b = effects.ParticleDatabase.FINALSTAGE_backgroundSmokeEffect();
                    b.X = 1100;
                    b.Y = 680;
                    // The second plume is three times larger and faster, turned by π/8 and lives
                    // for 300.
                    b.scaleInitialMin *= 3.00f;
                    b.scaleInitialMax *= 3.00f;
                    b.velocityAngleMin += (Math.PI / 8);
                    b.velocityAngleMax += (Math.PI / 8);
                    b.velocityMin *= 3.0f;
                    b.velocityMax *= 3.0f;
                    b.particleLayer = 0.2f;
                    b.lifeMin = b.lifeMax = 300;
                    b.start();
                    add(b);                    
                }


                // The background picture is a plain entity on layer 1, owned by this world.
                Entity d = new Entity();
                d.ContentType = AssetLoader.ContentType.Misc;
                d.renderObject.useSpriteSheet(background);
                d.layer = 1f;
                add(d);
            }

            if (TurretLocations != null)
            {
                foreach (Point p in TurretLocations)
                {
                    add(new objects.BackgroundTurret(spawnColor, SpawnScale, p.X, p.Y));
                }
            }

            // Runs after all emitters and turrets are added, so the pre-run simulates them too.
            if (FINAL_BACK)
                virtualRun(20 * 1000);

            base.begin();
        }

        public void virtualRun(double runTime)
        {
            // Each step subtracts one engine frame time and runs a full preUpdate and update; with
            // 16.67 ms frames, 20,000 ms gives about 1,201 steps. Each update still goes through
            // the TimeScale accumulator, so a layer with 0.25 gets about 300 world updates.
            while (runTime >= 0)
            {
                runTime -= GameData.elapsedTime;
                preUpdate();
                update();
            }
        }

        public override void end()
        {
            // Removes everything on end, so the next begin builds the layer from scratch.
            removeAll();
            base.end();
        }

        public override void update()
        {
            // With TimeScale 0.4 the sum reaches 1.2 on the third frame, runs one update and keeps
            // 0.2, giving two updates every five frames; a scale of 1 or more can run several
            // updates in one frame.
            updateTime += TimeScale;
            while(updateTime >= 1)
            {
                updateTime--;

                base.update();

                // A 1% chance per world update, spawning just above the screen at a random X from
                // -80 up to the base width.
                if (UseEnemies && FP.random.NextDouble() < 0.01 && !FINAL_BACK)
                {
                    add(new BackgroundEnemy(spawnColor, SpawnScale, FP.random.Next(-80, GameData.BASERESOLUTION.X), -90));
                }


            }
        }
    }
}
