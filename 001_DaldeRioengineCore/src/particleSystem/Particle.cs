/*
 * Short-lived entity advanced once per update: velocity, rotation and scale velocities add their
 * accelerations, and the color runs from colorStart to colorEnd over its life. The remove flag is
 * raised when scale reaches zero, life runs out or the animation ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.particleSystem
{
    internal class Particle : Entity
    {
        public Vector2 Velocity = new Vector2();
        public Vector2 Acceleration = new Vector2();
        public Vector2 ScaleVelocity = new Vector2();
        public Vector2 ScaleAcceleration = new Vector2();
        public float RotationVelocity = 0;
        public float RotationAcceleration = 0;

        public bool fade = false;
        public int fadeTime = 5;

        public Color colorStart = Color.White;
        public Color colorEnd = Color.White;

        public bool remove = false;

        public bool killOnAnimation = false;
        public int totalFrames = -1;

        
        /// <summary>
        /// Starts at -1, so a particle built without setLife is flagged for removal after its first
        /// update.
        /// </summary>
        private int lifeSpan = -1;
        private int initialLife;

        public Particle()
            : base()
        {
            // No world exists yet, so the type setter only stores the string.
            type = TYPE;
        }

        public Particle(float X, float Y, int life)
            : base(X,Y)
        {
            type = TYPE;
            setLife(life);
        }

       

        public void setLife(int life)
        {
            lifeSpan = initialLife = life;
        }

        public override void update()
        {
            Velocity += Acceleration;
            RotationVelocity += RotationAcceleration;
            ScaleVelocity += ScaleAcceleration;

            X += Velocity.X;
            Y += Velocity.Y;

            renderObject.rotation += RotationVelocity;
            renderObject.scale += ScaleVelocity;

            if (renderObject.scale.X <= 0)
            {
                renderObject.scale.X = renderObject.scale.Y = 0;
                remove = true;
            }

            if (colorEnd != colorStart)
            {
                // The ratio runs from 1 at full life down to 0, so the color moves from colorStart
                // to colorEnd.
                renderObject.color = Color.Lerp(colorEnd, colorStart, (float)lifeSpan / (float)initialLife);
            }

            lifeSpan--;



            if (fade
                && lifeSpan <= fadeTime)
            {

                // Lerps from the current render color toward transparent: with fadeTime 5, a
                // lifeSpan of 5 keeps the color and 0 makes it transparent.
                renderObject.color = Color.Lerp(Color.Transparent, renderObject.color, ((float)lifeSpan) / ((float)fadeTime));


            }

            // totalFrames is -1 until the first render, so a fresh particle is not removed.
            if (killOnAnimation && totalFrames != -1
                && renderObject.animationFrame >= totalFrames)
                remove = true;

            // With setLife(3) the particle is flagged on its fourth update, when lifeSpan reaches
            // -1.
            if (lifeSpan < 0)
                remove = true;
        }

        public override void render()
        {
            // Frame count is read once, on the first render, and kept for later updates.
            if (totalFrames == -1)
                totalFrames = renderObject.getAnimationFrames();

            base.render();
        }

        private static string TYPE = "PARTICLE";
    }
}
