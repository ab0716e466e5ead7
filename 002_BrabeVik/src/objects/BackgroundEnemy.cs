/*
 * Draws a decorative enemy that drifts down the screen, trailing smoke, and explodes when it
 * leaves. The constructor scales the sprite and both particle emitters by the same factor, and
 * tints the sprite and smoke with the given colour. Each update moves the enemy down and keeps the
 * trail on it. The enemy removes itself from the world once Y reaches 720, or at random. added
 * puts both emitters into the world first, and removed fires the explosion at the last position
 * before killing both emitters.
 */
using BrabeVik.effects;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.particleSystem;

namespace BrabeVik.objects
{
    public class BackgroundEnemy : EntityBase
    {
        private ParticleBoss trail;
        private ParticleBoss explosion;

        /// <summary>
        /// Scale multiplies every scale range of both emitters, and also their 60x50 emission area.
        /// For example, a Scale of 0.5 gives a 30x25 area. Convert.ToUInt32 rounds to the nearest
        /// whole number and throws on a negative result.
        /// </summary>
        public BackgroundEnemy(Color Color, float Scale, float x = 0, float y = 0) : base(x, y)
        {
            ContentType = DaldeRio.engineCore.utils.AssetLoader.ContentType.Level;
            explosion = ParticleDatabase.enemyExplosion();
            trail = ParticleDatabase.enemySmoke();
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("backgrounds/backgroundEnemy", "BACKGROUND_ENEMY", DaldeRio.engineCore.utils.AssetLoader.ContentType.Global));
            renderObject.color = trail.colorStart = trail.colorEnd = Color;
            renderObject.scale.X = renderObject.scale.Y = Scale;
            trail.scaleInitialMin *= Scale;
            trail.scaleInitialMax *= Scale;
            trail.scaleChangeMin *= Scale;
            trail.scaleChangeMax *= Scale;
            trail.scaleAccelerationMin *= Scale;
            trail.scaleAccelerationMax *= Scale;
            trail.Width = System.Convert.ToUInt32(60 * Scale);
            trail.Height = System.Convert.ToUInt32(50 * Scale);
            explosion.scaleInitialMin *= Scale;
            explosion.scaleInitialMax *= Scale;
            explosion.scaleChangeMin *= Scale;
            explosion.scaleChangeMax *= Scale;
            explosion.scaleAccelerationMin *= Scale;
            explosion.scaleAccelerationMax *= Scale;
            explosion.Width = System.Convert.ToUInt32(60 * Scale);
            explosion.Height = System.Convert.ToUInt32(50 * Scale);

        }

        public override void update()
        {
            // The enemy moves 1.5 units down on every update, whatever the elapsed time.
            Y += 1.50f;

            trail.X = X;
            trail.Y = Y;

            // Each update has a 1-in-250 chance of early removal, so an enemy that never reaches Y
            // 720 lasts about 250 updates on average.
            if (Y >= 720 || DaldeRio.engineCore.core.FP.random.NextDouble() < (1.0f / 250.0f))
            {
                this.world.remove(this);
            }
        }

        public override void added()
        {
            world.add(trail);
            world.add(explosion);

            base.added();
        }

        public override void removed()
        {
            // The explosion must be moved to the enemy and tinted before burst, so its 20
            // particles appear here in the sprite's colour and fade to transparent.
            explosion.X = X;
            explosion.Y = Y;
            explosion.colorStart = this.renderObject.color;
            explosion.colorEnd = Color.Transparent;
            explosion.burst(20);
            explosion.kill();
            trail.kill();
            base.removed();
        }
    }
}
