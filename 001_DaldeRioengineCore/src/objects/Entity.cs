/*
 * Base world object: it holds a position and a uint hitbox size, a RenderObject that draws it, an
 * optional Mask with a fallback HITBOX mask, and the type string under which its World lists it.
 * Collision queries move the entity to the probe position so masks can test there, then restore
 * the saved X and Y before every return. moveBy adds sub-pixel motion to VX and VY and moves only
 * whole pixels. When a solid type is given, it steps one pixel at a time and calls moveCollideX or
 * moveCollideY on contact. Spritesheets and textures are queued, loaded by load(), and dropped by
 * dispose(), which removed() calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.objects
{
    public class Entity : Tweener
    {
        /// <summary>
        /// Constructor. Defines the base logic for instantiating an Entity
        /// object. Using this constructor will mean that the object will
        /// be visible but not have a position in the world.
        /// </summary>
        public Entity() : base()
        {

            
            // Both constructors set X and Y through the virtual setters, so a subclass override of
            // X or Y already runs here, before the subclass constructor body.
            X = 0;
            Y = 0;

            // HITBOX is created by its field initializer before this body runs; it is the shape
            // used for this entity whenever _mask is null.
            HITBOX.assignTo(this);
            _renderObject = new RenderObject(this);
            // _class is taken from the runtime type, so subclasses report their own class through
            // getClass and toString.
            _class = GetType();
            
        }



        private float posX;
        public virtual float X { get { return posX; } set { posX = value; } }

        private float posY;
        public virtual float Y { get { return posY; } set { posY = value; } }

        private uint width;
        /// <summary>
        /// Size is unsigned, so halfWidth, halfHeight, centerX and centerY divide as integers: a
        /// width of 5 gives a half of 2.
        /// </summary>
        public virtual uint Width { get { return width; } set { width = value; } }

        private uint height;
        public virtual uint Height { get { return height; } set { height = value; } }

        private RenderObject _renderObject;
        public RenderObject renderObject
        {
            get
            {
                return _renderObject;
            }
            set
            {
                // A null assignment is ignored, so render() can count on renderObject being set
                // once a constructor has run.
                if (value != null)
                {
                    _renderObject = value;
                }
            }
        }

        private bool isFlipped;
        public virtual bool flipped { get { return isFlipped; } set { isFlipped = value; } }

        private bool isFlippedVertical;
        public virtual bool flippedVertical { get { return isFlippedVertical; } set { isFlippedVertical = value; } }
        
        public AssetLoader.ContentType ContentType = AssetLoader.ContentType.Default;
        public bool updateInWorldUpdate = true;

        
        public int index = 0;

        public bool Visible = true;
        public bool collidable = true;
        protected bool _flipped = false;
        protected bool _flippedVertical = false;

        /// <summary>
        /// The collision type, used for collision checking.
        /// </summary>
        internal string _type = "DEFAULT";
        /// <summary>
        /// Base layer of the Entity.
        /// </summary>
        internal float _layer;
        internal Type _class;
        /// <summary>
        /// Hitbox of the Entity, used for collision.
        /// </summary>
        private Mask _mask;
        /// <summary>
        /// Fallback mask assigned to this entity in the constructors; collision code passes it in
        /// place of _mask when _mask is null, so plain box entities can still be tested against
        /// masked ones.
        /// </summary>
        private Mask HITBOX = new Mask();

        /// <summary>
        /// Stored X position, restored after collision checks.
        /// </summary>
        private float _X;
        /// <summary>
        /// Stored Y position, restored after collision checks.
        /// </summary>
        private float _Y;

        /// <summary>
        /// World associated, automatically set when the World is set.
        /// </summary>
        internal World _world;



        public static Texture2D debug16 = null;

        /// <summary>
        /// Sub-pixel remainders carried between moveBy calls; only the rounded whole part is ever
        /// applied to X and Y.
        /// </summary>
        private float VX = 0;
        private float VY = 0;
        private float _moveX = 0;
        private float _moveY = 0;
        public float renderDepth = 0;

        /// <summary>
        /// Scratch vector reused by moveTowards for the direction and step.
        /// </summary>
        internal Vector2 _point;
        internal Vector2 _camera;


        

        internal string _name;
        /// <summary>
        /// Created on the first add, read by load(), and set back to null by dispose().
        /// </summary>
        protected List<SpriteSheet> spritesheets;
        protected List<string> textures;

        

        public Entity(float x = 0, float y = 0, Mask __mask =null)
        {
            X = x;
            Y = y;

            HITBOX.assignTo(this);
            _renderObject = new RenderObject(this);
            // The mask is assigned through the mask setter so it gets attached to this entity;
            // without one, HITBOX stays the active shape.
            if (__mask != null)
                mask = __mask;
            _class = GetType();
        }

        
        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        virtual public void added()
        {

        }

        /// <summary>
        /// Releasing the queued asset lists is the default reaction to removal; an override that
        /// skips base.removed() keeps them.
        /// </summary>
        virtual public void removed()
        {
            dispose();
        }


        protected virtual void addSpritesheet(SpriteSheet ss)
        {
            if(spritesheets == null)
                spritesheets = new List<SpriteSheet>();

            spritesheets.Add(ss);
        }
        protected virtual void addSpritesheet(string path, string key)
        {
            // An empty key loads the path as a single still image instead of a keyed spritesheet.
            // Both use this entity's ContentType, so set ContentType before queueing.
            if (key != "")
                addSpritesheet(SpriteSheet.getSpriteSheet(path, key, ContentType));
            else
                addSpritesheet(SpriteSheet.stillImage(path, ContentType));
        }
        protected virtual void clearSpritesheets()
        {
            spritesheets = null;
        }

        protected virtual void addTexture(string path)
        {
            if (textures == null)
                textures = new List<string>();

            textures.Add(path);
        }
        protected virtual void clearTextures()
        {
            textures = null;
        }


        /// <summary>
        /// Each queued spritesheet is passed to a throwaway RenderObject, so the entity's own
        /// renderObject is not switched to it. Queued textures are loaded through AssetLoader with
        /// the same ContentType, and the results are dropped here. After dispose() nothing is
        /// loaded until assets are queued again.
        /// </summary>
        public virtual void load()
        {
            if (spritesheets != null)
            {
                RenderObject dummy = new RenderObject(this);

                foreach (SpriteSheet ss in spritesheets)
                {
                    dummy.useSpriteSheet(ss);
                }

                dummy = null;
            }
            
            
            
            if(textures != null)
            {
                foreach (string tex in textures)
                {
                    AssetLoader.Load<Texture2D>(tex, ContentType);
                }
            }
        }
        

		virtual public void dispose()
		{

            clearSpritesheets();
            clearTextures();
		}

        public virtual void render()
        {
            if (Visible == true)
            {
                
                // Visible is the only gate here; renderObject always exists after construction.
                renderObject.render(null);
                
            }
        }

        /// <summary>
        /// Checks for collision with Grids or specific-type Entities at a position.
        /// </summary>
        /// <param name="type">The type to check for.</param>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        /// <returns>The first Entity to collide, or null if none collide.</returns>
        public virtual Entity collide(string type, float x, float y)
        {
            // No world, or no list under this type, means no hit.
            if (_world == null)
                return null;
            if (!world.entities.ContainsKey(type))
                return null;

            
            // Save the real position, then move to the rounded probe position so masks, which read
            // this entity's position, test there; each return below restores the saved values
            // first.
            _X = X;
            _Y = Y;
            X = (float)Math.Round(x);
            Y = (float)Math.Round(y);
            Entity e;

            //Collision in case of rotatable mask
            if (_mask != null && _mask is RotatableBox)
            {// Current entity has a rb
                // Own mask is a RotatableBox: the broad test uses its rotated extents around the
                // probe point. It compares them with the other entity's rotated extents if that
                // entity has a RotatableBox, otherwise with its Width by Height box.
                foreach (Entity en in world.entities[type])
                {
                    e = en;

                    // Lists can hold null slots, left by the type setter when an entity leaves
                    // them.
                    if (e == null)
                        continue;
                    if (e.collidable && e != this)
                    {
                        RotatableBox rb = (RotatableBox)_mask;
                        
                        //collide only if entity has rb
                        if (e._mask != null && e._mask is RotatableBox)
                        {
                            RotatableBox rbE = (RotatableBox)e._mask;
                            // The broad-phase comparisons use the raw x and y arguments, while the
                            // mask test sees the rounded X and Y.
                            if (x + rb.RotRight > e.X + rbE.RotLeft
                                && y + rb.RotBottom > e.Y + rbE.RotTop
                                && x + rb.RotLeft < e.X + rbE.RotRight
                                && y + rb.RotTop < e.Y + rbE.RotBottom
                                && _mask.collide(rbE))
                            {
                                X = _X;
                                Y = _Y;
                                return e;
                            }
                        }
                        else //Otherwise, use hitbox and direct collide
                        if(x + rb.RotRight > e.X
                                && y + rb.RotBottom > e.Y
                                && x + rb.RotLeft < e.X + e.Width
                                && y + rb.RotTop < e.Y + e.Height
                                && _mask.collide((e._mask != null) ? e._mask : e.HITBOX))
                        {
                            X = _X;
                            Y = _Y;
                            return e;
                        }


                    }
                }
            }
            else //Standard bouding box collision
            {
                // Axis-aligned test with strict comparisons, so boxes that only touch do not
                // collide: this at x 0 with width 16 against another at X 16 gives 16 > 16, which
                // is false.
                foreach (Entity en in world.entities[type])
                {
                    e = en;

                    if (e == null)
                        continue;
                    if (_mask == null)
                    {
                        // Without an own mask, box overlap is enough unless the other entity has a
                        // mask, which is then tested against this entity's HITBOX.
                        if (e.collidable && e != this && x + Width > e.X && y + Height > e.Y && x < e.X + e.Width && y < e.Y + e.Height)
                        {
                            if (e._mask == null || e._mask.collide(HITBOX))
                            {
                                X = _X;
                                Y = _Y;
                                return e;
                            }
                        }
                    }
                    else
                    {
                        if (e.collidable && e != this)
                        {
                            if (x + Width > e.X && y + Height > e.Y && x < e.X + e.Width && y < e.Y + e.Height)
                            {
                                // With an own mask, it is tested against the other entity's mask
                                // or, lacking one, its HITBOX.
                                if (_mask.collide((e._mask != null) ? e._mask : e.HITBOX))
                                {
                                    X = _X;
                                    Y = _Y;
                                    return e;
                                }
                            }
                        }
                    }
                }
            }
           

            X = _X;
            Y = _Y;
            return null;
        }

        /// <summary>
        /// Checks for collision with Grids or multiple specific-type Entities at a position.
        /// </summary>
        /// <param name="types">An `or` array of types to check for.</param>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        /// <returns>The first Entity to collide, or null if none collide.</returns>
        public virtual Entity collideTypes(string types, float x, float y)
        {
            if (_world == null)
                return null;

            // The single string is passed on as one type name.
            return collide(types, x, y);
        }


        /// <summary>
        /// Types are tried in list order and the first hit is returned, so later types are not
        /// checked once one collides.
        /// </summary>
        public virtual Entity collideTypes(List<string> types, float x, float y)
        {
            if (_world == null)
                return null;

            
            Entity e;
            foreach (string type in types)
            {
                if ((e = collide(type, x, y)) != null)
                    return e;
            }
            return null;
        }

        

        /// <summary>
        /// Unlike collide, this needs no world, does not skip this entity itself, and runs the box
        /// test on the rounded X and Y; comparisons are strict, so touching edges miss.
        /// </summary>
        public virtual Entity collideWith(Entity e, float x, float y)
        {
            _X = X;
            _Y = Y;

            X = (float)Math.Round(x);
            Y = (float)Math.Round(y);

            if (e.collidable && X+Width> e.X && Y+Height > e.Y && X < e.X +e.Width && Y < e.Y + e.Height)
            {
                if (_mask == null)
                {
                    if (e._mask == null || e._mask.collide(HITBOX))
                    {
                        X = _X;
                        Y = _Y;
                        return e;
                    }
                    X = _X;
                    Y = _Y;
                    return null;
                }

                if (_mask.collide(e._mask != null ? e._mask : e.HITBOX))
                {
                    X = _X;
                    Y = _Y;
                    return e;
                }
            }

            X = _X;
            Y = _Y;
            return null;
        }

        public virtual bool collideRect(float x, float y, float rX, float rY, float rWidth, float rHeight)
        {
            
            // The box test here is inclusive (>= and <=), so a rectangle that only touches the
            // hitbox counts, unlike in collide. Without a mask the box test decides; with one, the
            // mask at the unrounded x and y is tested against FP.entity's HITBOX, resized to the
            // rectangle.
            if (x + Width >= rX && y + Height >= rY && x <= rX + rWidth && y <= rY + rHeight)
            {
                if (_mask == null)
                    return true;

                _X = X;
                _Y = Y;

                X = x;
                Y = y;

                // FP.entity is a shared probe whose position and size are overwritten by each call
                // here, by collideRect(Rectangle) and by collidePoint.
                FP.entity.X = rX;
                FP.entity.Y = rY;

                FP.entity.Width =(uint) rWidth;
                FP.entity.Height = (uint)rHeight;

                

                if (_mask.collide(FP.entity.HITBOX))
                {
                    X = _X;
                    Y = _Y;
                    return true;
                }
                X = _X;
                Y = _Y;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same as the float overload; Convert.ToUInt32 throws OverflowException for a negative
        /// rectangle width or height.
        /// </summary>
        public virtual bool collideRect(float x, float y, Rectangle rect)
        {
            
            if (x + Width >= rect.X && y + Height >= rect.Y && x <= rect.Right && y <= rect.Bottom)
            {
                if (_mask == null)
                    return true;

                _X = X;
                _Y = Y;

                X = x;
                Y = y;

                FP.entity.X = rect.X;
                FP.entity.Y = rect.Y;

                FP.entity.Width = Convert.ToUInt32(rect.Width);
                FP.entity.Height = Convert.ToUInt32(rect.Height);

            

                if (_mask.collide(FP.entity.HITBOX))
                {
                    X = _X;
                    Y = _Y;
                    return true;
                }
                X = _X;
                Y = _Y;
                return false;
            }
            return false;
        }
        

        public virtual bool collidePoint(float x, float y, float pX, float pY)
        {
            // The point must lie in the half-open box [x, x+Width) by [y, y+Height): with x 0 and
            // Width 16, 15.9 is inside and 16 is not. A masked entity then tests a 1 by 1 probe at
            // the point.
            if (pX >= x && pY >= y && pX < x + Width && pY < y + Height)
            {
                if (_mask == null)
                    return true;

                _X = X;
                _Y = Y;


                X = x;
                Y = y;


                FP.entity.X = pX;
                FP.entity.Y = pY;
                FP.entity.Width = 1;
                FP.entity.Height = 1;

                if (_mask.collide(FP.entity.HITBOX))
                {
                    X = _X;
                    Y = _Y;
                    return true;
                }
                X = _X;
                Y = _Y;
                return false;
            }
            return false;
        }

        
        /// <summary>
        /// Appends every colliding entity of the type to array without clearing it, so callers can
        /// collect over several calls. This path has no RotatableBox branch and uses the same
        /// strict box test as collide.
        /// </summary>
        public virtual void collideInto(string type, float x, float y, List<Entity> array)
        {
            if (_world == null) return ;
            if (!world.entities.ContainsKey(type)) return;
            _X = X;
            _Y = Y;
            X = (float)Math.Round(x);
            Y = (float)Math.Round(y);
            int length = array.Count;

            
            Entity e;
            foreach (Entity en in world.entities[type])
            {
                e = en;

                if (e == null)
                    continue;
                if (_mask == null)
                {
                    if (e.collidable && e != this && x + Width > e.X && y + Height > e.Y && x < e.X + e.Width && y < e.Y + e.Height)
                    {
                        if (e._mask == null || e._mask.collide(HITBOX))
                        {
                            array.Add(e);
                            length++;
                        }
                    }
                }
                else
                {
                    if (e.collidable && e != this && x + Width > e.X && y + Height > e.Y && x < e.X + e.Width && y < e.Y + e.Height)
                    {
                        if (_mask.collide((e._mask != null) ? e._mask : e.HITBOX))
                        {
                            array.Add(e);
                            length++;
                        }
                    }
                }
            }

            X = _X;
            Y = _Y;
        }

        /// <summary>
        /// Results for all types go into the same list, in list order.
        /// </summary>
        public virtual void collideTypesInto(List<string> types, float x, float y, List<Entity> array)
        {
            if (_world == null) return;
            foreach (string type in types)
            {
                collideInto(type, x, y, array);
            }
        }

        public bool onCamera
        {
            get
            {
                // Tests against a fixed 1280 by 720 rectangle starting at the camera position;
                // this throws when the entity has no world.
                return collideRect(X, Y, _world.camera.X, _world.camera.Y, 1280, 720);
            }
        }

        public World world
        {
            get
            {
                return _world;
            }
        }

        public float halfWidth
        {
            get
            {
                return (Width / 2);
            }
        }

        public float halfHeight
        {
            get
            {
                return (Height / 2);
            }
        }

        public float centerX
        {
            get
            {
                return X + (Width / 2);
            }
        }

        public float centerY
        {
            get
            {
                return Y + (Height / 2);
            }
        }

        public float left
        {
            get
            {
                return X;
            }
        }

        public float right
        {
            get
            {
                return X + Width;
            }
        }

        public float top
        {
            get
            {
                return Y;
            }
        }

        public float bottom
        {
            get
            {
                return Y + Height;
            }
        }

        virtual public float layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }

        /// <summary>
        /// Changing the type while in a world moves the entity between the world's per-type lists.
        /// </summary>
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type == value)
                    return;

                // Outside a world, only the stored string changes.
                if (_world == null)
                {
                    _type = value;
                    return;
                }

                if (_type != null)
                {
                    int index = -1;
                    // The cached index is checked first; a linear search is the fallback when that
                    // slot no longer holds this entity.
                    if (world.entities[_type][this.index] == this)
                        index = this.index;
                    else
                        index = Utils.findArrayIndex(world.entities[_type], (x) => x == this);

                    if (index != -1)
                    {
                        // The slot is nulled rather than removed, so the list keeps its length and
                        // other entries keep their positions; lastNullEntityIndex tracks the
                        // lowest nulled slot.
                        world.entities[_type][index] = null;
                        if (index < world.lastNullEntityIndex[_type]) world.lastNullEntityIndex[_type] = index;
                    }
                    
                }
                _type = value;

                //will unassign itself
                World tmpWorld = world;
                // _world is cleared during setEntity and restored afterwards, so the entity ends
                // up with the same world whatever setEntity does with it. A null type leaves the
                // entity in no list but still holding its world.
                _world = null;
                if (value != null)
                    tmpWorld.setEntity(_type, this);
                _world = tmpWorld;
            }
        }


        public Mask mask
        {
            get
            {
                return _mask;
            }
            set
            {
                // Assigning the same mask again does nothing; otherwise the old mask is detached
                // before the new one is attached to this entity.
                if (_mask == value)
                    return;
                if (_mask != null)
                {
                    _mask.assignTo(null);
                }
                _mask = value;

                if (value != null)
                {
                    _mask.assignTo(this);
                }
            }
        }

        public virtual void setHitbox(int _width = 0, int _height = 0, int renderOffsetX = 0, int renderOffsetY = 0)
        {
            Width = (uint) _width;
            Height = (uint) _height;

            // Offsets are stored negated: a renderOffsetX of 4 gives renderObject.X = -4.
            renderObject.X = -renderOffsetX;
            renderObject.Y = -renderOffsetY;
            
        }

        /// <summary>
        /// Only the size is taken; the rectangle's position is ignored and render offsets reset to
        /// 0.
        /// </summary>
        public virtual void setHitboxTo(Rectangle o)
        {
            setHitbox(o.Width, o.Height, 0, 0);
        }

        public virtual void setHitboxTo(Texture2D o)
        {
            setHitbox(o.Width, o.Height, 0, 0);

        }



        public float distanceFrom(Entity e, bool useHitboxes = false)
        {
            // Without hitboxes this is the distance between top-left corners: (0,0) to (3,4) gives
            // 5.
            if (!useHitboxes) return (float)Math.Sqrt((X - e.X) * (X - e.X) + (Y - e.Y) * (Y - e.Y));
            return FP.distanceRects(X, Y, Width, Height, e.X, e.Y, e.Width, e.Height);
        }

        public float distanceToPoint(float px, float py, bool useHitbox = false)
        {
            if (!useHitbox) return (float)Math.Sqrt((X - px) * (X - px) + (Y - py) * (Y - py));
            return (float)FP.distanceRectPoint(px, py, X, Y, Width, Height);
        }

        public float distanceToRect(float rx, float ry, float rwidth, float rheight)
        {
            return FP.distanceRects(rx, ry, rwidth, rheight, X, Y, Width, Height);
        }

        /// <summary>
        /// Drops the namespace: A.B.Player gives Player. A name with no dot is returned whole,
        /// since LastIndexOf gives -1 and Substring starts at 0.
        /// </summary>
        public string toString()
        {
            string str = _class.ToString();
            return str.Substring(str.LastIndexOf('.') + 1);
        }

        public virtual void moveBy(float x, float y, string solidType = null, bool sweep = false)
        {
            // x and y are added to the VX and VY remainders, and only the rounded whole part moves
            // this call. Math.Round rounds halves to even: three calls with 0.4 move 0, then 1 (VX
            // 0.8 rounds to 1, leaving -0.2), then 0; a lone 0.5 moves 0 and stays pending.
            VX += x;
            VY += y;
            x = Convert.ToSingle(Math.Round(VX));
            y = Convert.ToSingle(Math.Round(VY));
            VX -= x;
            VY -= y;

            // With a solid type, Y is resolved before X. If sweep is set or the full destination
            // collides, the entity steps one pixel at a time; on a blocked step moveCollideY
            // decides, where true stops and drops the rest of this move and false steps through.
            // An unblocked move jumps the whole amount at once.
            if (solidType != null)
            {
                int sign;
                if (y != 0)
                {
                    if (sweep || collideTypes(solidType, X, Y + y) != null)
                    {
                        sign = y > 0 ? 1 : -1;
                        // y is a whole number after rounding, so subtracting sign reaches exactly
                        // 0 and the loop ends.
                        while (y != 0)
                        {
                            Entity e;
                            if ((e = collideTypes(solidType, X, Y + sign)) != null)
                            {
                                if (moveCollideY(e))
                                {
                                    break;
                                }
                                else Y += sign;
                            }
                            else Y += sign;
                            y -= sign;
                        }
                    }
                    else Y += y;
                }

                if (x != 0)
                {
                    if (sweep || collideTypes(solidType, X + x, Y) != null)
                    {
						sign = x > 0 ? 1 : -1;
                        while (x != 0)
                        {
                            Entity e;
							if ((e = collideTypes(solidType, X + sign, Y)) != null)
                            {
                                if (moveCollideX(e))
                                {
                                    break;
                                }
                                else X += sign;
                            }
							else X += sign;
							x -= sign;
                        }
                    }
                    else X += x;
                }
            }
            else
            {
                X += x;
                Y += y;
            }
        }

		/// <summary>
		/// Same as the string overload, but solid types are tried in list order through
		/// collideTypes.
		/// </summary>
		public virtual void moveBy(float x, float y, List<string> solidType = null, bool sweep = false)
		{
			VX += x;
			VY += y;
			x = Convert.ToSingle(Math.Round(VX));
			y = Convert.ToSingle(Math.Round(VY));
			VX -= x;
			VY -= y;

			if (solidType != null)
			{
				int sign;
				if (y != 0)
				{
                    if (sweep || collideTypes(solidType, X, Y + y) != null)
                    {
                        sign = y > 0 ? 1 : -1;
                        while (y != 0)
                        {
                            Entity e;
                            if ((e = collideTypes(solidType, X, Y + sign)) != null)
                            {
                                if (moveCollideY(e))
                                {
                                    break;
                                }
                                else Y += sign;
                            }
                            else Y += sign;
                            y -= sign;
                        }
                    }
                    else Y += y;
                }

				if (x != 0)
				{
                    if (sweep || collideTypes(solidType, X + x, Y) != null)
                    {
						sign = x > 0 ? 1 : -1;
                        while (x != 0)
                        {
                            Entity e;
							if ((e = collideTypes(solidType, X + sign, Y)) != null)
                            {
                                if (moveCollideX(e))
                                {
                                    break;
                                }
                                else X += sign;
                            }
							else X += sign;
							x -= sign;
                        }
                    }
                    else X += x;
                }
            }
            else
            {
                X += x;
                Y += y;
            }
		}

        /// <summary>
        /// Goes through moveBy with the difference, so collisions, sweeping and the pending
        /// sub-pixel remainder all apply.
        /// </summary>
        public void moveTo(float x, float y, string solidType = null, bool sweep = false)
        {
            moveBy(x - X, y - Y, solidType, sweep);
        }

        public void moveTo(float x, float y, List<string> solidType = null, bool sweep = false)
        {
            moveBy(x - X, y - Y, solidType, sweep);
        }

        /// <summary>
        /// The step length is always amount, whatever the distance, so it is not clamped at the
        /// target. Already at the target, it does not move.
        /// </summary>
        public void moveTowards(float x, float y, float amount, string solidType = null, bool sweep = false)
        {
            _point.X = x - X;
            _point.Y = y - Y;
            // Normalizing is skipped for a zero vector, which would give NaN.
            if (_point != Vector2.Zero) _point = Vector2.Normalize(_point);
            _point *= amount;
            moveBy(_point.X, _point.Y, solidType, sweep);
        }

        public void moveTowards(float x, float y, float amount, List<string> solidType = null, bool sweep = false)
        {
            _point.X = x - X;
            _point.Y = y - Y;
            if (_point != Vector2.Zero) _point = Vector2.Normalize(_point);
            _point *= amount;
            moveBy(_point.X, _point.Y, solidType, sweep);
        }

		/// <summary>
		/// The base returns true, so movement stops at the first blocking pixel; an override
		/// returning false lets the entity pass through that one.
		/// </summary>
		public virtual bool moveCollideX(Entity e)
		{
			return true;
		}

		public virtual bool moveCollideY(Entity e)
		{
			return true;
		}

		public void clampHorizontal(float left, float right, float padding = 0)
		{
			// The right edge is checked last, so an entity wider than the range ends up
			// right-aligned: with left 0, right 10 and width 20, an X of -5 becomes 0, then 10 -
			// 20 = -10.
			if (X < left + padding) X = left + padding;
			if (X + Width > right - padding) X = right - Width - padding;
		}

		public void clampVertical(float top, float bottom, float padding = 0)
		{
			if (Y < top + padding) Y = top + padding;
			if (Y + Height > bottom - padding) Y = bottom - Height - padding;
		}


        virtual public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public Type getClass
        {
            get
            {
                return _class;
            }
        }


    }
}
