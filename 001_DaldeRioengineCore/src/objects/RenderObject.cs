/*
 * Draws one image for a parent entity, either a whole still texture or the current frame of a
 * sprite sheet's animation, at the parent's position plus its own X and Y. render works out the
 * draw point, then calls setupRender, which chooses flip effects, the source rectangle and frame
 * offsets and advances the animation. useSpriteSheet and useStill swap the image and reset the
 * animation state. The static point and vector are scratch values shared by every instance and
 * overwritten on each render call. A locked object skips setupRender and redraws its last frame
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using dataClasses;
using DaldeRio.engineCore.utils;
using System.Diagnostics;

namespace DaldeRio.engineCore.objects {
	public class RenderObject {

		/// <summary>
		/// Dereferenced by render, setupRender and renderRect, so those need a parent.
		/// </summary>
		protected Entity _parent = null;

		public Color color = new Color( 255, 255, 255, 255 );

		public string spritesheetPath;
		public string keyString;

		/// <summary>
		/// Counts setupRender calls spent on the current frame, compared against that frame's
		/// frameHold.
		/// </summary>
		protected int animationHoldI = 0;
		private int _animationFrame;
		public int animationFrame {
			get { return _animationFrame; }
			protected set { _animationFrame = value; }
		}
		protected SpriteSheet _spriteSheet;
		public Vector2 scale = new Vector2( 1, 1 );
		protected bool _flipped = false;
		protected Texture2D texture = null;
		protected Dictionary<string, SpriteSheet> dSpriteSheets = new Dictionary<string, SpriteSheet>();

		protected static Point point = new Point();
		protected static Vector2 vector = new Vector2();

		protected Rectangle _renderRect = new Rectangle();
		public float layerOffset = 0;
		protected int xOffset = 0;
		protected int yOffset = 0;

		public float rotation = 0;
		public Vector2 origin = new Vector2();

		public bool relative = true;
		public bool locked = false;

		protected Rectangle rect = new Rectangle();
		protected SpriteEffects sE = SpriteEffects.None;

		/// <summary>
		/// Fired when an animation pass ends; repeat keeps it for later passes.
		/// </summary>
		protected callbackDelegate callback = null;
		protected bool repeat = false;

		private float _X;
		public float X { get { return _X; } set { _X = value; } }

		private float _Y;
		public float Y { get { return _Y; } set { _Y = value; } }

		public RenderObject(Entity parent) {
			this.animationFrame = 0;
			this.spriteSheet = null;
			this._parent = parent;
		}

		public virtual void render(SpriteBatch SB = null) {
			// Without a texture nothing is drawn and the animation does not advance, because
			// setupRender is skipped too.
			if ( texture == null ) return;

			// Relative objects are shifted by the virtual camera and floored, while absolute ones
			// are truncated, so -1.5 gives -2 here but -1 below.
			if ( relative ) {
				point.X = (int)Math.Floor(X + _parent.X - GameData.virtualCam.X);
				point.Y = (int)Math.Floor(Y + _parent.Y - GameData.virtualCam.Y);
			}
			else {
				point.X = (int)(X + _parent.X);
				point.Y = (int)(Y + _parent.Y);
			}
			// setupRender adds the frame offsets to point itself, so locked objects re-add the
			// offsets it stored last time and keep the stored source rectangle.
			if ( !locked ) {
				setupRender();
			} else {
				point.X += xOffset;
				point.Y += yOffset;
			}
			vector.X = point.X;
			vector.Y = point.Y; 

			if ( SB != null ) {
				// Draw depth is the parent's layer plus layerOffset.
				SB.Draw( texture, vector, rect, color, rotation, origin, scale, sE, _parent._layer + layerOffset );
			} else {
				GameData.SPRITEBATCH.Draw( texture, vector, rect, color, rotation, origin, scale, sE, _parent._layer + layerOffset );
			}
		}

		public void setupRender() {
			sE = SpriteEffects.None;
			if ( _parent.flipped ) sE = SpriteEffects.FlipHorizontally; 
			if ( _parent.flippedVertical ) sE |= SpriteEffects.FlipVertically;

			// A still texture uses its full bounds; otherwise the current animation frame supplies
			// the rectangle and offsets.
			if ( spriteSheet == null && texture != null ) {
				rect = texture.Bounds;
			} else {
				// When flipped the offset is mirrored across the parent's width, e.g. frame width
				// 20, xOffset 2 and parent width 16 give -(20 + 2 - 16) = -6.
				xOffset = !_parent.flipped ? spriteSheet.data.animation[animationFrame].xOffset : -( spriteSheet.data.animation[animationFrame].width + spriteSheet.data.animation[animationFrame].xOffset - (int)_parent.Width );
				yOffset = spriteSheet.data.animation[animationFrame].yOffset;

				point.X += xOffset;
				point.Y += yOffset;

				rect.X = spriteSheet.data.animation[animationFrame].x;
				rect.Y = spriteSheet.data.animation[animationFrame].y;
				rect.Width = spriteSheet.data.animation[animationFrame].width;
				rect.Height = spriteSheet.data.animation[animationFrame].height;

				// Frames advance per setupRender call, not per unit of time: with frameHold 3 the
				// frame changes on the third call.
				animationHoldI++;
				if ( animationHoldI >= spriteSheet.data.animation[animationFrame].frameHold ) {
					animationHoldI = 0;
					animationFrame++;
					if ( animationFrame >= spriteSheet.data.animation.Length ) {
						// "loop" and any unknown action restart at frame 0; "hold" steps back to
						// the last frame and locks, so later renders stop calling setupRender.
						switch ( spriteSheet.data.animationEndAction ) {
							case "loop":
								animationFrame = 0;
								break;
							case "hold":
								animationFrame--;
								locked = true;
								break;
							default:
								animationFrame = 0;
								break;
						}
						// Runs at the end of each pass, after the end action; without repeat it
						// fires once and is cleared first, so it may set a new callback or sheet.
						callbackDelegate ended = callback;
						if ( !repeat ) callback = null;
						if ( ended != null ) ended();
					}
				}
			}
		}

		public void reset() {
			animationFrame = 0;
			animationHoldI = 0;
			locked = false;
		}

		/// <summary>
		/// Clears the sheet so setupRender draws the full texture; the frame counter and callback
		/// are left as they are.
		/// </summary>
		public void useStill( Texture2D _texture )
		{
			locked = false;
			this.texture = _texture;
			this._spriteSheet = null;
		}

		public void useSpriteSheet( SpriteSheet _spriteSheet ) {
			// The same path and key means the current sheet is kept with its frame, counter and
			// callback untouched.
			if(spriteSheet != null && _spriteSheet != null && _spriteSheet.Path == spriteSheet.Path && _spriteSheet.Key == spriteSheet.Key) return;

			locked = false;

			if ( _spriteSheet != null ) {
				spriteSheet = _spriteSheet;

				// A sheet without data is logged and replaced by the empty state via the null
				// branch.
				if ( spriteSheet.data == null ) {
					Debug.WriteLine( "BAD SPRITESHEET! KEY NOT FOUND| Path : " + _spriteSheet.Path );
					useSpriteSheet( null );
					return;
				}
				texture = AssetLoader.Load<Texture2D>( @spriteSheet.data.graphicPath, _parent.ContentType );

				this.spritesheetPath = _spriteSheet.Path;
				this.keyString = _spriteSheet.Key;

				// Switching sheets drops any callback and restarts at frame 0.
				callback = null;
				reset();

				// A single-frame sheet on a DecoEntity is set up once and locked, so its rectangle
				// and offsets are never recomputed.
				if ( _parent is DecoEntity ) {
					if ( spriteSheet.data.animation.Length == 1 ) {
						setupRender();
						locked = true;
					}
				}
			} else {
				spriteSheet = null;
				texture = null;

				spritesheetPath = "";
				keyString = "";

				callback = null;
				reset();
			}
		}

		public void setCallback( callbackDelegate _callback, bool _repeat = false ) {
			this.callback = _callback;
			this.repeat = _repeat;
		}

		/// <summary>
		/// A frame past the end wraps to 0, e.g. overrideFrame(7) on a five-frame sheet shows frame
		/// 0.
		/// </summary>
		public void overrideFrame( int frame ) {
			animationFrame = frame;
			if ( frame >= getAnimationFrames() )
				animationFrame = 0;
			animationHoldI = 0;
		}

		public int getAnimationFrames() {
			return getAnimationFrames( spriteSheet );
		}

		/// <summary>
		/// Counts entries by enumeration, which gives the same number as the animation array's
		/// Length.
		/// </summary>
		public int getAnimationFrames( SpriteSheet ss )
		{
			int a = 0;
			foreach ( var thisone in ss.data.animation )
				a++;
			return a;
		}

		/// <summary>
		/// Sums every frameHold, giving the number of setupRender calls in one pass, e.g. holds 2
		/// and 3 give 5.
		/// </summary>
		protected int getAnimationTotalFrames( SpriteSheet ss ) {
			int totalFrames = 0;
			foreach ( var thisone in ss.data.animation )
				totalFrames += thisone.frameHold;
			return totalFrames;
		}

		public Texture2D getTexture() {
			return texture;
		}

		public bool hasTexture {
			get {
				return texture != null;
			}
		}

		/// <summary>
		/// Bounds in world space with no camera shift, using the same flip-mirrored X offset as
		/// setupRender; the sprite-sheet Y is one pixel lower than the drawn position.
		/// </summary>
		public Rectangle renderRect
		{
			get
			{
				if ( spriteSheet == null ) {
					if ( texture != null ) {
						_renderRect.X = (int)( X + _parent.X );
						_renderRect.Y = (int)( Y + _parent.Y );
						_renderRect.Width = texture.Width;
						_renderRect.Height = texture.Height;
						return _renderRect;
					}
					else return Rectangle.Empty;
				}
                else
                {
                    // Reads the current animationFrame, so the bounds follow the animation but can
                    // lag the frame that was drawn by one step.
                    _renderRect.X = !_parent.flipped ? (int)(X + _parent.X) + spriteSheet.data.animation[animationFrame].xOffset : (int)(X + _parent.X) - (spriteSheet.data.animation[animationFrame].width + spriteSheet.data.animation[animationFrame].xOffset - (int)_parent.Width);
                    _renderRect.Y = (int)(Y + _parent.Y) + spriteSheet.data.animation[animationFrame].yOffset + 1;
					_renderRect.Width = spriteSheet.data.animation[animationFrame].width;
					_renderRect.Height = spriteSheet.data.animation[animationFrame].height;
					return _renderRect;
				}
            }
		}

		public SpriteSheet spriteSheet { get { return _spriteSheet; } protected set { _spriteSheet = value; } }

		public delegate void callbackDelegate();
	}
}
