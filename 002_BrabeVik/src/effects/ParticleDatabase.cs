/*
 * Holds the game's particle effect presets as static factories. Each one builds a fresh
 * ParticleBoss with its settings filled in, so a caller can change the returned emitter without
 * affecting other users of the same preset. Most settings come as min and max pairs, and several
 * presets give both bounds the same value. In every preset the sprite sheet path and key arrays
 * have equal length.
 */
using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.particleSystem;

namespace BrabeVik.effects
{
    internal class ParticleDatabase
    {
        /// <summary>
        /// Wide, one-pixel-tall emitter: slow particles in one fixed direction with slight steady
        /// growth, going from fully transparent black to opaque white, each living 400 with a fade
        /// time of 100, at two spawns per second.
        /// </summary>
        public static ParticleBoss FINALSTAGE_backgroundSmokeEffect()
        {
            ParticleBoss boss = new ParticleBoss();
            boss.Width = 60;
            boss.Height = 1;
            boss.scaleInitialMin = 0.3f;
            boss.scaleInitialMax = 0.3f;
            boss.velocityMin = 0.38f;
            boss.velocityMax = 0.4f;
            boss.velocityAngleMin = -Math.PI / 2;
            boss.velocityAngleMax = -Math.PI / 2;
            boss.accelerationMin = 0.0035f;
            boss.accelerationMax = 0.005f;
            // Starting rotation spans a full turn, and the rotation change is bounded by pi/600
            // either way.
            boss.rotationInitialMin = -MathHelper.Pi;
            boss.rotationInitialMax = MathHelper.Pi;
            boss.rotationChangeMin = -MathHelper.Pi / 600;
            boss.rotationChangeMax = MathHelper.Pi / 600;
            boss.scaleChangeMin = 0.0004f;
            boss.scaleChangeMax = 0.0005f;
            boss.scaleAccelerationMin = 0.00001f;
            boss.scaleAccelerationMax = 0.000015f;
            boss.particleLayer = 0.5f;
            boss.colorStart = new Color(0, 0, 0, 0);
            boss.colorEnd = new Color(255, 255, 255, 255);
            boss.fade = true;
            boss.fadeTime = 100;
            boss.lifeMin = 400;
            boss.lifeMax = 400;
            boss.spawnsPerSecond = 2;
            boss.spriteSheetPath = new[] { "backgrounds/BACKGROUND2" };
            boss.spriteSheetKey = new[] { "BACKGROUND_SMOKE0" };
            boss.killOnAnimationEnd = false;

            return boss;
        }

        /// <summary>
        /// Single-point emitter: ten spawns per second at speed 8 to 9 in one fixed direction,
        /// white at both ends, living 60 to 70.
        /// </summary>
        public static ParticleBoss backgroundFire()
        {
            ParticleBoss boss = new ParticleBoss();
            boss.Width = 1;
            boss.Height = 1;
            boss.scaleInitialMin = 0.6f;
            boss.scaleInitialMax = 0.6f;
            boss.velocityMin = 8;
            boss.velocityMax = 9;
            boss.velocityAngleMin = boss.velocityAngleMax = -Math.PI / 2;
            boss.particleLayer = 0.1f;
            boss.colorStart = new Color(255, 255, 255, 255);
            boss.colorEnd = new Color(255, 255, 255, 255);
            boss.fade = true;
            boss.fadeTime = 10;
            boss.lifeMin = 60;
            boss.lifeMax = 70;
            boss.spawnsPerSecond = 10;
            boss.spriteSheetPath = new[] { "test/testPlayer_spriteSheet" };
            boss.spriteSheetKey = new[] { "PARTICLE_BACKGROUND" };
            boss.killOnAnimationEnd = false;

            return boss;
        }

        public static ParticleBoss bonusShipPoint()
        {
            ParticleBoss boss = new ParticleBoss();

            boss.Width = 1;
            boss.Height = 1;

            boss.scaleInitialMin = boss.scaleInitialMax = 0.5f;

            boss.velocityMin = boss.velocityMax = 0;
            // -1.5707963267948966 is -pi/2 written as a literal, so velocity and acceleration
            // share the direction the other presets write as -Math.PI / 2.
            boss.velocityAngleMin = boss.velocityAngleMax = boss.accelerationAngleMin = boss.accelerationAngleMax = -1.5707963267948966;

            boss.accelerationMax = boss.accelerationMin = 0.01f;

            boss.scaleChangeMax = boss.scaleChangeMin = 0.01f;

            boss.particleLayer = 0.05f;

            // Starts as a dim gray at partial alpha and ends white.
            boss.colorStart = new Color(80, 80, 80, 80);
            boss.colorEnd = Color.White;
            boss.fade = true;
            boss.fadeTime = 10;

            boss.lifeMin = 60;
            boss.lifeMax = 60;

            // A rate of zero, unlike every other preset in this class.
            boss.spawnsPerSecond = 0;

            boss.spriteSheetPath = new[] { "enemies/EnemiesXML" };
            boss.spriteSheetKey = new[] { "Bonus_Point" };
            boss.killOnAnimationEnd = false;

            return boss;
        }

        /// <summary>
        /// Launch direction is fixed while acceleration may point anywhere from -pi to pi with
        /// magnitude -0.02 to 0.01; a 60 by 50 area, 30 spawns per second and a life of only 10 to
        /// 20 give many short-lived particles.
        /// </summary>
        public static ParticleBoss enemyExplosion()
        {
            ParticleBoss boss = new ParticleBoss();
            boss.Width = 60;
            boss.Height = 50;
            boss.scaleInitialMin = 0.4f;
            boss.scaleInitialMax = 0.8f;
            boss.velocityMin = 8;
            boss.velocityMax = 20;
            boss.velocityAngleMin = boss.velocityAngleMax = -Math.PI / 2;
            boss.accelerationAngleMin = -Math.PI;
            boss.accelerationAngleMax = Math.PI;
            boss.accelerationMin = -0.02f;
            boss.accelerationMax = 0.01f;
            boss.rotationInitialMin = -MathHelper.Pi;
            boss.rotationInitialMax = MathHelper.Pi;
            boss.rotationChangeMin = -MathHelper.Pi / 18;
            boss.rotationChangeMax = MathHelper.Pi / 18;
            boss.scaleChangeMin = -0.001f;
            boss.scaleChangeMax = -0.005f;
            boss.scaleAccelerationMin = -0.0001f;
            boss.scaleAccelerationMax = -0.0002f;
            boss.particleLayer = 0.45f;
            // The color changes only in its red channel, from 255 down to 50, with green and blue
            // held at 70 and 76.
            boss.colorStart = new Color(255, 70, 76, 255);
            boss.colorEnd = new Color(50, 70, 76, 255);
            boss.fade = true;
            boss.fadeTime = 10;

            boss.lifeMin = 10;
            boss.lifeMax = 20;

            boss.spawnsPerSecond = 30;

            // Two smoke keys from the same sheet, one path entry per key.
            boss.spriteSheetPath = new[] { "test/particles/smokeXML", "test/particles/smokeXML" };
            boss.spriteSheetKey = new[] { "SMOKE_1", "SMOKE_2" };
            boss.killOnAnimationEnd = false;

            return boss;
        }

        public static ParticleBoss bulletTrail()
        {
            ParticleBoss boss = new ParticleBoss();

            boss.Width = 1;
            boss.Height = 1;

            boss.scaleInitialMin = 0.3f;
            boss.scaleInitialMax = 0.4f;

            boss.velocityAngleMin = -1;
            boss.velocityMin = 0;
            boss.velocityMax = 1.5f;

            // Scale change and scale acceleration ranges are symmetric around zero, and speed runs
            // from 0 to 1.5.
            boss.scaleChangeMin = -0.005f;
            boss.scaleChangeMax = 0.005f;

            boss.scaleAccelerationMin = -0.001f;
            boss.scaleAccelerationMax = 0.001f;

            boss.particleLayer = 0.5f;

            boss.lifeMin = 15;
            boss.lifeMax = 25;

            boss.fade = true;
            boss.fadeTime = 15;

            boss.spawnsPerSecond = 40;

            boss.spriteSheetPath = new[] { "test/testPlayer_spriteSheet" };
            boss.spriteSheetKey = new[] { "BULLET" };
            boss.killOnAnimationEnd = false;

            return boss;
        }

        /// <summary>
        /// Slower, longer-lived smoke than enemyExplosion: speed up to 1.5, a life of 120 to 130
        /// and 22 spawns per second; fade is not set here, unlike the other presets.
        /// </summary>
        public static ParticleBoss enemySmoke()
        {
            ParticleBoss boss = new ParticleBoss();

            boss.Width = 18;
            boss.Height = 15;

            boss.scaleInitialMin = 0.3f;
            boss.scaleInitialMax = 0.6f;

            boss.velocityMin = 0;
            boss.velocityMax = 1.5f;
            boss.velocityAngleMin = -Math.PI;

            boss.accelerationAngleMin = -Math.PI;
            boss.accelerationAngleMax = Math.PI;

            boss.accelerationMin = 0;
            boss.accelerationMax = 0.01f;

            boss.rotationInitialMin = -MathHelper.Pi;
            boss.rotationInitialMax = MathHelper.Pi;

            boss.rotationChangeMin = -MathHelper.Pi / 18;
            boss.rotationChangeMax = MathHelper.Pi / 18;

            boss.scaleChangeMin = -0.003f;
            boss.scaleChangeMax = -0.01f;

            boss.scaleAccelerationMin = -0.0001f;
            boss.scaleAccelerationMax = -0.0003f;

            boss.particleLayer = 0.7f;

            // colorStart equals colorEnd, so no tint change is configured.
            boss.colorStart = new Color(35, 70, 76, 255);
            boss.colorEnd = new Color(35, 70, 76, 255);

            boss.lifeMin = 120;
            boss.lifeMax = 130;

            boss.spawnsPerSecond = 22;

            boss.spriteSheetPath = new[] { "test/particles/smokeXML", "test/particles/smokeXML" };
            boss.spriteSheetKey = new[] { "SMOKE_1", "SMOKE_2" };
            boss.killOnAnimationEnd = false;

            return boss;
        }
    }
}
