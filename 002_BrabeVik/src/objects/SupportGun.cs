/*
 * A support turret that sweeps back and forth across the screen and, while the support system has
 * at least one level, regularly releases a projectile it has been holding. update moves the
 * turret, keeps the held projectile under it and drains an accumulated cooldown, calling fire once
 * for each full recharge period. fire lets go of the held projectile and spawns a new held one.
 * added resets the sweep and arms the first held projectile when the turret enters a world.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using BrabeVik.ui;
using System;

namespace BrabeVik.objects
{
    class SupportGun : Entity
    {
        /// <summary>
        /// Time accumulated toward the next shot; any leftover past a full recharge period carries
        /// over to the next one.
        /// </summary>
        double supportCoolDown;
        double time = 0;
        SupportProjectile attachedProjectile = null;


        public SupportGun()
        {
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "supportBase"));
        }

        public override void render()
        {
            // Hidden entirely while the support system has no levels.
            if (PlayerStatus.SupportSystem.levelsCurrent == 0) return;
            base.render();
        }

        public override void update()
        {
            // Sine sweep centred at 640 with amplitude 550, so X always stays between 90 and 1190.
            X = 640.0f + ((float)Math.Sin(time / 2000) * 550);
            if (attachedProjectile != null) attachedProjectile.X = X;
            time += GameData.elapsedTime;
            if (PlayerStatus.SupportSystem.levelsCurrent != 0)
            {
                supportCoolDown += GameData.elapsedTime;
                // A while rather than an if, so a long frame fires once per whole period it
                // covers; e.g. cooldown 250 with recharge 100 fires twice and leaves 50.
                while (supportCoolDown >= PlayerStatus.supportRecharge)
                {
                    supportCoolDown -= PlayerStatus.supportRecharge;
                    fire();
                }
            }
            base.update();
        }

        public override void added()
        {
            time = 0;
            base.added();
            if (PlayerStatus.SupportSystem.levelsCurrent == 0) return;
            attachedProjectile = world.create(typeof(SupportProjectile), true) as SupportProjectile;
            attachedProjectile.free = false;
            attachedProjectile.damage = PlayerStatus.supportDamage;
            attachedProjectile.target = null;
            attachedProjectile.X = X;
            attachedProjectile.Y = Y - 35;
        }

        private void fire()
        {
            if (world == null) return;
            // Marks the held projectile free and replaces it with a new held one (free = false)
            // placed 35 above the turret, which update then keeps aligned with the turret's X.
            if (attachedProjectile != null) attachedProjectile.free = true;
            SoundManager.playSound("FX_inGame_supportShot");
            attachedProjectile = world.create(typeof(SupportProjectile), true) as SupportProjectile;
            attachedProjectile.free = false;
            attachedProjectile.damage = PlayerStatus.supportDamage;
            attachedProjectile.target = null;
            attachedProjectile.X = X;
            attachedProjectile.Y = Y - 35;
        }
    }
}
