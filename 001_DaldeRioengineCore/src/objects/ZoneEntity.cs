/*
 * Defines an invisible, collidable zone entity with a TYPE tag and movement-related values.
 * vectorMod starts at zero, percentageMod and frictionMod start at 1, and targetType starts unset.
 * setSize resizes its hitbox, and collidedPlayer always returns false here.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.core;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.objects
{
    public class ZoneEntity : TriggerableEntity
    {

        public Vector2 vectorMod;
        public Vector2 percentageMod;
        public float frictionMod;
        public string targetType;

        public const string TYPE = "zoneEntity";

        protected Color _myColor = new Color(0, 204, 0, 51);

        public ZoneEntity(float xVal, float yVal)
            : base(xVal, yVal)
        {
            type = TYPE; // override this

            vectorMod = new Vector2();
            percentageMod = new Vector2(1, 1);
            frictionMod = 1;
            this.Visible = false;
            collidable = true;

        }

        public virtual void setSize(float newW, float newH)
        {
            // The casts truncate, so setSize(10.9f, 4.2f) gives a 10 by 4 hitbox.
            this.setHitbox((int)(newW), (int)(newH)); 
        }

        protected bool collidedPlayer()
        {
            return false;
        }

        
    }
}
