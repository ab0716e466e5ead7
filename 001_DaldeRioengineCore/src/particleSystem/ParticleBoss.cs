/*
 * Emits particles from a rectangle: update adds elapsed time and spawns one particle per interval
 * while spawning is on, then recycles particles flagged for removal and updates the rest. spawn
 * turns two random numbers into position, motion, scale, rotation and life within the min/max
 * ranges. It creates each particle in particleWorld or the emitter's world and stores it in a slot
 * array that grows by 50, with firstEmptyI as a search hint. kill stops spawning and lets the
 * emitter remove itself once it holds no particles. added clears leftover particles and moves the
 * emitter into particleWorld when one is set.
 */
using System;
using System.Linq;
using dataClasses;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.utils.tweens;
using Microsoft.Xna.Framework.Graphics;

namespace DaldeRio.engineCore.particleSystem {
	public class ParticleBoss : Entity {

		private bool removeOnEmpty = false;
		private double timeBetweenSpawns = 100;
		private double elapsedTime = 0;
		private Particle[] particles = new Particle[50];
		/// <summary>
		/// Lowest slot likely to be free; it is lowered when a particle is recycled and advanced
		/// after each spawn.
		/// </summary>
		private int firstEmptyI = 0;
		private int numParticles = 0;

		public bool spawning { get; protected set; }
		public float spawnsPerSecond {
			// The interval is 1000 divided by the rate, e.g. 20 gives 50 and 50 gives back 20;
			// setting 0 makes the interval infinite, so no timed spawns happen.
			get { return Convert.ToSingle( 1000 / timeBetweenSpawns ); }
			set { timeBetweenSpawns = 1000 / value; }
		}

		public float velocityMin = 0;
		public float velocityMax = 0;
		public double velocityAngleMin = 0;
		public double velocityAngleMax = 0;
		public float accelerationMin = 0;
		public float accelerationMax = 0;
		public double accelerationAngleMin = 0;
		public double accelerationAngleMax = 0;
		public float scaleInitialMin = 1;
		public float scaleInitialMax = 1;
		public float scaleChangeMin = 0;
		public float scaleChangeMax = 0;
		public float scaleAccelerationMin = 0;
		public float scaleAccelerationMax = 0;
		public float rotationInitialMin = 0;
		public float rotationInitialMax = 0;
		public float rotationChangeMin = 0;
		public float rotationChangeMax = 0;
		public float rotationAccelerationMin = 0;
		public float rotationAccelerationMax = 0;
		public int lifeMin = 100;
		public int lifeMax = 100;
		public Color colorStart = Color.White;
		public Color colorEnd = Color.White;
		public bool fade = false;
		public int fadeTime = 60;
		public float particleLayer = 0;
		public World particleWorld = null;
		public bool killOnAnimationEnd = false;

		public string[] spriteSheetPath;
		public string[] spriteSheetKey;

		public override void update()
		{
			base.update();

			// Removal is requested here, but the rest of this update still runs.
			if ( removeOnEmpty && numParticles <= 0 ) world.remove( this );

			elapsedTime += GameData.elapsedTime;
			// A long frame spawns several particles and keeps the remainder, e.g. interval 50 and
			// 120 elapsed spawn two with 20 left.
			while ( spawning && elapsedTime >= timeBetweenSpawns ) {
				spawn();
				elapsedTime -= timeBetweenSpawns;
			}

			// Recycled slots become null and count toward numParticles again only when refilled.
			for ( int i = particles.Length; --i >= 0; ) {
				if ( particles[i] == null ) continue;
				if ( particles[i].remove ) {
					particles[i].remove = false;
					world.recycle( particles[i] );
					particles[i] = null;
					if ( i < firstEmptyI ) firstEmptyI = i;
					numParticles--;
				} else {
					particles[i].update();
				}
			}
		}

		void spawn()
		{
			if ( particleWorld == null && world == null ) return;

			// Only two random draws feed every property, so they are correlated: a particle at the
			// left edge (xRand 0) always gets velocityAngleMin and rotationInitialMin.
			double xRand = Utils.random.NextDouble();
			double yRand = Utils.random.NextDouble();

			float pX = Convert.ToSingle( left + ( xRand * Width ) );
			float pY = Convert.ToSingle( top + ( yRand * Height ) );

			double velocityAngle = velocityAngleMin + ( xRand * ( velocityAngleMax - velocityAngleMin ) );
			double velocityStrength = velocityMin + ( yRand * ( velocityMax - velocityMin ) );
			Vector2 velocity = new Vector2();
			velocity.X = Convert.ToSingle( Math.Cos( velocityAngle ) * velocityStrength );
			velocity.Y = Convert.ToSingle( Math.Sin( velocityAngle ) * velocityStrength );

			double accelerationAngle = accelerationAngleMin + ( xRand * ( accelerationAngleMax - accelerationAngleMin ) );
			double accelerationStrength = accelerationMin + ( yRand * ( accelerationMax - accelerationMin ) );
			Vector2 acceleration = new Vector2();
			acceleration.X = Convert.ToSingle( Math.Cos( accelerationAngle ) * accelerationStrength );
			acceleration.Y = Convert.ToSingle( Math.Sin( accelerationAngle ) * accelerationStrength );

			Vector2 scale = new Vector2();
			scale.Y = scale.X = scaleInitialMin + Convert.ToSingle( yRand * ( scaleInitialMax - scaleInitialMin ) );
			Vector2 scaleChange = new Vector2();
			scaleChange.Y = scaleChange.X = scaleChangeMin + Convert.ToSingle( xRand * ( scaleChangeMax - scaleChangeMin ) );
			Vector2 scaleAcceleration = new Vector2();
			scaleAcceleration.Y = scaleAcceleration.X = scaleAccelerationMin + Convert.ToSingle( yRand * ( scaleAccelerationMax - scaleAccelerationMin ) );

			float rotation = rotationInitialMin + Convert.ToSingle( xRand * ( rotationInitialMax - rotationInitialMin ) );
			float rotationVelocity = rotationChangeMin + Convert.ToSingle( yRand * ( rotationChangeMax - rotationChangeMin ) );
			float rotationAcceleration = rotationAccelerationMin + Convert.ToSingle( xRand * ( rotationAccelerationMax - rotationAccelerationMin ) );

			// Random.Next excludes lifeMax, so life ranges from lifeMin to lifeMax - 1; equal
			// bounds give lifeMin.
			int life = Utils.random.Next( lifeMin, lifeMax );

			Particle p;
			if ( particleWorld != null ) p = particleWorld.create( typeof( Particle ), false ) as Particle;
			else p = world.create( typeof( Particle ), false ) as Particle;
			p.remove = false;

			// If the hinted slot is taken, the array is searched from there for a null slot; a
			// result of -1 grows it by 50 and uses the first new slot.
			int pI = firstEmptyI;
			if ( particles[pI] != null ) {
				pI = Utils.findArrayIndex<Particle>( particles, pI, z=>z==null );
			}
			if ( pI == -1 ) {
				pI = particles.Length;
				Array.Resize<Particle>( ref particles, pI + 50 );
				particles[pI] = p;
				firstEmptyI = pI + 1;
			} else {
				particles[pI] = p;
				// At the last index the hint stays put, so the next spawn finds it occupied and
				// searches again.
				firstEmptyI = pI < particles.Length - 1 ? pI + 1 : pI;
			}

			numParticles++;

			p.X = pX;
			p.Y = pY;
			p.setLife( life );
			// Each slot sits slightly lower in depth, e.g. slot 3 with particleLayer 0.5 gives
			// 0.49997.
			p.layer = particleLayer - pI * 0.00001f;
			p.fade = fade;
			p.fadeTime = fadeTime;
			p.colorStart = colorStart;
			p.colorEnd = colorEnd;

			// Path and key are picked as a pair, limited by the shorter array; a recycled particle
			// keeps its sheet when the pair matches, and reset below restarts its animation either
			// way.
			int idI = Utils.random.Next( Math.Min( spriteSheetPath.Length, spriteSheetKey.Length ) );
			if(p.renderObject.spritesheetPath != spriteSheetPath[idI] || p.renderObject.keyString != spriteSheetKey[idI])
				p.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(spriteSheetPath[idI], spriteSheetKey[idI]));
			p.renderObject.reset();
			p.renderObject.color = colorStart;
			// Origin is the centre of frame 0, using integer division, so width 15 gives 7.
			p.renderObject.origin = new Vector2( p.renderObject.renderRect.Width / 2, p.renderObject.renderRect.Height / 2 );

			p.Velocity = velocity;
			p.Acceleration = acceleration;

			p.renderObject.scale = scale;
			p.ScaleVelocity = scaleChange;
			p.ScaleAcceleration = scaleAcceleration;

			p.renderObject.rotation = rotation;
			p.RotationVelocity = rotationVelocity;
			p.RotationAcceleration = rotationAcceleration;

			p.killOnAnimation = killOnAnimationEnd;
		}

		public override void render()
		{
			// Only the particles are drawn; the base render is not called.
			Array.ForEach( particles, renderParticle );
		}

		void renderParticle( Particle p ) {
			if(p == null)
				return;
			p.render();
		}

		public void burst(int count) {
			// Post-decrement with > 0 spawns count particles, e.g. burst(3) spawns three.
			while ( count-- > 0 ) {
				spawn();
			}
		}

		public void kill() {
			spawning = false;
			removeOnEmpty = true;
		}

		/// <summary>
		/// Resetting elapsedTime delays the first timed spawn by one full interval.
		/// </summary>
		public void start() {
			spawning = true;
			removeOnEmpty = false;
			elapsedTime = 0;
		}

		public void stop() {
			spawning = false;
		}

		public override void added()
		{
			base.added();
			// Particles left from an earlier stay are recycled before the emitter starts again.
			for ( int i = particles.Length; --i >= 0; ) {
				if ( particles[i] == null ) continue;
				particles[i].remove = false;
				world.recycle( particles[i] );
				particles[i] = null;
			}
			numParticles = 0;
			elapsedTime = 0;

			// An emitter added to a world other than particleWorld is removed from it and added to
			// particleWorld instead.
			if ( particleWorld != null && world != particleWorld ) {
				world.remove( this );
				particleWorld.add( this );
			}
		}

		public override void removed()
		{
			// The particles are kept, so added() can recycle them when the emitter is added again.
			base.removed();
		}
	}
}
