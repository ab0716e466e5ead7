using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.core
{
    /// <summary>
    /// Holds entities, each listed by its collision type. Adds and removes are queued and applied
    /// by updateLists (run by preUpdate each frame), so lists never change while they are walked.
    /// Recycled entities are kept by class and handed out again by create.
    /// </summary>
    public class World : Tweener
    {
        /// <summary>Top-left of the view, used by Entity.onCamera.</summary>
        public Vector2 camera = new Vector2();

        /// <summary>Entities by collision type. A removed entity leaves a null slot.</summary>
        public Dictionary<string, List<Entity>> entities = new Dictionary<string, List<Entity>>();
        /// <summary>Lowest slot of each type list that may be free.</summary>
        public Dictionary<string, int> lastNullEntityIndex = new Dictionary<string, int>();

        private List<Entity> _all = new List<Entity>();
        private List<Entity> _add = new List<Entity>();
        private List<Entity> _remove = new List<Entity>();
        private List<Entity> _recycle = new List<Entity>();
        private Dictionary<Type, List<Entity>> _recycled = new Dictionary<Type, List<Entity>>();

        public World()
        {
        }

        /// <summary>Number of entities in the world.</summary>
        public uint count { get { return (uint)_all.Count; } }

        public virtual void begin()
        {
        }

        public virtual void end()
        {
        }

        public virtual void preUpdate()
        {
            updateLists();
        }

        /// <summary>
        /// Updates every active entity that is still in this world.
        /// </summary>
        public override void update()
        {
            base.update();
            foreach (Entity e in _all.ToArray())
            {
                if (e._world != this || !e.active || !e.updateInWorldUpdate)
                    continue;
                e.update();
            }
        }

        public virtual void render()
        {
            foreach (Entity e in _all.ToArray())
            {
                if (e.Visible)
                    e.render();
            }
        }

        /// <summary>
        /// Queues the entity to be added; null is ignored (Level adds its player slots as they are).
        /// The last of an add and a remove in the same frame is the one that counts.
        /// </summary>
        public Entity add(Entity e)
        {
            if (e == null)
                return e;
            _remove.Remove(e);
            _recycle.Remove(e);
            if (!_add.Contains(e))
                _add.Add(e);
            return e;
        }

        public Entity remove(Entity e)
        {
            _add.Remove(e);
            if (!_remove.Contains(e))
                _remove.Add(e);
            return e;
        }

        public void removeAll()
        {
            foreach (Entity e in _all)
                remove(e);
            _add.Clear();
        }

        /// <summary>
        /// Removes the entity and keeps it to be handed out again by create.
        /// </summary>
        public Entity recycle(Entity e)
        {
            if (!_recycle.Contains(e))
                _recycle.Add(e);
            return remove(e);
        }

        /// <summary>
        /// Returns a recycled entity of the class, or a new one, added to this world if asked.
        /// </summary>
        public Entity create(Type classType, bool addToWorld = true)
        {
            Entity e;
            List<Entity> pool;
            if (_recycled.TryGetValue(classType, out pool) && pool.Count > 0)
            {
                e = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
            else
                e = (Entity)Activator.CreateInstance(classType);

            if (addToWorld)
                add(e);
            return e;
        }

        /// <summary>
        /// Applies the queued removes, recycles and adds: removed() and added() are called here.
        /// </summary>
        public void updateLists()
        {
            if (_remove.Count > 0)
            {
                Entity[] removing = _remove.ToArray();
                _remove.Clear();
                foreach (Entity e in removing)
                {
                    if (!_all.Remove(e))
                        continue;
                    if (e._type != null)
                        unsetEntity(e._type, e);
                    // An entity that moved on to another world keeps its state.
                    if (e._world == this)
                    {
                        e.removed();
                        e._world = null;
                    }
                }
            }

            if (_recycle.Count > 0)
            {
                foreach (Entity e in _recycle)
                {
                    List<Entity> pool;
                    if (!_recycled.TryGetValue(e.GetType(), out pool))
                        _recycled[e.GetType()] = pool = new List<Entity>();
                    if (!pool.Contains(e))
                        pool.Add(e);
                }
                _recycle.Clear();
            }

            for (int i = 0; i < _add.Count; i++)
            {
                Entity e = _add[i];
                if (e._world == this)
                    continue;
                if (e._world != null)
                    e._world.remove(e);
                _all.Add(e);
                e._world = this;
                if (e._type != null)
                    setEntity(e._type, e);
                e.added();
            }
            _add.Clear();
        }

        /// <summary>
        /// Puts the entity in the lowest free slot of its type list.
        /// </summary>
        public void setEntity(string type, Entity e)
        {
            List<Entity> list;
            if (!entities.TryGetValue(type, out list))
            {
                entities[type] = list = new List<Entity>();
                lastNullEntityIndex[type] = 0;
            }

            int i = lastNullEntityIndex[type];
            while (i < list.Count && list[i] != null)
                i++;
            if (i < list.Count)
                list[i] = e;
            else
                list.Add(e);

            e.index = i;
            lastNullEntityIndex[type] = i + 1;
        }

        private void unsetEntity(string type, Entity e)
        {
            List<Entity> list;
            if (!entities.TryGetValue(type, out list))
                return;
            int i = e.index < list.Count && list[e.index] == e ? e.index : list.IndexOf(e);
            if (i < 0)
                return;
            list[i] = null;
            if (i < lastNullEntityIndex[type])
                lastNullEntityIndex[type] = i;
        }

        /// <summary>
        /// The entity of the type nearest to the point, or null when there is none.
        /// </summary>
        public Entity nearestToPoint(string type, float x, float y, bool useHitboxes = false)
        {
            List<Entity> list;
            if (type == null || !entities.TryGetValue(type, out list))
                return null;

            Entity near = null;
            float nearDist = float.MaxValue;
            foreach (Entity e in list)
            {
                if (e == null)
                    continue;
                float dist = e.distanceToPoint(x, y, useHitboxes);
                if (dist < nearDist)
                {
                    nearDist = dist;
                    near = e;
                }
            }
            return near;
        }
    }
}
