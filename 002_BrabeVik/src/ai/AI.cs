/*
 * Holds an entity, an optional path and a speed model. Each Update adds Acceleration to the
 * velocity, caps it at MaxVelocity, then passes the entity and that speed to the path, which moves
 * it.
 */
using System;
using DaldeRio.engineCore;
using BrabeVik.objects;
using Microsoft.Xna.Framework.Graphics;

namespace BrabeVik.ai
{
    public class AI
    {
        #region Entity

        protected EntityBase _entity;
        /// <summary>
        /// Entity can be assigned only while none is set, and a second assignment throws. The
        /// constructor writes the field directly and so skips this check.
        /// </summary>
        public virtual EntityBase Entity
        {
            get { return _entity; }
            set
            {
                if (_entity != null)
                    throw new Exception("Error: Attempted reassignment of AI Entity");
                _entity = value;
            }
        }

        #endregion
        #region Path
        protected Path _path;
        public virtual Path Path { get { return _path; } set { _path = value; } }
        #endregion
        #region Velocity, MaxVelocity, Accelration
        double _Velocity = 0;

        public double Velocity
        {
            get { return _Velocity; }
            // Setting Velocity above MaxVelocity raises the cap with it: with the cap at 3,
            // setting Velocity to 5 leaves both at 5.
            set { _Velocity = value; if (MaxVelocity < _Velocity) MaxVelocity = _Velocity; }
        }

        private double m_MaxVelocity = 0;
        public double MaxVelocity { get { return m_MaxVelocity; } set { m_MaxVelocity = value; } }

        private double m_Acceleration = 0;
        public double Acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
        #endregion

        public AI(EntityBase entity = null, Path path = null)
        {
            _entity = entity;
            _path = path;
        }

        public virtual void Update()
        {
            if (_entity == null)
                return;

            // Update velocity
            _Velocity += Acceleration;
            // Update writes the field rather than the property, so this clamp holds. A velocity of
            // 2.9 plus acceleration 0.2 with cap 3 becomes 3 instead of lifting the cap.
            if (_Velocity > MaxVelocity)
                _Velocity = MaxVelocity;

            // Update path movement
            if (_path != null)
                _path.Update(_entity, Velocity);
        }
    }

    
}
