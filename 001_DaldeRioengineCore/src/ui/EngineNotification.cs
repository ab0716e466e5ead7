/*
 * UI notification driven by a four-state machine. Show() resets alpha, makes it visible and starts
 * FadeIn; update() raises alpha by 5 up to 255, holds for ShowDuration updates, lowers alpha by 5
 * to 0, then hides. Hide() can be called in any state to start the fade-out early.
 */
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;

using System.Runtime.CompilerServices;


using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.ui
{
    public class EngineNotification : Entity
    {
        protected const float BASE_LAYER = 0.5f;
        protected const float TOP_LAYER = 0.4f;

        protected enum State
        {
            FadeIn,
            FadeOut,

            Hold,
            Hide
        }

        protected State CurrentState;
        protected uint Count;

        private string sfx;
        public string SFX { get { return sfx; } set { sfx = value; } }

        private int showDuration;
        public int ShowDuration { get { return showDuration; } set { showDuration = value; } }

        public EngineNotification(float x, float y, string spritesheet, string key)
            : base(x, y, null)
        {
            // ContentType is set before the spritesheet is loaded, so it comes from the UI
            // content.
            ContentType = AssetLoader.ContentType.UI;
            layer = BASE_LAYER;

            renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(spritesheet, key, ContentType));
            Visible = false;

            ShowDuration = 500;
            CurrentState = State.Hide;  
        }


        public virtual void Show(object args = null)
        {
        
            if(SFX != null)
                SoundManager.playSound(SFX);

            Alpha = 0;
            Visible = true;

            CurrentState = State.FadeIn;
            // With ShowDuration -1, Count is left as it is, since CheckDuration returns before
            // reading it.
            if (ShowDuration!=-1)
                Count = (uint)ShowDuration;
        }

        public virtual void Hide()
        {
            CurrentState = State.FadeOut;
        }

        public override void update()
        {
            base.update();

            switch (CurrentState)
            {

                case State.FadeIn:

                    // 255 is a multiple of 5, so the byte reaches exactly 255 after 51 updates and
                    // the next update enters Hold.
                    if (Alpha < 255)
                        Alpha += 5;
                    else
                        CurrentState = State.Hold;
                    break;

                case State.Hold:

                    if (CheckDuration())
                        Hide();

                    break;

                case State.FadeOut:

                    if (Alpha > 0)
                        Alpha -= 5;
                    else
                        CurrentState = State.Hide;
                    break;

                case State.Hide:

                    Visible = false;
                    break;

            }

        }


        /// <summary>
        /// Returns true once Count has run down: with ShowDuration 500, the 501st Hold update
        /// starts the fade-out.
        /// </summary>
        protected bool CheckDuration()
        {
            if (ShowDuration == -1)//show forever, until told to hide
                return false;
            else if (Count == 0)
                return true;

            Count--;
          
            return false;
        }

        protected byte Alpha
        {
            get
            {
                return renderObject.color.A;
            }
            set 
            {

                // All four channels get the same value, so the white tint scales with alpha in
                // premultiplied form.
                renderObject.color = new Microsoft.Xna.Framework.Color((int)value, (int)value, (int)value, (int)value);
            }
        }

       

    }
}
