using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.achievements;
using DaldeRio.engineCore.@file;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.utils;
using DaldeRio.editor;

namespace DaldeRio.engineCore
{
    /// <summary>
    ///  List of game data that is used throughout the game.
    /// </summary>
    public class GameData
    {
        public const bool FULLSCREEN = true;
        public const bool VSYNC = true;
        //native dimensions (how it would originally appear on the SD TV)
        public const int bufferWidth = 1280;
        public const int bufferHeight = 720;

        /// <summary>
        /// These are always half of bufferWidth and bufferHeight, 1280/2 = 640 and 720/2 = 360.
        /// Keep them in step if the buffer size changes.
        /// </summary>
        public const int halfBufferWidth = 640;
        public const int halfBufferHeight = 360;

        //public editor for in game tools (the game's --editor option)
        public static bool EDITOR = false;

        //lets the engine know if we are in debug mode (draws debug console to screen)
        public const bool DEBUG = false;

        // new debug output
        public const bool DEBUGTEXT = true;
        public const bool DEBUGBOXES = false;

        // area where ui elements ONLY appear - no game activity
        public const float SAFEFRAME_AMOUNT = 0.05f;

        // Game Data Properties 
        public const string NEW_GAME = "NewGame";
        public const string ACHIEVEMENT_PROGRESS = "AchievementProgress";

        // Volume Control Data for Autio Engine
        public const string MUSIC_VOLUME = "MusicVolume";
        public const string SOUND_VOLUME = "SoundVolume";

        /// <summary>
        ///  Editor instance for Editor tools
        /// </summary>
        public static Editor EDITORINSTANCE;

        //rectangle representing the active "play area" of the game area
        public static Rectangle ACTIVEAREA = new Rectangle(0, 0, bufferWidth, bufferHeight);

        // Keyboard controlled cheat input
        public static GameInput.Key[] SQUID_CHEAT
        {
            // The array itself is returned, so a caller can change the stored key order in place.
            get { return GameData.squid_cheat; }
        }
        private static GameInput.Key[] squid_cheat = new GameInput.Key[] {
                                                        GameInput.Key.X,
                                                        GameInput.Key.RightBumper,
                                                        GameInput.Key.Y,
                                                        GameInput.Key.Start };

        public static bool XBOX = false;
        public static bool DEMO = false;

        // Engine debug option for stats
        public static string DEBUGSTRING = "";

        public static SpriteBatch SPRITEBATCH;
        public static GraphicsDevice GRAPHICSDEVICE;
        public static GraphicsDeviceManager GRAPHICSMANAGER;

        public static bool HIDEMOUSE = false;

        public static Rectangle SAFEFRAME, UIFRAME;
        public static Color CLEARCOLOR = Color.Black;
        public static Color RENDERCOLOR = new Color(255, 255, 255, 255);
        public static uint worldHeight, worldWidth;
        public static uint tileHeight = 100;
        public static uint tileWidth = 100;
        public static double elapsedTime, totalTime;
        /// <summary>
        /// This is the frame time in milliseconds at 60 frames per second: 1000 / 60 ≈ 16.67 ms.
        /// </summary>
        public static double targetElapsedTime = (1000.0f) / 60.0f;
        public static EngineCore engine;
        public static UIWorld ui;
        public static VCam virtualCam;

        // SaveGame File and data type
        protected static SaveData gameData;

        // Save game data changed delegate
        public delegate void OnLoad();
        public static OnLoad LoadData;

        // PLYER Pause key
        public static GameInput.Key PAUSE_KEY = GameInput.Key.Start;

        // Get Game Data from the Save File
        public static object GetData(string name)
        {
            // Initialize must run first, or gameData is null here and in every other accessor.
            return gameData.GetProperty(name);
        }

        // Set Game Data in the Save File
        public static bool SetData(string name, object value)
        {
            return gameData.SetProperty(name, value);
        }

        // Data Type
        public static System.Type DataType = typeof(SaveData);

        /// <summary>
        /// Inits the SaveDataType. 
        /// </summary>
        public static void Initialize()
        {
            // DataType must name a SaveData type that has a public parameterless constructor;
            // otherwise GetConstructor returns null and Invoke throws.
            gameData = (SaveData)DataType.GetConstructor(new Type[] { }).Invoke(new object[] { });
        }

        /// <summary>
        /// Gets the SaveDataType Object. 
        /// </summary>
        public static System.Object Get()
        {
            return gameData.Get();
        }

        /// <summary>
        /// Sets the SaveDataType Object. 
        /// </summary>
        public static void Set(object data)
        {
            gameData.Set(data);
            // LoadData fires only after the data has been replaced, so handlers always read the
            // new values. A null delegate means no listeners are registered and nothing is called.
            if(LoadData != null)
                LoadData();
        }

        /// <summary>
        /// Checks the SaveDataType to see if objects are the same. 
        /// </summary>
        public static bool Check(object data)
        {
            return gameData.Check(data);
        }

        /// <summary>
        /// Resets the SaveData to default. 
        /// </summary>
        public static void Reset()
        {
            gameData = (SaveData)DataType.GetConstructor(new Type[] { }).Invoke(new object[] { });
            // The fresh default object must exist before Set is called, because Set passes it to
            // the save data and then fires LoadData so listeners reload from the defaults.
            AchievementManager.Reset();
            Set(gameData);
        }

        /// <summary>
        /// Gets the SaveDataType to a string format. 
        /// </summary>
        public static new string ToString()
        {
            return gameData.ToString();
        }


        /// <summary>
        /// Returns whether or not a gamer is logged in. 
        /// </summary>
        public static bool LoggedInGamer(PlayerIndex index)
        {
            // When no gamer is signed in, the loop has nothing to visit and the result is false.
            foreach(var gamer in Gamer.SignedInGamers)
                if(gamer.PlayerIndex == index)
                    return true;
            return false;
        }

        /// <summary>
        /// Trys to get a gamer from the PlayerIndex. 
        /// </summary>
        public static SignedInGamer GetGamer(PlayerIndex index)
        {
            foreach (var gamer in Gamer.SignedInGamers)
                if (gamer.PlayerIndex == index)
                    return gamer;
            // A null result means no signed-in gamer holds this controller index. Callers must
            // check for it.
            return null;
        }

        /// <summary>
        /// Opens the XBOX First Party Marketplace.
        /// </summary>
        public static void CallMarket(PlayerIndex index)
        {
            try
            {
                // Full-version players never see the store, so this is a no-op outside trial mode.
                if(!Guide.IsTrialMode)
                    return;
                SignedInGamer gamer = GetGamer(index);
                // The store opens only for a signed-in, non-guest Live profile that may buy
                // content. Any other player gets no dialog and no error.
                if(gamer == null || !gamer.IsSignedInToLive || gamer.IsGuest || !gamer.Privileges.AllowPurchaseContent)
                    return;
                // Guide calls can throw while the guide is busy or unavailable. The empty catch
                // leaves the game running with no store shown.
                Guide.ShowMarketplace(index);
            }
            catch(Exception)
            {
            }
        }


        /// <summary>
        /// Opens the Xbox Sign In Dialog
        /// </summary>
        public static void SignInPlayer(PlayerIndex index)
        {
            try
            {
                // Opening the guide while it is already visible would throw, so this call is made
                // only when it is hidden. The dialog asks for one pane and allows local profiles
                // as well as online ones.
                if(!Guide.IsVisible)
                    Guide.ShowSignIn(1, false);
            }
            catch(Exception)
            {
            }
        }
    }
}
