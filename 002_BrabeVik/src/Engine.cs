/*
 * Sets up this game on top of the engine core: the save-data type, the UI world, the achievement
 * pop-up, the per-band background layers and the per-frame trial and editor checks. The
 * constructor fills GameData before it builds the world lists. InitializeLoad sets up and loads
 * the save file before the base load runs, and LoadGame may first wipe progress for a trial copy.
 * DoGameMode swaps the initial single-level world list for a stack of background layers ending
 * with Level.Instance. Each update refreshes the trial flag, toggles the editor on an F1 press,
 * rebuilds the debug text and ends a demo once its play time runs out.
 */
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.@file;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.ui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using System.Diagnostics;
using BrabeVik.@file;
using SaveData = BrabeVik.@file.SaveData;
using BrabeVik.objects;
using Microsoft.Xna.Framework.GamerServices;
using BrabeVik.ui.elements;

namespace BrabeVik
{
    class Engine : DaldeRio.engineCore.EngineCore
    {
        /// <summary>
        /// The flash shader is loaded in loadContent, and its "percent" parameter is cached here so
        /// the amount can be set without looking it up by name each time.
        /// </summary>
        static public Effect bossFlash = null;
        static public EffectParameter bossFlashAmount = null;

        protected AwardNotification awardNotification;

        private static bool resetting = false;
        /// <summary>
        /// Holds last frame's F1 state, so the editor toggles once per press rather than on every
        /// frame the key is held.
        /// </summary>
        private bool editorKeyDown = false;

        public Engine(Microsoft.Xna.Framework.Game game, double frameRate = 16.666666666666668)
            : base(game, frameRate)
        {
            // The UI must exist before it is placed in the menu world list below.
            GameData.ui = new UI();

            GameData.DataType = typeof(SaveData);
            GameData.Initialize();

            DaldeRio.engineCore.achievements.AchievementManager.InfoPath = "achievement_data";
            
            // Starts with the bare level only; DoGameMode replaces this list with background
            // layers plus the same Level.Instance.
            _gameWorlds = new World[] { Level.Instance };
            _menuWorlds = new World[] { GameData.ui };

            awardNotification = new AwardNotification();
            AddEngineNotification(awardNotification);
        }

        public override void InitializeLoad()
        {
            DaldeRio.engineCore.@file.FileManager.InitializeFileManager("defenders.sav", "Storage for RISE OF THE RAVAGER", typeof(SaveData.Serialize));
            DaldeRio.engineCore.@file.FileManager.Load();

            // On Xbox the trial flag is set from the Guide before base.InitializeLoad runs.
            if (GameData.XBOX)
                GameData.DEMO = Guide.IsTrialMode;

            base.InitializeLoad();
        }

        public override void LoadGame()
        {
            Debug.WriteLine("ENGINE LOADGAME");
            // A trial copy resets progress before loading, so each trial session starts from a
            // fresh game.
            // The reset loads the defaults, which runs LoadGame again; that inner run must not reset.
            if (GameData.DEMO && !resetting)
            {
                resetting = true;
                ResetGame();
                resetting = false;
            }
            base.LoadGame();

            PlayerStatus.Load();            
        }

        public override void loadContent()
        {
            Debug.WriteLine("ENGINE LOADCONTENT");
            base.loadContent();

            // Extends the active area 100 px past every edge of a 1280x720 screen: it starts at
            // (-100, -100) and is 1480 wide and 920 tall.
            GameData.ACTIVEAREA.X = -100;
            GameData.ACTIVEAREA.Y = -100;
            GameData.ACTIVEAREA.Width = 1280 + 200;
            GameData.ACTIVEAREA.Height = 720 + 200;

            GameData.levelList = AssetLoader.Load<dataClasses.levelStructure.LevelStorage[]>("levels/levels", AssetLoader.ContentType.Data);

            // Load Damage Effect
            bossFlash = AssetLoader.Load<Effect>("FlashBoss", AssetLoader.ContentType.Data);
            bossFlashAmount = bossFlash.Parameters["percent"];
            // The "hitPass" technique is chosen once here, so any later use of this effect draws
            // with it.
            bossFlash.CurrentTechnique = bossFlash.Techniques["hitPass"];
            
        }

        public override void DoGameMode()
        {
            // Levels 0–9 use the BACKGROUND1 art, 10–19 BACKGROUND2 and 20 and up BACKGROUND3;
            // Level.Instance is always the last world in the list. In each BackgroundLevel the
            // third argument sets how often that layer updates, so 0.25 means one update every
            // four engine frames and 0 means never. The layer with no sprite sheet only places
            // background turrets at the listed points.
            if (GameData.CurrentLevel < 10)
            {
                _gameWorlds = new World[] {
                    new BackgroundLevel(new Color(135, 144, 145, 255), 0.08f, 0.25f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND1", "BACKGROUND_SKY", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(157, 147, 142, 255), 0.15f, 0.4f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND1", "BACKGROUND_BACK", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(132, 125, 109, 255), 0.6f, 0.6f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND1", "BACKGROUND_MIDDLE", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(252, 255, 97, 255), 0.75f, 0.75f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND1", "BACKGROUND_FRONT", AssetLoader.ContentType.Data), false),
                    new BackgroundLevel(new Color(142, 142, 142, 255), 0.75f, 0.75f, null, false, new Point[]{new Point(591,605),new Point(978,600)}), //STARSHIP
                    Level.Instance
                };
            }
            else if (GameData.CurrentLevel < 20)
            {
                _gameWorlds = new World[] {
                    new BackgroundLevel(new Color(90, 84, 71, 255), 0.09f, 0.25f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND2", "BACKGROUND_SKY", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(105, 65, 65, 255), 0.22f, 0.4f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND2", "BACKGROUND_BACK", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(142, 142, 142, 255), 0.65f, 0.65f, null, false, new Point[]{new Point(273,610),new Point(769,540), new Point(1147,580)}), //STARSHIP
                    new BackgroundLevel(new Color(68, 73, 51, 0), 0f, 0f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND2", "BACKGROUND_FRONT", AssetLoader.ContentType.Data)),
                    Level.Instance
                };
            }
            else
            {
                _gameWorlds = new World[] {                
                    new BackgroundLevel(new Color(194, 131, 94, 255), 0.15f, 0.4f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND3", "BACKGROUND_SKY", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(142, 142, 142, 255), 0.65f, 0.65f, null, false, new Point[]{new Point(102,347),new Point(664,528), new Point(1143,582)}), //STARSHIP
                    new BackgroundLevel(new Color(198, 109, 55, 255), 0.33f, 0.75f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND3", "BACKGROUND_BACK", AssetLoader.ContentType.Data)),
                    new BackgroundLevel(new Color(112, 106, 52, 255), 0f, 0f, SpriteSheet.getSpriteSheet("backgrounds/BACKGROUND3", "BACKGROUND_FRONT", AssetLoader.ContentType.Data)),
                    Level.Instance
                };
            }

            base.DoGameMode();
        }

        public override void DoAchievementAward(uint id)
        {
            base.DoAchievementAward(id);

            // Show notification
            awardNotification.Show(id);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            
            // Read again every frame, so a change in trial status during play is picked up.
            if (GameData.XBOX)
            {
                GameData.DEMO = Guide.IsTrialMode;
            }

            // With --editor, F1 in a level opens the level editor over it, and closes it again.
            bool editorKey = GameData.EDITOR && Keyboard.GetState().IsKeyDown(Keys.F1);
            // Acts only on the frame the key goes down, and only in game mode.
            if (editorKey && !editorKeyDown && Mode == EngineMode.Game)
            {
                if (GameData.EDITORINSTANCE == null)
                    GameData.EDITORINSTANCE = new BrabeVik.editor.Game3Editor();
                // Builds a new world order: the editor is removed if it is already active,
                // otherwise it is appended after all current worlds.
                newWorldOrder = activeWorlds.Contains(GameData.EDITORINSTANCE)
                    ? activeWorlds.Where(w => w != GameData.EDITORINSTANCE).ToList()
                    : activeWorlds.Concat(new World[] { GameData.EDITORINSTANCE }).ToList();
            }
            editorKeyDown = editorKey;

            uint TOTALCOUNT = 0;
            activeWorlds.ForEach(x => TOTALCOUNT += x.count);
            // totalTime is divided by 60,000, so 90,000 is shown as 1.5.
            GameData.DEBUGSTRING = "TOTAL WORLDS: " + activeWorlds.Count + "\nTOTAL OBJECTS: " + TOTALCOUNT.ToString() + "\nTIME: " + (float)(GameData.totalTime / (60.0f * 1000.0f));


            if (GameData.XBOX)
            {
                if (GameData.DEMO)
                {
                    // Once a trial on Xbox passes this total time, game mode drops to the menu and
                    // the demo-over screen is shown; the check runs every frame, so ShowScreen is
                    // called again on each later frame.
                    if (GameData.totalTime > 433200)
                    {
                        if (Mode == EngineMode.Game)
                            DoMode(EngineMode.Menu);
                        GameData.ui.ShowScreen(UI.MenuScreen.DemoOver);
                    }
                }
            }
            
        }

        public override void ResetGame()
        {
            Debug.WriteLine("ENGINE RESETGAME");
            // The engine reset runs first and game data is reset after it.
            base.ResetGame();

            GameData.Reset();
        }

        public override void draw()
        {
            base.draw();
        }
    }
}
