/*
 * Plays a sprite-sheet animation and then hands itself back to its world through recycle. Both the
 * full constructor and setup set position, sheet, end callback and flip, and leave the object
 * inactive; added makes it active once it is in a world. The empty constructor does no setup, so a
 * pooled instance needs setup before it is added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.core;

namespace DaldeRio.engineCore.objects
{
    public class AnimObject : Entity
    {
        public AnimObject() { } //empty constructor for poolObject
        public AnimObject(float xVal, float yVal, SpriteSheet _spritesheet, bool _flipped = false) : base(xVal, yVal, null) 
        {
            renderObject.useSpriteSheet(_spritesheet);
            renderObject.setCallback(animEnded, false);
            flipped = _flipped;

            active = false;
        }

        public void setup(float xVal, float yVal, SpriteSheet _spritesheet, bool _flipped = false)
        {
            X = xVal;
            Y = yVal;
            renderObject.useSpriteSheet(_spritesheet);
            renderObject.setCallback(animEnded, false);
            flipped = _flipped;

            active = false;
        }

        public override void added()
        {
            base.added();
            active = true;
        }

        public void animEnded()
        {
            // Runs as the sheet's end callback, so each finished play returns the object to its
            // world's pool.
            world.recycle(this);
        }
	}
}
