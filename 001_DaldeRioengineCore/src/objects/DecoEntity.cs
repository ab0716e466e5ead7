/*
 * An Entity whose graphic is a sprite sheet picked by a path and a key, with optional Xbox-only
 * alternatives and an override for every animation's frame hold. Each path or key setter stores
 * its value and calls setSpriteSheet. That method loads nothing until both the effective path and
 * key are non-empty, then sizes the hitbox to the render rect and reapplies the frame-hold
 * override. Because of this, the path and key may be set in either order. The constructor turns
 * off updateInWorldUpdate.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.mask;
using dataClasses.spriteSheetData;

namespace DaldeRio.engineCore.objects
{
    /// <summary>
    /// A special Entity type that always uses a spriteSheet object
    /// as a graphics object (it can't be changed).
    /// Also include some deco_Specific Settings
    /// Use this object to create physical objects that don't move
    /// </summary>
    public class DecoEntity : Entity
    {
        protected string _path;
        protected string _key;

        /// <summary>
        /// Any value of 0 or less, including the default -1, means no override.
        /// </summary>
        protected int _frameHoldOverride = -1;

        protected string _pathXBOX = "", _keyXBOX = "";

        public int frameHoldOverride
        {
            get { return _frameHoldOverride; }
            // The override is applied at once to the current sheet, and setSpriteSheet applies it
            // again after each later load.
            set
            {
                _frameHoldOverride = value;
                overrideFrameHold();
            }
        }

        public virtual string spriteSheetPath
        {
            // The Xbox variant is used only when running on Xbox and it has been set; otherwise
            // the base value is used.
            get { return (GameData.XBOX && _pathXBOX != "") ? _pathXBOX : _path; } 
            set { _path = value; setSpriteSheet(); } 
        }

        public virtual string spriteSheetPathXBOX
        {
            set { _pathXBOX = value; setSpriteSheet(); }
        }

        public virtual string spriteSheetKey
        {
            get { return (GameData.XBOX && _keyXBOX != "") ? _keyXBOX : _key; }
            set { _key = value; setSpriteSheet(); }
        }

        public virtual string spriteSheetKeyXBOX
        {
            set { _keyXBOX = value; setSpriteSheet(); }
        }

        public DecoEntity(float xVal, float yVal)
            :base(xVal, yVal)
        {
            updateInWorldUpdate = false;
        }

        public void setSize(float newW, float newH)
        {
            // The floats are truncated, so 15.9 becomes 15.
            setHitbox((int)newW, (int)newH);
        }

        protected void overrideFrameHold()
        {
            if (_frameHoldOverride <= 0) 
                return;

            // If no sheet or animation data is loaded yet, nothing is changed; setSpriteSheet
            // applies the override after loading.
            if (renderObject.spriteSheet == null || renderObject.spriteSheet.data == null || renderObject.spriteSheet.data.animation == null) 
                return;

            foreach (SpriteSheetAnimationData animation in renderObject.spriteSheet.data.animation)
                animation.frameHold = _frameHoldOverride;
        }

        protected void setSpriteSheet()
        {
            // These checks use the effective values, so setting only a path or only a key loads
            // nothing yet.
            if (spriteSheetPath == null || spriteSheetPath == "") return;
            if (spriteSheetKey == null || spriteSheetKey == "") return;

            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(spriteSheetPath, spriteSheetKey, ContentType));
            // The hitbox follows the sprite's render rect, which replaces any size set earlier
            // with setSize.
            setHitboxTo(renderObject.renderRect);

            overrideFrameHold();
        }


        public bool forward
        {
            set { }
        }
    }
}
