/*
 * A player-owned turret whose barrel turns toward the owning player's position, fires coloured
 * projectiles and shows four cooldown bars. The constructor builds the bar, barrel, base and laser
 * sprites, pins the player's position and aims at it. Each update turns and clamps the angle, then
 * counts down four per-colour cooldowns. It next reads one keystroke per colour by reflection from
 * the player's input, using field names chosen by the fire mode, and spawns projectiles and muzzle
 * flashes for each ready colour whose key is held. Last, it resizes every bar to its cooldown
 * progress. render draws the barrel and laser after the base.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.particleSystem;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;
using BrabeVik.effects;
using dataClasses;

namespace BrabeVik.objects
{
    class Turret : Entity
    {
        private PlayerActor ap;

        /// <summary>
        /// Names of public fields on the player's input object, one per colour slot, chosen each
        /// update from the current fire mode.
        /// </summary>
        private string[] fireConfig;
        private DaldeRio.engineCore.input.Keystroke fireInput;

        public PlayerActor player
        {
            get { return ap; }
            protected set { ap = value; }
        }

        /// <summary>
        /// Each colour has a tinted bar plus an overlay at the same spot; update rescales only the
        /// tinted bars, while angleBar is the barrel sprite and laser is stretched along it.
        /// </summary>
        private RenderObject energyColorR, energyOverlayR, //red
            energyColorB, energyOverlayB, //blue
            energyColorG, energyOverlayG, //green
            energyColorY, energyOverlayY, //yellow

            laser, angleBar;

        /// <summary>
        /// Barrel angle in radians, as returned by Atan2 of the player's position relative to the
        /// turret; update keeps it within [-PI, 0].
        /// </summary>
        private double currentAngle = 0;

        /// <summary>
        /// With energyDrain 1 and energyMax 4.5, up to four colours can fire together in one
        /// update, because 4 * 1 &lt;= 4.5 while a fifth would need 5.
        /// </summary>
        private float energyMax = 4.5f,
            energyCurrent = 0f,
            energyDrain = 1f,
            barrelLength = 80;

        private double turnRate = 0.1;

        /// <summary>
        /// numBullets is the shot count per fired colour; reloadAffect is the first cooling
        /// cooldown's share of the reload divisor, and reloadAlteration is added for each further
        /// one.
        /// </summary>
        int numBullets = 1;
        float reloadAffect = 1f, reloadAlteration = 0f;

        /// <summary>
        /// Slot i of fireRate, fireColor and DOffset always refers to colour GameData.ColorRef[i];
        /// fireRate holds remaining cooldown and fires only at zero or below.
        /// </summary>
        private double[] fireRate = new double[4];
        private bool[] fireColor = new bool[4];
        /// <summary>
        /// Radian offsets subtracted from the barrel angle, so each colour's shots leave a slightly
        /// different point on the barrel tip.
        /// </summary>
        private float[] DOffset = new float[] { .05f, -.05f, .15f, -.15f };

        int energyBarY = -22;

        public Turret(PlayerActor owner, float x = 0f, float y = 0f) : base(x, y) 
        {
            player = owner;

            // The turret starts with full energy.
            energyCurrent = energyMax;
            
            ///*******
            /// Energy Meter is made up of 8 bars, color and overlay, made into 4 categories
            /// in reality we only have one barColor and barOverlay, such that certain barColors -- R,G,B,Y -- are cut off 
            /// and individually colorized when there is more or less than an amount of ammunition
            ///******* 
            
            ///***********************
            /// (R)ed bar color and overlay

            energyColorR = new RenderObject(this)
            {
                X = -86,
                Y = energyBarY,
                layerOffset = 0.000001f,
                color = GameData.ColorRef[0]
            };

            // The overlay shares its colour bar's position and differs only in layerOffset, so the
            // two stack into one bar.
            energyOverlayR = new RenderObject(this)
            {
                X = energyColorR.X,
                Y = energyColorR.Y,
                layerOffset = 0f
            };

            energyColorR.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorColor", AssetLoader.ContentType.NoPreMultiplyAlpha));
            energyOverlayR.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorOverlay", AssetLoader.ContentType.NoPreMultiplyAlpha));

            /*** (B)lue bar color and overlay */

            energyColorB = new RenderObject(this)
            {
                X = -58,
                Y = energyBarY,
                layerOffset = 0.000001f,
                color = GameData.ColorRef[1]
            };

            energyOverlayB = new RenderObject(this)
            {
                X = energyColorB.X,
                Y = energyColorB.Y,
                layerOffset = 0f
            };

            energyColorB.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorColor", AssetLoader.ContentType.NoPreMultiplyAlpha));
            energyOverlayB.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorOverlay", AssetLoader.ContentType.NoPreMultiplyAlpha));
  
            /*** (G)reen bar color and overlay */

            energyColorG = new RenderObject(this)
            {
                X = 42,
                Y = energyBarY,
                layerOffset = 0.000001f,
                color = GameData.ColorRef[2]
            };

            energyOverlayG = new RenderObject(this)
            {
                X = energyColorG.X,
                Y = energyColorG.Y,
                layerOffset = 0f
            };

            energyColorG.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorColor", AssetLoader.ContentType.NoPreMultiplyAlpha));
            energyOverlayG.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorOverlay", AssetLoader.ContentType.NoPreMultiplyAlpha));

            /*** (Y)ellow bar color and overlay */

            energyColorY = new RenderObject(this)
            {
                X = energyColorG.X + 28,
                Y = energyBarY,
                layerOffset = 0.000001f,
                color = GameData.ColorRef[3]
            };

            // The yellow bar sits 28 units right of green, at X = 70, matching the 28-unit gap
            // between red (-86) and blue (-58).
            energyOverlayY = new RenderObject(this)
            {
                X = energyColorY.X,
                Y = energyColorY.Y,
                layerOffset = 0f
            };

            energyColorY.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorColor", AssetLoader.ContentType.NoPreMultiplyAlpha));
            energyOverlayY.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "colorOverlay", AssetLoader.ContentType.NoPreMultiplyAlpha));

            /*** Angle bar */
            
            angleBar = new RenderObject(this)
            {
                origin = new Vector2(25, 79),
                layerOffset = 0.000003f
            };

            // The origin (25, 79) is the pivot the barrel sprite rotates around.
            angleBar.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "turretBarrel", AssetLoader.ContentType.NoPreMultiplyAlpha));
            
            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet("turret/Turret_n_ReticlesXML", "turretBase", AssetLoader.ContentType.NoPreMultiplyAlpha));
            renderObject.layerOffset = 0.000002f;

            /* LASER!!*/
            laser = new RenderObject(this) { layerOffset = 0.000005f };
            laser.useStill(AssetLoader.Load<Texture2D>("effects/laser", AssetLoader.ContentType.NoPreMultiplyAlpha));
            // A bottom-centre origin makes the laser rotate about its base, and a Y scale of 100
            // stretches it far out from the barrel.
            laser.origin = new Vector2(laser.renderRect.Width / 2, laser.renderRect.Height);
            laser.scale.Y = 100;
            byte a = (byte)180;
            // Sets every channel, alpha included, to 180.
            laser.color = new Color(a, a, a, a); 

            /* THE Player */
            player.X = x;
            // The player is placed at the turret's x and at Y = 400.
            player.Y = 400;

            currentAngle = Math.Atan2(player.Y - Y, player.X - X);
            // Adding PI/2 turns the Atan2 angle into a sprite rotation: a player straight above
            // gives -PI/2, which becomes rotation 0.
            angleBar.rotation = Convert.ToSingle(currentAngle) + (float)(Math.PI / 2);

            angleBar.color = renderObject.color = player.getColor();
        }

        public override void update()
        {
            base.update();

            //calculate targeted angle 
            double targetAngle = Math.Atan2(player.Y - Y, player.X - X);

            //set turnRate
            double turn = turnRate;

            //preserve bullet velocity
            double bVelocity = PlayerStatus.bulletVelocity;

            //preserve fire rates, num bullets fired
            int bulletsFiredThisFrame = 0;

             //reload rates
            float reloadUpdate = 0,
                reloadBase = reloadAffect;
            
                //secondary bullet fire loop
            int u = 0,
                i = 0;

                    /////
                    /// Angle setting
                    ///
            
            currentAngle = Utils.adjustAngleToTargetByAmount(currentAngle, targetAngle, turn);

            // This keeps the barrel in the upper half. For example, an angle of 2.0 (down-left)
            // snaps to -PI (pointing left), and 0.5 (down-right) becomes 0 (pointing right).
            if (currentAngle > Math.PI / 2) //if turret up high as it can go, don't go low
            {
                currentAngle = -Math.PI;
            }
            else if (currentAngle > 0) //if turret has passed 0, set to 0
            {
                currentAngle = 0;
            }

            //turn the angle bar proportional to the current angle
            angleBar.rotation = Convert.ToSingle(currentAngle) + (float)(Math.PI / 2);
            // The laser follows the barrel's rotation exactly.
            laser.rotation = angleBar.rotation;

            /////
            //// Energy Handling
            ///
            
            ///
            /// Max variable
            ///
            
            if (energyCurrent > energyMax)
            {
                // Excess energy is capped at energyMax.
                energyCurrent = energyMax;
            }   

            for(i = 0; i < fireRate.Length; i++)
            {
                // Example: with reloadAffect 1, reloadAlteration 0.5 and two cooldowns running,
                // reloadUpdate = 1 + 1.5 = 2.5.
                if (fireRate[i] > 0) //calculate reloadbonus based on how many are on cooldown 
                {
                    reloadUpdate += reloadBase;
                    reloadBase += reloadAlteration;
                }
            }

            for (i = 0; i < fireRate.Length; i++)
            {
                //reduce cooldowns, composite modified by reload Bonus
                fireRate[i] -= GameData.elapsedTime / reloadUpdate; //this makes it go faster the more that are cooling down
            }

            ////
            /// shooting mechanics
            ///
            
            //check mouse and keyboard inputs

            //selects appropriate keystroke array based on game's fire mode
            switch (player.CurrentFireMode)
            {
                case PlayerActor.FireModes.Keyboard:
                    fireConfig = GameData.FireModeKeyboard;
                    break;
                case PlayerActor.FireModes.Buttons:
                    fireConfig = GameData.FireModeButtons;
                    break;
                case PlayerActor.FireModes.Bumpers:
                    fireConfig = GameData.FireModeBumper;
                    break;
                // Any unlisted fire mode uses the bumper layout.
                default:
                    fireConfig = GameData.FireModeBumper;
                    break;
            }

            for (i = 0; i < fireConfig.Length; i++) //get fire inputs from the player based on firemode
            {
                // Reflection fetches the Keystroke stored in the field named fireConfig[i] on the
                // input object's runtime type. A config with more than four names would index past
                // fireColor and fireRate.
                fireInput = (DaldeRio.engineCore.input.Keystroke)player.Input.GetType().GetField(fireConfig[i]).GetValue(player.Input);
                // A colour is ready only when its key is held and its cooldown has run out.
                fireColor[i] = (fireInput.check && fireRate[i] <= 0) ? true : false;

                //count up all of our inputs
                if (fireColor[i])
                {
                    bulletsFiredThisFrame++;
                }
            }

            // Firing is all or nothing: if the held, ready colours cost more than energyCurrent,
            // none of them fire this update.
            if (bulletsFiredThisFrame > 0 && bulletsFiredThisFrame * energyDrain <= energyCurrent)
            {
                double theta = 0;
                for (i = 0; i < fireColor.Length; i++)
                {
                    if (fireColor[i])
                    {
                        //reset cooldown
                        fireRate[i] = PlayerStatus.fireRate;

                        for (u = 0; u < (numBullets); u++)
                        {
                            // The spread grows every second shot: u = 0, 1, 2, 3 gives theta 0,
                            // 0.3, 0.3, 0.6. The sign chosen below then fans them out as 0, +0.3,
                            // -0.3, +0.6.
                            theta = 0.3 * Math.Ceiling((double)u / 2); 

                            // The spawn point is barrelLength (80) units from the turret centre,
                            // along the barrel angle shifted by this colour's DOffset.
                            float xOffset = (float)(barrelLength * Math.Cos(currentAngle - DOffset[i])),
                                    yOffset = (float)(barrelLength * Math.Sin(currentAngle - DOffset[i]));

                            Projectile p = world.create(typeof(Projectile)) as Projectile;
                            p.X = X + xOffset;
                            p.Y = Y + yOffset;
                            // The projectile receives the player's index and position and this
                            // colour.
                            p.setInformation(player.PlayerIndex(), player.X, player.Y, GameData.ColorRef[i]);
                            p.currentAngle = currentAngle + ((u % 2 != 1) ? -theta : theta);
                            p.velocityHypotenuse = bVelocity;
                            p = null;

                            AnimObject sfx = world.create(typeof(AnimObject)) as AnimObject;
                            sfx.setup(X + xOffset, Y + yOffset, SpriteSheet.getSpriteSheet("effects/bulletEffects", "MUZZLE_FLASH", AssetLoader.ContentType.NoPreMultiplyAlpha), false);
                            // The muzzle flash is rotated like the barrel and anchored at its
                            // bottom centre, so it extends out from the tip.
                            sfx.renderObject.rotation = (float)(currentAngle + Math.PI/2);
                            sfx.renderObject.color = GameData.ColorRef[i];
                            sfx.renderObject.origin = new Vector2(sfx.renderObject.renderRect.Width / 2, sfx.renderObject.renderRect.Height);
                        }
                    }
                }
                //Firesound manager
                if (player.fireSound == true)
                {
                    SoundManager.playSound("FX_User_cannon");
                    player.fireSound = false;
                }
                
            } 

            /////
            //// Energy bar management
            /// 
            float efireRate = 1f;

            //red
            efireRate = Convert.ToSingle((PlayerStatus.fireRate - fireRate[0]) / PlayerStatus.fireRate);
            // Fill is the elapsed share of the cooldown. If fireRate is 500 and 125 remains, the
            // bar is 0.75 full; an expired cooldown gives more than 1 and is clamped to a full
            // bar.
            if ((float.IsInfinity(efireRate)) || (efireRate > 1)) { efireRate = 1; }

            // Moving the bar down by its unfilled height makes it grow from the bottom. With
            // height 40 and fill 0.75, Y = -22 + 10 = -12 and scale 0.75.
            energyColorR.Y = energyBarY + energyColorR.renderRect.Height * (1 - efireRate);
            energyColorR.scale.Y = efireRate;
            
            //blue
            efireRate = Convert.ToSingle((PlayerStatus.fireRate - fireRate[1]) / PlayerStatus.fireRate);
            if ((float.IsInfinity(efireRate)) || (efireRate > 1)) { efireRate = 1; }

            energyColorB.Y = energyBarY + energyColorB.renderRect.Height * (1 - efireRate);
            energyColorB.scale.Y = efireRate;

            //green 
            efireRate = Convert.ToSingle((PlayerStatus.fireRate - fireRate[2]) / PlayerStatus.fireRate);
            if ((float.IsInfinity(efireRate)) || (efireRate > 1)) { efireRate = 1; }

            energyColorG.Y = energyBarY + energyColorG.renderRect.Height * (1 - efireRate);
            energyColorG.scale.Y = efireRate;

            //yellow
            efireRate = Convert.ToSingle((PlayerStatus.fireRate - fireRate[3]) / PlayerStatus.fireRate);
            if ((float.IsInfinity(efireRate)) || (efireRate > 1)) { efireRate = 1; }

            energyColorY.Y = energyBarY + energyColorY.renderRect.Height * (1 - efireRate);
            energyColorY.scale.Y = efireRate;

        }

        /// <summary>
        /// The barrel and laser are drawn explicitly after the base, and passing null for each.
        /// </summary>
        public override void render()
        {
            base.render();

            angleBar.render(null);
            laser.render(null);
        }
    }
}
