/*
 * Speeds the enemy up in proportion to damage taken: each Update compares the entity's HP with the
 * last seen value and adds half the loss to Velocity, so HP dropping from 10 to 7 adds 1.5.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.input;
using BrabeVik.objects;

namespace BrabeVik.ai
{
    public class KamikazeAI : EnemyAI
    {
        private int lastHP;

        public KamikazeAI(Color colorState, Color[] colorRange, Enemy entity = null, Path path = null)
            : base(colorState, colorRange, entity, path)
        {
            lastHP = entity != null ? entity.initialHP : 0;
        }

        public override void Update()
        {
            // The entity must be a non-null Enemy here; lastHP starts at its initialHP, or at 0
            // when none was given.
            if ((_entity as Enemy).HP < lastHP)
            {
                float difference = lastHP - (_entity as Enemy).HP;
                this.Velocity += 0.5 * difference;
            }
            lastHP = (_entity as Enemy).HP;

            base.Update();
        }
    }

}
