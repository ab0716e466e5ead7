/*
 * Drives an enemy through a small state machine: each Update advances the base AI, ticks any
 * attached spawner, then uses reflection to call the method whose name matches the current
 * AI_State. Handlers are attached to the current Path's PathComplete and NodeComplete events and
 * are moved whenever the path is replaced, so only the path in use reaches this AI. The enemy's
 * color is held in ColorState and is pushed onto the entity as an enemy type whenever an entity is
 * attached.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using BrabeVik.objects;
using System;
using System.Collections.Generic;

//	AI for Enemies in game
namespace BrabeVik.ai
{
	public class EnemyAI : AI
	{
        /// <summary>
        /// Update dispatches every value except Default by name, so a name must match a method here
        /// or in a subclass for that state to do anything.
        /// </summary>
        public enum AI_State
        {
            Default,
            Initialize,
            Damage,
            Destroy,
            PathComplete,
            NodeComplete,
            InitializeSpawn,
            Spawn,
            SpawnComplete,
            OffCamera
        }

        /// <summary>
        /// Default means no state method runs; any other value has its method invoked again on
        /// every Update for as long as it stays set.
        /// </summary>
        protected AI_State _state = AI_State.Default;

        protected Color[] _colorRange;      // List of possible enemy colors to take on during game
        public Color ColorState { get; protected set; }     // Current enemy color

        protected Spawner _spawner;             // Spawner dependent on this AI
        /// <summary>
        /// Setting links both ways by storing this AI in the spawner, so the value must not be
        /// null; the spawner is then updated on each of this AI's updates.
        /// </summary>
        public Spawner spawner
        {
            get
            {
                return _spawner;
            }
            set
            {
                _spawner = value;
                _spawner.AI = this;
            }
        }

        protected int _hitValue;
        public int HitValue
        {
            get
            {
                return _hitValue;
            }
            set
            {
                _hitValue = value;
            }
        }

        /// <summary>
        /// Setting an entity re-derives its enemy type from ColorState, so a newly attached entity
        /// matches the current color.
        /// </summary>
        public virtual EntityBase Entity
        {
            get
            {
                return base.Entity;
            }
            set
            {
                base.Entity = value;
                UpdateColor();
            }
        }

        /// <summary>
        /// Handlers come off the old path before the swap, so a path no longer in use cannot fire
        /// this AI's handlers; null is accepted on either side.
        /// </summary>
        public override Path Path
        {
            get
            {
                return _path;
            }
            set
            {
                ClearPathEventHandler();
                _path = value;
                InitializePathEventHandler();
            }
        }

        /// <summary>
        /// colorRange must be non-null and non-empty or construction fails; handlers are attached
        /// only if _path is set, and Acceleration starts at zero.
        /// </summary>
        public EnemyAI(Color colorState, Color[] colorRange, EntityBase entity = null, Path path = null)
            : base(entity, path)
        {
            if (colorRange.Length == 0)
            {
                throw new System.ArgumentException("Error: Available colors must be greater than zero");
            }

            _colorRange = colorRange;
            ColorState = colorState;

            InitializePathEventHandler();   // Initialize event handlers for changing states

            UpdateColor();

            this.Acceleration = 0;
        }

        protected void InitializePathEventHandler()
        {
            if (_path != null)
            {
                _path.PathComplete += PathComplete;
                _path.NodeComplete += NodeComplete;
            }
        }

        protected void ClearPathEventHandler()
        {
            if (_path != null)
            {
                _path.PathComplete -= PathComplete;
                _path.NodeComplete -= NodeComplete;
            }
        }

        protected void UpdateColor()
        {
            if (_entity == null) return;
            _entity.type = Enemy.GetTargetEnemyTypeFromColor(ColorState);
        }

		#region Update

        public override void Update()
        {
            base.Update();
            if (_spawner != null) _spawner.Update();

            if (!_state.Equals(AI_State.Default))
            {
                // Public and protected state methods are both found. The path handlers take the
                // sender and event arguments, which are this AI and no data.
                System.Reflection.MethodInfo _method = GetType().GetMethod(_state.ToString(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                // A state with no matching method is silently skipped.
                if (_method != null)
                {
                    // The argument list is chosen by parameter count alone, so a state method with
                    // any other signature makes Invoke throw.
                    _method.Invoke(this, _method.GetParameters().Length == 0 ? null : new object[] { this, EventArgs.Empty });
                }
            }
        }

        #endregion    // Update

        #region AI_State methods

        /// <summary>
        /// PathComplete and NodeComplete double as the path event handlers and as state methods;
        /// both are empty hooks for subclasses.
        /// </summary>
        public virtual void PathComplete(object sender, EventArgs e)
        {

        }

        public virtual void NodeComplete(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// These are empty by default; a subclass overrides them to give each AI_State its
        /// behavior, reached by name from Update.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected virtual void Damage()
        {
        }

        protected virtual void Destroy()
        {
        }

        protected virtual void InitializeSpawn()
        {
        }

        protected virtual void Spawn()
        {
        }

        protected virtual void SpawnComplete()
        {
        }

        protected virtual void OffCamera()
        {
        }

        #endregion    // AI_State methods
	}
}
