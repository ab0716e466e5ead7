/*
 * Drives an enemy straight down at its Velocity with its trail stopped until its bottom edge
 * passes 100 units above the player hit line. It then switches once to rising, zeroes Velocity on
 * that switch and restarts the trail, after which it moves upward by the negated Velocity.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using BrabeVik.ai;
using BrabeVik.effects;

namespace BrabeVik.ai
{
    class EscapePodAI : EnemyAI
    {
        bool rising = false;

        public EscapePodAI(Color colorState, Color[] colorRange, BrabeVik.objects.EntityBase entity = null, Path path = null) 
            : base(colorState, colorRange, entity, path)
        {
            HitValue = 5000;
            Path = null;
        }

        public override void Update()
        {
            base.Update();

            if (_entity == null) return;

            _entity.velocity.X = 0;

            if (rising)
            {
                _entity.velocity.Y = -(float)Velocity;
            }
            else
            {
                (_entity as BrabeVik.objects.Enemy).trail.stop();
                _entity.velocity.Y = (float)Velocity;
            }

            ///****
            /// Leave them physically
            ///****
            
            if (_entity.bottom > GameData.playerHitY - 100)
            {
                // Velocity is zeroed only on the frame the pod first turns around; later frames
                // inside the zone keep whatever Velocity holds, and the trail is restarted every
                // such frame.
                if (!rising) Velocity = 0;
                (_entity as BrabeVik.objects.Enemy).trail.start();
                rising = true;
            }

        }
    }
}
