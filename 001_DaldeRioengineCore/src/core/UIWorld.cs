/*
 * Runs a menu as a world of interchangeable screens keyed by enum values. Screens are cached per
 * key and, when missing, built by reflection from the key's name. ShowScreen tears down the
 * current screen, notifying it and disposing it if it asks, swaps in the next, records the
 * previous key for back navigation, then adds the new screen's snapshot background, decorations,
 * buttons, sliders, entities, text, lights and optional background before calling its onShow. Each
 * update forwards to the current screen and handles the back keys; the root, pause and key fields
 * are protected and start null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.ui;
using dataClasses.levelStructure;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.input;

namespace DaldeRio.engineCore.core
{
    public class UIWorld : World
    {
        /// <summary>
        /// Cache of built screens; DisposeScreen leaves a key mapped to null, which RetrieveScreen
        /// treats as missing and rebuilds.
        /// </summary>
        private Dictionary<Enum, MenuScreen> _menuScreens = new Dictionary<Enum, MenuScreen>();

        /// <summary>
        /// Set by the newest constructor; the static BackPressed and SelectPressed read keys and
        /// focus through it.
        /// </summary>
        private static UIWorld _instance;
        private Entity bg;
        private Entity mask;
        private Entity snapshot_bg;

        private bool showOverlay;
        public static float snapshotScale = 4f;
        protected int snapshotLayer = 1;
        protected int backgroundLayer = 1;
        protected int lightsLayer_A = -300000;
        protected int lightsLayer_B = -300001;

        private List<LightData> lights = new List<LightData>();

        private bool initialized;
     
        private MenuScreen _nextScreen;
        private MenuScreen _currentScreen;
        public MenuScreen currentScreen { get { return _currentScreen; } }

        private object _args;

        int _e, j;
        protected Enum _rootScr;
        protected Enum _pauseScr;
        /// <summary>
        /// _curScr is the key being shown and _prevScr the one left before it; back and ShowLast go
        /// to _prevScr, and null means there is nowhere to go.
        /// </summary>
        private Enum _prevScr;
        private Enum _curScr;

        /// <summary>
        /// Keys for back and select; while null the matching Pressed check always returns false.
        /// </summary>
        protected GameInput.Key[] back;
        protected GameInput.Key[] select;

        public UIWorld()
        {
            _instance = this;

            bg = new Entity();
            bg.renderObject.relative = false;

            snapshot_bg = new Entity();
            snapshot_bg.renderObject.relative = false;
        }

        public override void begin()
        {
            base.begin();

            Utils.quake.stop();
            // Only the first begin initializes; later ones skip it.
            if (!initialized)
                initialize();
        }

        public virtual void initialize()
        {
            // With no root key nothing is shown, but the world still counts as initialized.
            if (_rootScr != null)
                Root();
            initialized = true;
        }

        public virtual void clear()
        {
            if (_currentScreen != null)
                _currentScreen.onClear();
            clearScreen();
            // Unloading the UI manager releases every asset loaded with ContentType.UI, not only
            // this screen's.
            AssetLoader.Unload(AssetLoader.ContentType.UI);
        }

        public virtual void ShowScreen(Enum screen, object args = null, bool useSnapshot = false)
        {
            if (screen == null)
                return;

            // RetrieveScreen returns null for a key with no buildable class; then, as for a null
            // key, the current screen stays untouched.
            _nextScreen = RetrieveScreen(screen);
            
            if (_nextScreen == null)
                return;

            // Taken while the old screen is still in the world.
            if (useSnapshot)
                EngineCore.doSnapshot();

            clearScreen();

            // check whether to dispose of existing screen
            if (_currentScreen != null)
            {
                _currentScreen.onClear();
                if (_currentScreen.disposeOnClear)
                {
                    DisposeScreen(_curScr);
                    // Showing the same screen again builds a fresh one in place of the disposed.
                    if (_nextScreen == _currentScreen)
                        _nextScreen = RetrieveScreen(screen);
                }
            }

            // remove all from existing screen
            removeAll();

            updateLists();

            // replace existing screen with _nextScreen
            _currentScreen = _nextScreen;
            _nextScreen = null;
            _args = args;
            if (screen.Equals(_prevScr))
                _prevScr = null;

            // A root screen clears the previous key. Example: root A shows B, so B's previous is
            // A; back from B shows A, which as root leaves no previous.
            _prevScr = _curScr;
            _curScr = screen;
            if (_currentScreen.root)
                _prevScr = null;

            // set up addition of new screenPages
            drawScreen();

            // add new screen
            addScreen();

            updateLists();
        }

        /// <summary>
        /// Registers a prebuilt screen in place of reflection; Dictionary.Add throws if the key is
        /// already present.
        /// </summary>
        public void AddScreen(Enum screen, MenuScreen menuscreen)
        {
            _menuScreens.Add(screen, menuscreen);
        }

        /// <summary>
        /// When building, the class from GetScreenType needs a public parameterless constructor,
        /// since Activator.CreateInstance calls that.
        /// </summary>
        public MenuScreen RetrieveScreen(Enum screen)
        {
            MenuScreen tmpScreen;
            _menuScreens.TryGetValue(screen, out tmpScreen);

            if (tmpScreen == null)
            {
                Type screenType = GetScreenType(screen);
                if (screenType == null)
                {
                    Console.WriteLine("No defined class for {0}!", screen.ToString());
                    return null;
                }

                _menuScreens[screen] = (MenuScreen)Activator.CreateInstance(screenType);
            }

            _menuScreens.TryGetValue(screen, out tmpScreen);

            if (tmpScreen == null)
            {
                Console.WriteLine("Error retrieving new instance of {0}!", screen.ToString());
                return null;
            }

            return tmpScreen;
        }

        protected virtual Type GetScreenType(Enum screen)
        {
            // Uses the enum member's bare name, e.g. MainMenu, as the type name; Type.GetType
            // matches it only against a full type name in the calling assembly or mscorlib, so
            // derived worlds can override this to map keys to classes.
            return Type.GetType(screen.ToString());
        }

        /// <summary>
        /// The indexer throws for a key never cached. The entry is kept as null so the next
        /// retrieval builds afresh.
        /// </summary>
        protected void DisposeScreen(Enum screen)
        {
            if (_menuScreens[screen] == null)
                return;

            _menuScreens[screen].dispose();
            _menuScreens[screen]=null;                
        }

        public void ShowLast()
        {
            // Reuses the args of the last ShowScreen; with no previous key ShowScreen returns at
            // once.
            ShowScreen(_prevScr, _args);
        }

        public virtual void ShowPause()
        {
            ShowScreen(_pauseScr);
        }
        public void Root()
        {
            ShowScreen(_rootScr);
        }

        private void drawScreen()
        {
            Console.WriteLine("UIWorld drawScreen");
            // A snapshot-backed screen shows the engine snapshot scaled by snapshotScale on
            // snapshotLayer; if none exists yet, doSnapshot is called and the snapshot is bound as
            // render target and cleared to black.
            if (_currentScreen.useSnapshot)
            {
                if (EngineCore.snapshot == null)
                {
                    EngineCore.doSnapshot();
                    GameData.GRAPHICSDEVICE.SetRenderTarget(EngineCore.snapshot);
                    GameData.GRAPHICSDEVICE.Clear(Color.Black);
                }
                snapshot_bg.renderObject.useStill(EngineCore.snapshot);
                snapshot_bg.renderObject.scale = new Vector2(snapshotScale, snapshotScale);
                snapshot_bg.layer = snapshotLayer;
            }
        }

        private void addScreen()
        {
            if (_currentScreen == null)
                return;

            // Snapshot first, then the shared bg entity, then the screen's parts in fixed list
            // order; onShow runs last, after everything is in the world.
            if (_currentScreen.useSnapshot && EngineCore.snapshot != null)
                this.add(snapshot_bg);
            this.add(bg);

            for (_e = 0, j = _currentScreen.deco.Count; _e < j; _e++)
                this.add(_currentScreen.deco[_e]);

            for (_e = 0, j = _currentScreen.buttons.Count; _e < j; _e++)
                this.add(_currentScreen.buttons[_e]);

            for (_e = 0, j = _currentScreen.lights.Count; _e < j; _e++)
                lights.Add(_currentScreen.lights[_e]);

            for (_e = 0, j = _currentScreen.sliders.Count; _e < j; _e++)
                this.add(_currentScreen.sliders[_e]);

            for (_e = 0, j = _currentScreen.entities.Count; _e < j; _e++)
                this.add(_currentScreen.entities[_e]);

            for (_e = 0, j = _currentScreen.textObjects.Count; _e < j; _e++)
                this.add(_currentScreen.textObjects[_e]);

            if (_currentScreen.useBG)
            {
                Entity screenBg = new Entity();
                // bg_key picks a named frame from the sheet at bg_path; without it the whole file
                // is used as a still image.
                if (_currentScreen.bg_key != null)
                    screenBg.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet(_currentScreen.bg_path, _currentScreen.bg_key, _currentScreen.ContentType));
                else
                    screenBg.renderObject.useSpriteSheet(SpriteSheet.stillImage(_currentScreen.bg_path, _currentScreen.ContentType));
                screenBg.layer = backgroundLayer;
                screenBg.renderObject.color = _currentScreen.bgAlpha;
                this.add(screenBg);
            }

            _currentScreen.onShow(_args);
        }

        public void clearScreen()
        {
            // remove all from screen
            removeAll();
            lights.Clear();

            bg.renderObject.useSpriteSheet(null);
        }

        public override void update()
        {
            base.update();
            if (_currentScreen != null)
            {
                _currentScreen.update();
                // Back goes to the screen's backPath if set, else to the previous key; with
                // neither, the press does nothing.
                if (!_currentScreen.disableBack && BackPressed())
                {
                    if (_currentScreen.backPath != null)
                        ShowScreen(_currentScreen.backPath);
                    else if (_prevScr != null)
                        ShowScreen(_prevScr);
                }
            }
        }

        /// <summary>
        /// True when any back key is pressed in the current screen's focus group; a current screen
        /// must exist once back is set.
        /// </summary>
        public static bool BackPressed()
        {
            if (_instance.back == null)
                return false;

            foreach (GameInput.Key key in _instance.back)
                if (_instance.currentScreen.focusGroup.InputPressed(key))
                    return true;

            return false;
        }

        public static bool SelectPressed()
        {
            if (_instance.select == null)
                return false;

            foreach (GameInput.Key key in _instance.select)
                if (_instance.currentScreen.focusGroup.InputPressed(key))
                    return true;

            return false;
        }
    }
}
