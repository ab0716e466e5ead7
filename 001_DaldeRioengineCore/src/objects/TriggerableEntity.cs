/*
 * Entity with two public flags for trigger logic: triggerValue, starting true, is flipped by each
 * triggered() call, and outsideTrigger, starting false, is only stored for callers and subclasses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.objects
{
	public class TriggerableEntity : Entity
	{

        public virtual bool outsideTrigger
        {
            get
            {
                return _outsideTrigger;
            }
            set
            {
                _outsideTrigger = value;
            }
        }

        public virtual bool triggerValue
        {
            get
            {
                return _triggerValue;
            }

            set
            {
                _triggerValue = value;
            }
        }

        protected bool _outsideTrigger = false;
        protected bool _triggerValue = true;


        public TriggerableEntity(float xVal, float yVal)
            : base(xVal, yVal)
        {

        }

        /// <summary>
        /// Toggles the backing field directly, so an override of the triggerValue setter does not
        /// see the change; paramObj is not used here.
        /// </summary>
        public virtual void triggered(Entity paramObj = null)
        {
            _triggerValue = !_triggerValue;

        }
    }
}
