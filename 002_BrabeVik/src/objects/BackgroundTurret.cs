/*
 * Wraps a fire particle emitter in an entity. The constructor takes the emitter from
 * ParticleDatabase.backgroundFire, gives it one color, places it at the entity's spawn position
 * and scales its particle life and size. Each update nudges the emission angle in a bounded random
 * walk. The added and removed hooks put the emitter into the world and take it out again alongside
 * this entity.
 */
using System;
using DaldeRio.engineCore.particleSystem;
using DaldeRio.engineCore.objects;
using BrabeVik.effects;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.utils;


namespace BrabeVik.objects
{
    public class BackgroundTurret : Entity
    {
        ParticleBoss trail;


        public BackgroundTurret(Microsoft.Xna.Framework.Color Color, float Scale, float x = 0, float y = 0) : base(x, y)
        {
            ContentType = default(AssetLoader.ContentType);

            trail = ParticleDatabase.backgroundFire();

            // Start and end colors are the same, so particles keep a single color over their whole
            // life.
            trail.colorStart = trail.colorEnd = Color;

            // The emitter position is copied once here, and nothing in this class moves it
            // afterwards.
            trail.X = X;
            trail.Y = Y;

            // Life values are integers, so the scaled product is rounded back; for example, a
            // lifeMin of 40 with Scale 1.5 becomes 60.
            trail.lifeMin = Convert.ToInt32(trail.lifeMin * Scale);
            trail.lifeMax = Convert.ToInt32(trail.lifeMax * Scale);

            trail.scaleInitialMin *= Scale;
            trail.scaleInitialMax *= Scale;
        }

        public override void update()
        {
            base.update();

            double rand = FP.random.NextDouble();

            // On about 30% of frames the angle range shifts down by 0.1 and on about 30% it shifts
            // up. On the rest it stays put. Both bounds move together, so the spread between them
            // is kept.
            if (rand < 0.3)
            {
                trail.velocityAngleMin -= 0.1f;
                trail.velocityAngleMax -= 0.1f;
            }
            else if (rand > 0.7)
            {
                trail.velocityAngleMin += 0.1f;
                trail.velocityAngleMax += 0.1f;
            }

            // Clamps to roughly -2.36 to -0.79 radians, testing only the lower bound. Hitting
            // either limit also sets the upper bound equal to it, so from then on the spread
            // collapses to a single angle.
            if (trail.velocityAngleMin < -1.5 * Math.PI / 2)
                trail.velocityAngleMax = trail.velocityAngleMin = -1.5 * Math.PI / 2;

            else if (trail.velocityAngleMin > -0.5 * Math.PI / 2)
                trail.velocityAngleMax = trail.velocityAngleMin = -0.5 * Math.PI / 2;
        }

        public override void added()
        {
            base.added();

            world.add(trail);
            trail.start();
        }

        public override void removed()
        {
            base.removed();
            // Goes through the emitter's own world reference rather than this entity's.
            trail.world.remove(trail);
        }
    }
}
