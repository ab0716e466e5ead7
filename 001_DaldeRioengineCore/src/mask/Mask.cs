using System;
using System.Collections.Generic;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.mask
{
    public delegate bool collideDelegate<T>(T other) where T : Mask;

    /// <summary>
    /// Collision shape of an entity. A plain Mask is the entity's own box. Each kind of mask
    /// registers in _check how it tests each other kind; collide uses this mask's test for the
    /// other's kind, or else the other's test for this kind.
    /// </summary>
    public class Mask
    {
        public Entity parent;

        protected Dictionary<Type, Delegate> _check = new Dictionary<Type, Delegate>();

        public Mask()
        {
            _check[typeof(Mask)] = new collideDelegate<Mask>(collideMask);
        }

        public void assignTo(Entity entity)
        {
            parent = entity;
        }

        public bool collide(Mask other)
        {
            Delegate d;
            if (_check.TryGetValue(other.GetType(), out d))
                return (bool)d.DynamicInvoke(other);
            if (other._check.TryGetValue(GetType(), out d))
                return (bool)d.DynamicInvoke(this);
            return false;
        }

        /// <summary>
        /// Both parents' boxes overlap.
        /// </summary>
        protected virtual bool collideMask(Mask other)
        {
            return parent.X + parent.Width > other.parent.X
                && parent.Y + parent.Height > other.parent.Y
                && parent.X < other.parent.X + other.parent.Width
                && parent.Y < other.parent.Y + other.parent.Height;
        }
    }
}
