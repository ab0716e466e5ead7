/*
 * Draggable editor marker whose screen position and spawn timing are two views of one value.
 * Setting time or spawnX moves the marker, and moving it through X or Y recomputes time and
 * spawnX. The static compression factors set the scale for every marker.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.objects;
using dataClasses.levelStructure;

namespace BrabeVik.editor
{
    public class WaveEntity : Entity
    {
        /// <summary>
        /// Time units per vertical pixel and spawn units per horizontal pixel, shared by all
        /// markers.
        /// </summary>
        public static double timeCompression = 50;
        public static float spaceCompression = 3f;

        public RenderObject tier;
        
        private double _time;
        public double time 
        { 
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                // Later times sit higher on screen: time 5000 gives Y = 662 - 100 = 562.
                base.Y = 662 - (int)Math.Round(value / timeCompression);
            }
        }
        
        private int _spawnX;
        public int spawnX
        {
            get
            {
                return _spawnX;
            }
            set
            {
                _spawnX = value;
                // spawnX 300 gives X = 92 + 100 = 192; the X setter inverts this and truncates
                // back to int.
                base.X = 92 + (value / spaceCompression);
            }
        }

        public override float Y
        {
            get
            {
                return base.Y;
            }
            set
            {
                // Inverse of the time setter, since 720 - 58 is 662; Y 562 gives time back as
                // 5000.
                this._time = (-value + 720 - 58) * timeCompression;
                base.Y = value;
            }
        }

        public override float X
        {
            get
            {
                return base.X;
            }
            set
            {
                this._spawnX = (int)((value - 92) * spaceCompression);
                base.X = value;
            }
        }

        public bool dragging = false;

        public SpawnData data = null;
        
        public WaveEntity()
            : base()
        {
            tier = new RenderObject(this)
            {
                Y = -4
            };

            setHitbox(16, 16, 0, 0);
        }
        public override void update()
        {
            if (dragging)
            {
                if (!GameInput.mouseLeft.check)
                {
                    dragging = false;
                }
                else
                {
                    KeyboardState keys = Keyboard.GetState();

                    if (!keys.IsKeyDown(Keys.LeftShift) && !keys.IsKeyDown(Keys.RightShift))
                    {
                        // Without Shift the marker snaps to a 10-pixel grid, with Y snapped as a
                        // distance above 670 and then converted back: mouseY 523 gives 147,
                        // snapped to 140, so Y = 670 - 140 - 8 = 522. The -8 is half the 16-pixel
                        // hitbox.
                        this.X = (int)(GameInput.mouseX / 10) * 10 - 8;
                        this.Y = (int)((670 - GameInput.mouseY) / 10) * 10;
                        this.Y = 670 - Y - 8;
                    }
                    else
                    {
                        this.X = GameInput.mouseX - 8;
                        this.Y = GameInput.mouseY - 8;
                    }
                }
            }

            base.update();
        }

        public override void render()
        {
            base.render();
            // The tier object, offset 4 pixels up, is drawn after the entity itself.
            tier.render(null as SpriteBatch);
        }
    }
}
