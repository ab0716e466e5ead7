/*
 * Runs the engine's central loop: it registers itself in the shared GameData state, sets up a
 * fullscreen display with a letterboxed 1280x720 virtual canvas, and starts in Menu mode. Each
 * update either runs updateB at once (under vsync) or waits until the target frame time has built
 * up. updateB advances input, mode-swap timing, worlds, cutscene and notifications, and draw then
 * renders the virtual canvas, scales it and copies it to the backbuffer. DoMode switches modes by
 * reflection and stages a world list that checkWorlds applies on the next updateB, and a new
 * switch is locked for a few updates after each one.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.achievements;
using System.Diagnostics;
using System.Threading;
using DaldeRio.engineCore.@file;
using System.Globalization;
using System.Reflection;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.ui;
using Microsoft.Xna.Framework.GamerServices;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.cutscenes;
using DaldeRio.engineCore.objects;



namespace DaldeRio.engineCore
{
    ////////////////////////////////////////////////////////
    //Engine class for handling central game functions
    //like init, update, draw, input, and mode switching
    ////////////////////////////////////////////////////////
    public class EngineCore
    {
        /// <summary>
        /// Undefined is the default of Mode and of the queued mode, and DoMode ignores it; every
        /// other name is turned into member names by reflection ("Do" + name + "Mode", name +
        /// "Worlds"), so adding or renaming a mode needs matching members.
        /// </summary>
        public enum EngineMode { Undefined, Game, Menu };
        /// <summary>
        /// Countdown after a switch: the count is set to 5 and drops to 0 over five UpdateModeSwap
        /// calls, and the sixth call unlocks, so another switch waits six updateB calls.
        /// </summary>
        const uint MODESWAP_DELAY = 5;

        /// <summary>
        /// Letterbox offset in backbuffer pixels, set by initialize and added to the draw position
        /// of the 1280x720 pass.
        /// </summary>
        public static Vector2 screenOffset = new Vector2(0, 0);
        public static float screenScale = 1;

        /// <summary>
        /// DoMode is static but reflects on this instance, so an EngineCore must be constructed
        /// before any mode switch.
        /// </summary>
        private static EngineCore _instance; //initalized on contructor

        protected static int _loadingTarget;
        /// <summary>
        /// _loadingRequested or loadingShowHack makes draw show the loading screen instead of
        /// cutscene or worlds; disableLoadingLevel and disableLoadingShowHack clear them.
        /// </summary>
        protected static bool _loading = false;
        protected static bool _loadingRequested = false;
        protected static bool _loadingVisible = false;
        protected static int loadingShownFor = 0;
        protected static bool loadingShowHack = false;

        /// <summary>
        /// Loaded in the constructor only when loadingPath is non-null at that point; draw uses it
        /// whenever the loading screen is requested.
        /// </summary>
        Texture2D loadingScreen;
        Rectangle loadingRect;

        long updateExecuteTime = 0, drawExecuteTime = 0;
        public static long updateListTime = 0, updateEntityTime = 0;

        /// <summary>
        /// unscaledPass is the 1280x720 canvas everything renders into, scaledPass is
        /// backbuffer-sized, and snapshot is a quarter-size dimmed copy of the canvas taken at each
        /// mode switch.
        /// </summary>
        public static RenderTarget2D snapshot, scaledPass, unscaledPass;

        Game _game;
        SpriteFont debugFont;

        //a list of currently active worlds to update and render
        public static List<World> activeWorlds = new List<World>();
        //a list of worlds in the order of rendering and updating
        public static List<World> newWorldOrder = new List<World>();
        /// <summary>
        /// When true, worlds still get preUpdate every frame but no update.
        /// </summary>
        public bool paused = false;
        // Cutscenes
        public static CutsceneBase CurrentCutscene = null;
        protected string loadingPath = null;

        public bool initialized = false;
        
        /// <summary>
        /// frameRate is milliseconds per frame (default about 16.67); it becomes
        /// GameData.targetElapsedTime, which update throttles against and updateB uses as the fixed
        /// step.
        /// </summary>
        public EngineCore(Game game, double frameRate = 1000.0 / 60.0)
        {
            _instance = this;
            // Invariant culture keeps number parsing and formatting the same on every system
            // locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            //only do exceptions on windows.
            if (!GameData.XBOX)
            {
                AppDomain.CurrentDomain.UnhandledException += UnhandledException;
            }
            GameData.virtualCam = new VCam(0, 0);
            GameData.targetElapsedTime = frameRate;
            

            GameData.engine = this;
            // Lets other code start LoadGame through GameData without a reference to the engine.
            GameData.LoadData = LoadGame;

            _game = game;
            // Must come before any AssetLoader.Load, including the loading screen below.
            AssetLoader.startUp(_game.Content);

            FP.entity = new Entity();

            if(GameData.XBOX)
                game.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(game));

            if (loadingPath != null)
            {
                loadingScreen = AssetLoader.Load<Texture2D>(loadingPath);
                loadingRect = new Rectangle(0, 0, loadingScreen.Width, loadingScreen.Height);
            }
        }

        /// <summary>
        /// Switches to fullscreen at the display's resolution, then fits 1280x720 inside it with
        /// one uniform scale. Example: on 1920x1200, scaleX is 1.5 and scaleY about 1.667, so the
        /// scale is 1.5, the canvas becomes 1920x1080 and the Y offset is (1200 - 1080) / 2 = 60.
        /// </summary>
        public virtual void initialize()
        {
            GameData.GRAPHICSMANAGER.SynchronizeWithVerticalRetrace = true;

            int cX, cY;

            //calculate screenscale to maintain aspect ratio
            GameData.GRAPHICSMANAGER.PreferredBackBufferWidth =
                GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Width;

            GameData.GRAPHICSMANAGER.PreferredBackBufferHeight =
                GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Height;

            GameData.GRAPHICSMANAGER.PreferMultiSampling = false;
            GameData.GRAPHICSMANAGER.IsFullScreen = true;
            GameData.GRAPHICSMANAGER.ApplyChanges();


            //cache xy
            cX = GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Width;
            cY = GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Height;

            float scaleX, scaleY;

            scaleX = (cX / 1280f);
            scaleY = (cY / 720f);

            screenScale = (float)Math.Min(scaleX, scaleY);

            // Width is the tighter fit, so bars go top and bottom; otherwise, as on 2560x1080
            // (scale 1.5, width 1920), the X offset is (2560 - 1920) / 2 = 320.
            if (scaleX <= scaleY)
            {
                screenOffset.X = 0;
                screenOffset.Y = (int)(GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Height - ((int)(720 * screenScale))) / 2;
            }
            else
            {
                screenOffset.X = (int)(GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Width - ((int)(1280 * screenScale))) / 2;
                screenOffset.Y = 0;
            }

            //calculate safeframe if gd.GRAPHICSMANAGER.graphics.GraphicsDevice.DisplayMode.TitleSafeArea is standard
            if (GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.TitleSafeArea.Width != GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Width
                || GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.TitleSafeArea.Height != GameData.GRAPHICSMANAGER.GraphicsDevice.DisplayMode.Height)
            {
                // When the display reports a smaller title-safe area, the frame is inset by 64 and
                // 36, which is 5% of 1280 and 720.
                GameData.SAFEFRAME = new Rectangle(64, 36, 1151, 647);
            }
            else
            {
                GameData.SAFEFRAME = new Rectangle(0, 0, 1280, 720);
            }

            // The UI frame keeps this inset whatever the safe area is.
            GameData.UIFRAME = new Rectangle(64, 36, 1151, 647);
        }

        /// <summary>
        /// Must run after initialize, since scaledPass takes the back-buffer size set there;
        /// setupSnapshot needs unscaledPass, and DoMode(Menu) comes last because its doSnapshot
        /// draws unscaledPass into snapshot.
        /// </summary>
        public virtual void loadContent()
        {
            //peform all the boring engine loads that absolutely need to exist in order for the engine core to run
            unscaledPass = new RenderTarget2D(GameData.GRAPHICSDEVICE, 1280, 720);
            scaledPass = new RenderTarget2D(GameData.GRAPHICSDEVICE, (int)GameData.GRAPHICSMANAGER.PreferredBackBufferWidth, (int)GameData.GRAPHICSMANAGER.PreferredBackBufferHeight);

            setupSnapshot();

            //start default audio engine and wavebanks
            SoundManager.Initialize();

            //game initializes in MenuMode
            DoMode(EngineCore.EngineMode.Menu);
        }

        private static EngineMode _modeSwap_QueuedMode;
        private static uint _modeSwap_Count = 0;
        private static bool _modeSwap_Ready = true;
        /// <summary>
        /// Replaced as a whole array by AddEngineNotification; updateB and draw walk it each frame.
        /// </summary>
        protected static EngineNotification[] notifications;

        /// <summary>
        /// Fetches the current game mode.
        /// </summary>
        public static EngineMode Mode;

        /// <summary>
        /// Filled by a subclass and read through GameWorlds by DoMode's reflection when switching
        /// to Game.
        /// </summary>
        protected World[] _gameWorlds;
        /// <summary>
        /// The World objects required for Game mode. This World list is activated upon calling EngineCore.DoMode(EngineMode.Game).
        /// </summary>
        public World[] GameWorlds
        {
            get { return _gameWorlds; }
            protected set { }
        }

        protected World[] _menuWorlds;
        /// <summary>
        /// The World objects to be activated upon calling EngineCore.DoMode(EngineMode.Menu);
        /// </summary>
        public World[] MenuWorlds
        {
            get { return _menuWorlds; }
            protected set { }
        }

        /// <summary>
        /// Ignores Undefined or the current mode. While locked it stores the request as the queued
        /// mode, overwriting any earlier one, for UpdateModeSwap to replay. Otherwise it sets Mode,
        /// locks, snapshots the last frame, calls Do&lt;Mode&gt;Mode and stages &lt;Mode&gt;Worlds.
        /// Worlds start or end only in checkWorlds on the next updateB, and a null array leaves the
        /// staged list unchanged.
        /// </summary>
        public static void DoMode(EngineMode mode)
        {
            // Example: in Game while locked, a Menu request is queued; a later Game request
            // returns here, so the queued Menu stays.
            if (mode.Equals(Mode) || mode.Equals(EngineMode.Undefined)) return;
            if (!_modeSwap_Ready)
            {
                _modeSwap_QueuedMode = mode;
                return;
            }
            // Clears the queue when this call is the queued request, so UpdateModeSwap does not
            // replay it.
            if (_modeSwap_QueuedMode.Equals(mode))
                _modeSwap_QueuedMode = EngineMode.Undefined;

            Mode = mode;

            _modeSwap_Ready = false;
            _modeSwap_Count = MODESWAP_DELAY;

            // Runs before the worlds change, so snapshot holds the old mode's last rendered
            // canvas.
            doSnapshot();

            // Resolves to DoGameMode or DoMenuMode, so subclass overrides run at switch time.
            MethodInfo init = _instance.GetType().GetMethod("Do" + mode.ToString() + "Mode");
            if (init != null)
                init.Invoke(_instance, null);

            // Needs a public <Mode>Worlds property for each mode passed in; ToList copies the
            // array, so later changes to it do not touch the staged order.
            World[] worldArray = (World[])_instance.GetType().GetProperty(mode.ToString() + "Worlds").GetValue(_instance, null);
            if (worldArray != null)
                newWorldOrder = worldArray.ToList();
        }

        /// <summary>
        /// Called once per updateB; counts down the lock and replays a queued mode once it expires.
        /// </summary>
        void UpdateModeSwap()
        {
            if (_modeSwap_Ready) return;

            if (_modeSwap_Count > 0) _modeSwap_Count--;
            else
            {
                _modeSwap_Ready = true;
                //Should we attempt to load a queued mode?
                if (_modeSwap_Ready && !_modeSwap_QueuedMode.Equals(EngineMode.Undefined))
                {
                    DoMode(_modeSwap_QueuedMode);
                }
            }
        }

        public virtual void DoGameMode()
        {
        }

        public virtual void DoMenuMode()
        {

        }

        public virtual void DoAchievementAward(uint id)
        {
        }

        public virtual void InitializeLoad()
        {
        }

        /// <summary>
        /// Reached through GameData.LoadData. The casts unbox, so the stored volumes must be boxed
        /// floats.
        /// </summary>
        public virtual void LoadGame()
        {
            AchievementManager.Initialize();

            SoundManager.bgmVol = (float)GameData.GetData("MusicVolume");
            SoundManager.sfxVol = (float)GameData.GetData("SoundVolume");
        }

        public virtual void ResetGame()
        {

        }

        /// <summary>
        /// Makes a 320x180 target (1280x720 divided by 4) and fills it with opaque black; the
        /// ContentLost handler refills it whenever the device drops its contents.
        /// </summary>
        public static void setupSnapshot()
        {
            float scale = 4f;

            snapshot = new RenderTarget2D(GameData.GRAPHICSDEVICE, (int)((float)unscaledPass.Width / scale), (int)((float)unscaledPass.Height / scale));
            snapshot.ContentLost += new EventHandler<EventArgs>(snapshot_ContentLost);

            Color[] data = new Color[snapshot.Width * snapshot.Height];
            snapshot.GetData<Color>(data);

            for (int i = data.Length; --i >= 0; )
            {
                data[i] = new Color(0x00, 0x00, 0x00, 0xff);
            }

            snapshot.SetData<Color>(data); // set blank bg
        }


        static void snapshot_ContentLost(object sender, EventArgs e)
        {
            Utils.RenderTargerFill(ref snapshot, new Color(0x00, 0x00, 0x00, 0xff));
        }

        /// <summary>
        /// Draws the whole canvas shrunk into snapshot, tinted to 100/255 brightness. It uses its
        /// own SpriteBatch, so it can run outside draw, and it leaves snapshot as the render target
        /// until draw sets its own.
        /// </summary>
        public static void doSnapshot()
        {
            System.Console.WriteLine("EngineCore doSnapshot");
            SpriteBatch sb = new SpriteBatch(GameData.GRAPHICSDEVICE);

            GameData.GRAPHICSDEVICE.SetRenderTarget(snapshot); //switch to the snapshot backbuffer
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
            sb.Draw(unscaledPass, snapshot.Bounds, unscaledPass.Bounds, new Color(100, 100, 100));
            sb.End();
            sb.Dispose();
        }

        /// <summary>
        /// Applies the staged list: worlds dropped from it get end and clearTweens, newly listed
        /// ones get begin, and worlds in both keep running untouched. An empty staged list means no
        /// change, so a list holding only null is how all worlds are cleared.
        /// </summary>
        private void checkWorlds()
        {
            if (newWorldOrder.Count > 0)
            {
                World w;
                for (int i = 0; i < activeWorlds.Count; i++)
                {
                    w = activeWorlds[i];
                    if (w != null && !newWorldOrder.Contains(w))
                    {
                        w.end();
                        w.clearTweens();
                    }
                }
                for (int i = 0; i < newWorldOrder.Count; i++)
                {
                    w = newWorldOrder[i];
                    if (w != null && !activeWorlds.Contains(w))
                        w.begin();
                }

                if (newWorldOrder.Count == 1 && newWorldOrder[0] == null)
                    activeWorlds.Clear();
                else
                    activeWorlds = newWorldOrder.ToList();
                newWorldOrder.Clear();
            }
        }

        /// <summary>
        /// Copy-on-add: a notification added while updateB or draw walks the old array is first
        /// seen on the next pass.
        /// </summary>
        protected void AddEngineNotification(EngineNotification e)
        {
            List<EngineNotification> temp = notifications == null? new List<EngineNotification>(): notifications.ToList();
            temp.Add(e);
            notifications = temp.ToArray();
        }

        /// <summary>
        /// Logs the exception, then detaches itself, so it reports at most once.
        /// </summary>
        static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.log("!!UNHANDLED EXCEPTION!!");
            Logger.log("SENDER OBJECT: " + sender.ToString());
            Logger.log("UNHANDLED EXCEPTION EVENT ARGS: " + e.ToString());

            Logger.log(e.ExceptionObject.ToString() + " :GET TYPE: " + e.ExceptionObject.GetType().ToString());

            AppDomain.CurrentDomain.UnhandledException -= UnhandledException;
        }

        #region updateDraw

        /// <summary>
        /// Under vsync every call runs updateB. Otherwise time builds up: with a 16.67 ms target,
        /// 20 ms runs updateB and keeps 3.33 ms, while 10 ms sleeps 6 ms and skips this frame's
        /// draw.
        /// </summary>
        public virtual void update(GameTime gameTime)
        {
            // Time calculations
            GameData.totalTime = gameTime.TotalGameTime.TotalMilliseconds;

            //update the sound manager
            SoundManager.Update(gameTime);

            if (GameData.GRAPHICSMANAGER.SynchronizeWithVerticalRetrace)
            {
                interFrameTime = gameTime.ElapsedGameTime.TotalMilliseconds;
                updateB();
            }
            else
            {
                interFrameTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (interFrameTime >= GameData.targetElapsedTime)
                {
                    updateB();
                    interFrameTime %= GameData.targetElapsedTime;
                }
                else
                {
                    System.Threading.Thread.Sleep((int)(GameData.targetElapsedTime - interFrameTime));
                    _game.SuppressDraw();
                }
            }
        }

        double interFrameTime = 0,
            updateFrameRate = 0;
        /// <summary>
        /// Set by updateB and cleared by draw, so extra draws without a new update return early.
        /// </summary>
        bool drawUpdate = false;

        /// <summary>
        /// Updates the Engine Core and active Game if the target framerate has elapsed;
        /// </summary>
        public virtual void updateB()
        {
            Stopwatch sw = Stopwatch.StartNew();

            ThreadManager.waitForThreads();

            // Gameplay always steps by the target time, not the measured time.
            GameData.elapsedTime = GameData.targetElapsedTime;

            //keep the gameInput uptodate on newly received gamepad events for current frame to avoid event loss
            GameInput.update();
            // Runs before the pause check, so a queued switch can take effect this frame.
            UpdateModeSwap();

            // Pause works only from Game. If the swap is locked, Menu is merely queued, but the
            // pause UI still shows at once.
            if (GameInput.anyPlayerPressed(GameData.PAUSE_KEY))
            {
                if(Mode.Equals(EngineMode.Game))
                {
                    DoMode(EngineMode.Menu);
                    GameData.ui.ShowPause();
                }
            }

            updateListTime = 0; updateEntityTime = 0;

            FileManager.Update();

            FP.update();

            //Got to initialize worlds here, it saves me from having to make worlds different types
            GameData.virtualCam.update();

            // After DoMode above and before the world updates, so newly staged worlds begin and
            // get preUpdate in this same frame.
            checkWorlds();

            if(CurrentCutscene != null) CurrentCutscene.update();

            // preUpdate reaches every active-list world, even inactive or paused ones.
            foreach (World w in activeWorlds)
            {
                w.preUpdate();
            }

            foreach (World w in activeWorlds)
            {
                if (w.active && !paused)
                    w.update();
            }

            if (notifications != null)
            {
                foreach (EngineNotification E in notifications)
                {
                    E.update();
                }
            }

            drawUpdate = true;

            sw.Stop();
            updateExecuteTime = sw.ElapsedMilliseconds;
        }

        public virtual void draw()
        {
            GameData.DEBUGSTRING = "";
            // Skips drawing until a fresh update exists and all passes are set up.
            if (!drawUpdate || GameData.SPRITEBATCH == null || unscaledPass == null || scaledPass == null) return;
            Stopwatch sw = Stopwatch.StartNew();

            

            GameData.GRAPHICSDEVICE.SetRenderTarget(unscaledPass);
            GameData.GRAPHICSDEVICE.Clear(GameData.CLEARCOLOR);

            
            // Loading screen, cutscene and worlds are exclusive in this order; the worlds keep
            // updating but are not drawn while something above them shows.
            if (_loadingRequested || loadingShowHack)
            {
                GameData.DEBUGSTRING ="RENDERING LOADING SCREEN";
                GameData.SPRITEBATCH.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
                _loadingVisible = true;
                // Counts draws with the loading screen up; disableLoadingLevel resets it.
                loadingShownFor += 1;

                GameData.SPRITEBATCH.Draw(loadingScreen, loadingRect, Color.White);
                GameData.SPRITEBATCH.End();
            }
            else if (CurrentCutscene != null)
            {
                GameData.DEBUGSTRING ="RENDERING CUTSCENE";
                GameData.SPRITEBATCH.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
                CurrentCutscene.render();
                GameData.SPRITEBATCH.End();
            }
            else
            {
                GameData.DEBUGSTRING ="RENDERING WORLD";
                foreach (World w in activeWorlds)
                {
                    // One batch per world, so BackToFront depth sorting works only within a world,
                    // and later worlds cover earlier ones.
                    GameData.SPRITEBATCH.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
                    w.render();
                    GameData.SPRITEBATCH.End();
                }

                // The flash covers the worlds but sits below notifications.
                Utils.flash.render();

                if (notifications != null)
                {
                    foreach (EngineNotification E in notifications)
                    {
                        GameData.SPRITEBATCH.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
                        E.render();
                        GameData.SPRITEBATCH.End();
                    }
                }
            }

            GameData.GRAPHICSDEVICE.SetRenderTarget(scaledPass);
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            GameData.SPRITEBATCH.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.LinearClamp, null, null);
            // Scales the canvas into the letterbox, shifted by the offset plus FP.screen's
            // position.
            GameData.SPRITEBATCH.Draw(unscaledPass, new Vector2(screenOffset.X + FP.screen.X, screenOffset.Y + FP.screen.Y), unscaledPass.Bounds, Color.White, 0, Vector2.Zero, screenScale, SpriteEffects.None, 0);
            GameData.SPRITEBATCH.End();

            drawUpdate = false;

            //Final Pass
            //Start over on the backbuffer, draw the scaled version.
            GameData.GRAPHICSDEVICE.SetRenderTarget(null);
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            // scaledPass already has the back-buffer size, so this is a 1:1 copy.
            GameData.SPRITEBATCH.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp, null, null);
            GameData.SPRITEBATCH.Draw(scaledPass, scaledPass.Bounds, Color.White);

            GameData.SPRITEBATCH.End();

            sw.Stop();
            drawExecuteTime = sw.ElapsedMilliseconds;
        }

        #endregion

        /// <summary>
        /// Leaves loadingShowHack alone; draw keeps the loading screen until disableLoadingShowHack
        /// clears it too.
        /// </summary>
        protected static void disableLoadingLevel()
        {
            _loadingRequested = _loadingVisible = _loading = false;
            loadingShownFor = 0;
        }

        protected static void disableLoadingShowHack()
        {
            loadingShowHack = false;
        }

        #region ending
        public virtual void Exit()
        {
            _game.Exit();
        }
        #endregion







    }
}
