/*
 * A player bullet that moves at currentAngle with speed velocityHypotenuse and can home in on the
 * nearest enemy of the type its color can hit. setInformation chooses the sprite, its size and the
 * collision type from the color and the bullet-damage upgrade level. added finds a first target
 * near the aim point. update steers, moves, and recycles the bullet once it leaves the active
 * area. When it touches an Enemy or a boss HitArea, it deals damage directly, or from damage level
 * 3 spawns an AreaDamage zone instead. It then shows an impact effect and recycles itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;

namespace BrabeVik.objects
{
    class Projectile : EntityBase
    {
        public int Origin { get; protected set; }
        public Color color { get; protected set; }

        public double aimAssist = 0;
        public double currentAngle = 0;
        public double velocityHypotenuse = 0;
        private double lastAngle;

        private Entity target = null;

        private float aimX;
        private float aimY;


        /// <summary>
        /// The parameterless form leaves aim, color and collision list unset. setInformation must
        /// run before the bullet is added, because added reads collideWithList[0].
        /// </summary>
        public Projectile() : base(0,0,0 ) { setup(); }
        public Projectile( int playerIndex, float aX, float aY, Color Color, float x = 0, float y = 0) : base(x,y,0)
        {
            setInformation(playerIndex, aX, aY, Color);

            X = x;
            Y = y;

            setup();
        }

        public void setInformation(int playerIndex, float aX, float aY, Color Color)
        {
            aimX = aX;
            aimY = aY;
            color = Color;
            // Holds exactly one type, the enemy type for this color; added and update use index 0.
            collideWithList = new List<string> {   Enemy.GetTargetEnemyTypeFromColor( color )  };

            // ColorRef[1] gives BLUE, [2] GREEN and [3] YELLOW; any other color gives RED.
            string type = "RED"; if (color == GameData.ColorRef[1]) type = "BLUE"; if (color == GameData.ColorRef[2]) type = "GREEN"; if (color == GameData.ColorRef[3]) type = "YELLOW";
            string size = "SMALL";

            // Damage levels 0–2 use SMALL, 3–5 MEDIUM and 6–7 LARGE. The origin X below (10, 12,
            // 15) follows the same bands.
            switch (PlayerStatus.BulletDamage.levelsCurrent)
            {
                case 3:
                case 4:
                case 5: size = "MEDIUM"; break;
                case 6:
                case 7: size = "LARGE"; break;
            }

            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(   "effects/bulletsXML", type + "_" + size, AssetLoader.ContentType.INTERNAL));
            renderObject.reset();
            renderObject.origin.X =  10;
            renderObject.origin.Y = 7;
            switch (PlayerStatus.BulletDamage.levelsCurrent)
            {
                case 3:
                case 4:
                case 5: renderObject.origin.X = 12; break;
                case 6:
                case 7: renderObject.origin.X = 15; break;
            }

            Origin = playerIndex;
            // NaN never equals any value, so the first update always works out velocity and
            // rotation.
            lastAngle = Double.NaN;
            aimAssist = PlayerStatus.bulletAimAssist;
        }

        private void setup()
        {
            setHitbox(20, 20, 0, 0);

            layer = 0;
        }

        public override void added()
        {
            base.added();
            target = world.nearestToPoint(collideWithList[0], aimX, aimY, false);
        }

        public override void removed()
        {
            base.removed();
        }

        public override void update()
        {
            // Turns currentAngle toward the target's centre by aimAssist each frame. A target with
            // no world has left play, and a new one is looked for only when aimAssist is non-zero.
            if (target != null && target.world != null)
            {
                double angleToTarget = Math.Atan2(target.Y + target.halfHeight - Y, target.X + target.halfWidth- X);

                currentAngle = Utils.adjustAngleToTargetByAmount(currentAngle, angleToTarget, aimAssist);
            }
            else if( aimAssist != 0 )
            {
                target = world.nearestToPoint(collideWithList[0], X,Y, false);
            }
            

            // Velocity and rotation are worked out again only when the angle changes. For example,
            // angle 0 at speed 10 gives velocity (10, 0) and a sprite rotation of π/2.
            if (lastAngle != currentAngle)
            {
                velocity.X = Convert.ToSingle(Math.Cos(currentAngle) * velocityHypotenuse);
                velocity.Y = Convert.ToSingle(Math.Sin(currentAngle) * velocityHypotenuse);

                renderObject.rotation = Convert.ToSingle(currentAngle) + MathHelper.PiOver2;
            }

            lastAngle = currentAngle;
            
            base.update();

            if (!GameData.ACTIVEAREA.Contains(Convert.ToInt32(X), Convert.ToInt32(Y)))
                world.recycle(this);

            // The draw layer grows with X + Y: at (640, 360) it is 0.1.
            layer = (X + Y) / 10000;
        }

        #region collision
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

        /// <summary>
        /// Only an Enemy or a boss HitArea's EnemyReference is hit; anything else is ignored and
        /// the bullet keeps going. If an area zone was created, this method deals no damage or
        /// score itself; the zone carries the damage and the player index.
        /// </summary>
        private void attackEnemy(Entity e)
        {
            bool areaOfEffect = AreaDamage();

            Enemy enemy;
            if (e is Enemy)
                enemy = e as Enemy;
            else if (e is bosses.HitArea)
                enemy = (e as bosses.HitArea).EnemyReference;
            else 
                return;

            float damageDealt;
            
            if (!areaOfEffect)
            {
                damageDealt = enemy.ReceiveDamage(PlayerStatus.bulletDamage);
                // Score is the damage dealt × the enemy's HitValue, rounded; for example, 2.5 × 10
                // gives 25.
                PlayerStatus.ReceiveScore(Origin, Convert.ToInt32( Math.Round(damageDealt * enemy.HitValue) ));
            }

            AnimObject a = world.create(typeof(AnimObject), true) as AnimObject;
            a.setup(X, Y, SpriteSheet.getSpriteSheet("effects/bulletEffects", "BULLET_IMPACT", AssetLoader.ContentType.INTERNAL));
            a.renderObject.rotation = Convert.ToSingle(currentAngle + Math.PI / 2);
            a.renderObject.color = color;
            a.renderObject.origin = new Vector2(a.renderObject.renderRect.Width / 2, 10);

            SoundManager.playSound("FX_inGame_impactEnemy");
            world.recycle(this);
        }

        /// <summary>
        /// Below damage level 3 it returns false. Levels 3–5 give an 80 px square with the small
        /// sprite, and 6–7 a 200 px square with the large one; any other level leaves the size at
        /// 0. The square is centred on the bullet's centre.
        /// </summary>
        private bool AreaDamage()
        {
            if (PlayerStatus.BulletDamage.levelsCurrent < 3)
                return false;

            int dimension = 0;
            switch (PlayerStatus.BulletDamage.levelsCurrent)
            {
                case 3: dimension = 80; break;
                case 4: dimension = 80; break;
                case 5: dimension = 80; break;
                case 6: dimension = 200; break;
                case 7: dimension = 200; break;
            }

            AreaDamage a = world.create(typeof(AreaDamage), true) as AreaDamage;
            a.renderObject.useSpriteSheet(null);
            a.color = color;
            a.fromPlayer = Origin;
            a.damage = PlayerStatus.bulletDamage;
            a.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("effects/bulletEffects", dimension == 200 ? "LARGE_AREAOFEFFECT" : "SMALL_AREAOFEFFECT", AssetLoader.ContentType.INTERNAL));
            a.renderObject.color = color;
            a.renderObject.setCallback(a.ANIMATION_OVER, false);
            a.setHitbox(dimension, dimension);

            a.X = centerX - dimension / 2;
            a.Y = centerY - dimension / 2;
            return true;
        }
        #endregion
    }
}
