/*
 * Extends the engine's Entity with a depth value, a Z coordinate, a maximum velocity and per-frame
 * motion. On each update the entity moves by its current X and Y velocity against the names in
 * collideWithList. The acceleration is then added to the velocity, and the X and Y acceleration
 * are reset for the next frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;

namespace BrabeVik.objects
{
    public class EntityBase : Entity
    {
        public uint Depth;

        private float _z;
        private float _maxVelocity;

        public virtual float Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public float MaxVelocity
        {
            get { return _maxVelocity; }
            protected set { _maxVelocity = value; }
        }

        public bool physics = true;
        public Vector3 velocity = new Vector3();
        public Vector3 acceleration = new Vector3();

        public List<string> collideWithList = null;

        public EntityBase(float x = 0, float y = 0, float z = 0)
            : base(x, y)
        {
            MaxVelocity = 3;
            Z = z;
        }

        public override void update()
        {
            base.update();

            moveBy(velocity.X, velocity.Y, collideWithList, false);
            // Velocity changes after the move, so an acceleration set this frame first affects
            // position on the next frame. Z acceleration is never reset here, so it is added into
            // velocity.Z on every update.
            velocity += acceleration;
            acceleration.X = 0;
            acceleration.Y = 0;
        }


    }
}
