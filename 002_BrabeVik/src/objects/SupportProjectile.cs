/*
 * A homing energy ball. It fades in over 500 ms and stays put until free is set, then speeds up
 * and turns gradually toward the nearest enemy of the four color target groups. On contact with an
 * enemy or a boss hit area it deals damage, awards score, leaves an impact animation and recycles
 * itself. It is also recycled when it leaves the 1280x720 area. added resets the fade, heading,
 * speed and change tracking each time the projectile enters a world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.particleSystem;

namespace BrabeVik.objects
{
    class SupportProjectile : EntityBase
    {
        public int damage = 1;
        /// <summary>
        /// Fixed screen bounds: the projectile is recycled once its rounded position falls outside
        /// them.
        /// </summary>
        Rectangle activeArea = new Rectangle(0, 0, 1280, 720);

        /// <summary>
        /// Angles are in radians and speeds are per update; from a start speed of 0, 0.4 per update
        /// reaches the cap of 30 after 75 updates.
        /// </summary>
        public double currentAngle = 0, velocityH = 0, velocityStart = 0, accelerationH = 0.4, maxVH = 30;

        /// <summary>
        /// The amount passed to adjustAngleToTargetByAmount on each update.
        /// </summary>
        public double aimAssist = 0.023f;
        public Entity target = null;
        /// <summary>
        /// Reset to NaN in added; since NaN never equals a number, the first free update always
        /// computes the velocity.
        /// </summary>
        double lastV, lastAngle;

        public bool free = false;

        double colorTime = 0;
        float aimX, aimY;

        /// <summary>
        /// Each instance owns its own trail effect, which it kills in removed.
        /// </summary>
        ParticleBoss particleBoss = effects.ParticleDatabase.bulletTrail();

        public SupportProjectile() : base(0,0,0)
        {
            setup();
        }

        public SupportProjectile(float aX,float aY, float x = 0, float y = 0) : base(x, y, 0)
        {
            X = x;
            Y = y;

            setup();
        }

        void setup()
        {
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "energyBall", AssetLoader.ContentType.Data));
            renderObject.reset();

            // This list is also the set of entity groups that getTarget searches.
            collideWithList = new System.Collections.Generic.List<string>();
            collideWithList.Add(Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[0]));
            collideWithList.Add(Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[1]));
            collideWithList.Add(Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[2]));
            collideWithList.Add(Enemy.GetTargetEnemyTypeFromColor(GameData.ColorRef[3]));

            setHitbox(20, 20, 0, 0);
            layer = 0f;
        }
        
        public override void added()
        {
            base.added();

            renderObject.color = Color.Transparent;
            colorTime = 0;
            // Assigns -π/2, pointing straight up on screen, since the sine gives a negative Y
            // velocity.
            currentAngle =- Math.PI/2;
            lastAngle = lastV = double.NaN;
            velocityH = velocityStart;
        }

        public override void removed()
        {
            base.removed();
            particleBoss.kill();
        }

        public override void update()
        {
            colorTime += GameData.elapsedTime;
            if (colorTime >= 500)
                colorTime = 500;
            // Alpha ramps linearly, so at 250 ms the ball is half visible and it is fully opaque
            // from 500 ms.
            renderObject.color = Color.Lerp(Color.Transparent, Color.White, (float)(colorTime / 500));

            if (free)
            {
                velocityH += accelerationH;
                if (velocityH > maxVH)
                    velocityH = maxVH;

                // Drops a target that has left its world, so a new one is searched for below.
                if (target != null && target.world == null)
                    target = null;
                if (target != null && target.world != null)
                {
                    double targetAngle = Math.Atan2((target.Y + target.halfHeight) - Y, (target.X + target.halfWidth) - X);
                    currentAngle = Utils.adjustAngleToTargetByAmount(currentAngle, targetAngle, aimAssist);
                }
                else
                {
                    // A target found here only steers the projectile from the next update.
                    getTarget();
                }

                // The velocity is recomputed only when the heading or speed changed since the last
                // update.
                if (lastAngle != currentAngle || lastV != velocityH)
                {
                    velocity.X = Convert.ToSingle(Math.Cos(currentAngle) * velocityH);
                    velocity.Y = Convert.ToSingle(Math.Sin(currentAngle) * velocityH);
                }
                lastAngle = currentAngle;
                lastV = velocityH;

                base.update();

                if (!activeArea.Contains(Convert.ToInt32(X), Convert.ToInt32(Y)))
                    world.recycle(this);
            }
            // Set on every update, whether or not the projectile is free.
            layer = 0.000001f;
        }

        void getTarget()
        {
            // NaN means nothing found yet; squared distances are compared, which needs no square
            // root and keeps the same order.
            float closestDistance = float.NaN;
            foreach (string s in collideWithList)
            {
                if (!world.entities.ContainsKey(s))
                    continue;

                foreach (Entity e in world.entities[s])
                {
                    if (e == null)
                        continue;

                    // An enemy 30 px right and 40 px below gives 900 + 1600 = 2500.
                    float d = (float)(Math.Pow((e.centerX - X), 2) + Math.Pow((e.centerY - Y), 2));
                    if (d < closestDistance || float.IsNaN(closestDistance))
                    {
                        closestDistance = d;
                        target = e;
                    }
                }
            }
        }

        public override bool moveCollideX(Entity e)
        {
            attackEnemy(e);
            return base.moveCollideX(e);
        }

        public override bool moveCollideY(Entity e)
        {
            attackEnemy(e);
            return base.moveCollideY(e);
        }

        void attackEnemy(Entity e)
        {
            Enemy enemy = null;
            // A boss hit area passes damage to its owning enemy; any other entity is ignored, and
            // the projectile is not recycled.
            if (e is Enemy)
                enemy = (e as Enemy);
            else if (e is bosses.HitArea)
                enemy = (e as bosses.HitArea).EnemyReference;
            else
                return;

            float hp = enemy.ReceiveDamage(damage);
            // Score is the value returned by ReceiveDamage times HitValue, rounded: 1 × 50 gives
            // 50.
            int ss = Convert.ToInt32(Math.Round((hp * enemy.HitValue)));
            PlayerStatus.ReceiveScore(-1, ss);

            AnimObject a = (world.create(typeof(AnimObject), true) as AnimObject);
            a.setup(X, Y, SpriteSheet.getSpriteSheet("effects/bulletEffects", "BULLET_IMPACT", AssetLoader.ContentType.Data), false);
            // The impact sprite is turned a quarter turn past the travel angle and pivots on its
            // horizontal centre, 10 px down.
            a.renderObject.rotation = (float)(currentAngle + (Math.PI / 2));
            a.renderObject.color = Color.White;
            a.renderObject.origin = new Vector2(a.renderObject.renderRect.Width / 2, 10);

            // Recycled on the first hit, so each projectile damages one enemy.
            world.recycle(this);
        }
    }
}
