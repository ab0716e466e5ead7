/*
 * Runs one gameplay level as a single shared world. LoadLevel queues the level data, begin builds
 * the level from it, and update runs the waves and then shows the level summary. CreateLevel
 * clears leftover entities and adds players, turrets, ground, support gun, HUD and bomb counter.
 * It then turns the level data into Wave and SubWave objects and picks the music. Enemies report
 * through EnemyAdded and EnemyRemoved; the active count and the current wave's waveComplete flag
 * decide when the next wave begins. Static members reach the shared level through Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.ui;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.input;
using DaldeRio.engineCore.achievements;

namespace BrabeVik.objects
{
    class Level : World
    {
        /// <summary>
        /// The constructor stores itself in _Instance, so the unused new Level() is the object
        /// returned. Building any other Level replaces it.
        /// </summary>
        public static Level Instance
        {
            get
            {
                if (_Instance == null)
                    new Level();

                return _Instance;
            }
        }

        public const double DEFAULT_WAVECOOLDOWN = 10.0; // in seconds

        private const float HUD_LAYER = 0.001F;
        private const float SHIELD_LAYER = 0.01F;
        private const float GROUND_LAYER = 0.011F;
        public const float PLAYER_LAYER = 0.000F;
        private const float TURRET_LAYER = 0.012F;
        public const float ENEMY_EXPLOSION_LAYER = 0.45F;
        public const float ENEMY_LAYER = 0.5F;
        public const float SMOKE_TRAIL_LAYER = 0.7F;

        /// <summary>
        /// These are static so LoadLevel can queue data before begin runs. begin checks the load
        /// flag and clears it.
        /// </summary>
        private static dataClasses.levelStructure.LevelData levelToLoad = null;
        private static bool load = false;

        /// <summary>
        /// Counts down before the current wave starts; after each start it goes back to the
        /// default.
        /// </summary>
        private double waveCooldown = DEFAULT_WAVECOOLDOWN;
        private double victoryCooldown = 0f;
        private bool initialVictory = false;

        private static Level _Instance;
        private dataClasses.levelStructure.LevelData currentLevel;

        private int currentWave = 0;
        private int activeEnemies = 0;

        public List<Wave> waves = new List<Wave>();
        public static Enemy.SpawnParameters DefaultSpawnParameters
        {
            get { return _defaultSpawnParameters; }
            // Each assignment sets ColorPool to colors 0–3 on the object passed in, which replaces
            // any pool it had.
            set
            {
                _defaultSpawnParameters = value;
                _defaultSpawnParameters.ColorPool = new[] {0, 1, 2, 3};
            }
        }

        private static Enemy.SpawnParameters _defaultSpawnParameters = null;

        #region Bomb Indicator
        TextObject bombIndicator = new TextObject("Bomb x0", "font/Menu_20pt", 0, 0, 0);
        #endregion

        public Level() { _Instance = this; }

        public dataClasses.levelStructure.LevelData GetLevelData() { return currentLevel; }

        /// <summary>
        /// Only stores the level; nothing is built until the next begin.
        /// </summary>
        public static void LoadLevel(  dataClasses.levelStructure.LevelData level)
        {
            load = true;
            levelToLoad = level;
        }

        public override void begin()
        {
            base.begin();

            if(load)
            {
                // The flag is cleared before building, so a later begin without a new LoadLevel
                // leaves the current level as it is.
                load = false;

                CreateLevel( levelToLoad );
                levelToLoad = null;
            }
        }

        private void CreateLevel(dataClasses.levelStructure.LevelData level)
        {
            // count is the world's entity count. ClearLevel runs again until it reaches zero.
            if(count != 0) Debug.WriteLine("WARNING: Level Artifacts Detected! " + count);
            while(count != 0)
                ClearLevel();

            currentWave = 0;
            activeEnemies = 0;
            
            // LevelComplete counts this down from 2000 before showing the summary.
            victoryCooldown = 2000;

            waves = new List<Wave>();
            waveCooldown = DEFAULT_WAVECOOLDOWN;

            currentLevel = level;
            PlayerStatus.Reset();

            Array.ForEach(PlayerStatus.Players, x => add(x));

            // Turrets are centred on x 640, 256 px apart: finalX = 640 − 256·(n−1)/2. Three
            // turrets sit at 384, 640 and 896; two sit at 512 and 768.
            const int margin = 256;

            int maxTurrets;
            int turretsCreated = -1;
            int topX = 640;

            int finalX;

            const int playerTurretsY = 628;

            // With one player, the turret count is the TurretNumber upgrade's current value, and
            // all turrets belong to the primary player. turretsCreated starts at -1 so the
            // pre-increment gives indices 0 to maxTurrets−1.
            if (PlayerStatus.TotalPlayers == 1)
            {
                maxTurrets = PlayerStatus.TurretNumber.levelI;

                finalX = topX - ( margin * (maxTurrets-1)/2 );

                GameData.difficultyModifier = 1;

                #region Creating turretsY
                while (++turretsCreated < maxTurrets)
                {
                    add(new Turret(PlayerStatus.PrimaryPlayer, finalX + turretsCreated * margin, playerTurretsY) { layer = TURRET_LAYER });
                }
                #endregion
            }
            else //(PlayerStatus.TotalPlayers > 1)
            {
                // With more than one player, each non-null player gets one turret, placed left to
                // right in array order.
                maxTurrets = Convert.ToInt32( PlayerStatus.TotalPlayers );

                finalX = topX - ( margin * (maxTurrets-1)/ 2 );

                // Difficulty is 2 only with four players. New Game Plus then doubles it, so it can
                // reach 4.
                GameData.difficultyModifier = PlayerStatus.TotalPlayers == 4 ? 2 : 1;

                #region Creating turretsY
                turretsCreated = 0;
                for (int i = 0; i < PlayerStatus.Players.Length; i++)
                {
                    if (PlayerStatus.Players[i] != null)
                    {
                        add(new Turret(PlayerStatus.Players[i], finalX + turretsCreated * margin, playerTurretsY) { layer = TURRET_LAYER });
                        turretsCreated++;
                        
                    }
                }
                #endregion
            }

            if (GameData.NewGamePlus)
                GameData.difficultyModifier *= 2;
            
            Entity eGround = new Entity() { layer = GROUND_LAYER };
            eGround.renderObject.useSpriteSheet(SpriteSheet.getSpriteSheet( "backgrounds/GENERIC", "BACKGROUND_GROUND", AssetLoader.ContentType.INTERNAL   ));
            add(eGround);

            add(new SupportGun() { X = 640, Y = 600 });

            add(new HealthBar { X = 1100, Y = 660, layer = HUD_LAYER });
            add(new Shield { X = 0, Y = 640, layer = SHIELD_LAYER });

            UpdateBombIndicator();
            add(bombIndicator);

            parseLevel();

            // On a new game, the first how-to-play screen opens and the engine switches to menu
            // mode as soon as the level is built.
            if (  (bool)GameData.GetData("NewGame")  ) 
            { 
                GameData.ui.ShowScreen( UI.MenuScreen.HowToPlay_0); 
                EngineCore.DoMode(EngineCore.EngineMode.Menu); 
            }

            // Level 29 gets the final-boss track, and other boss levels get the boss track. Normal
            // levels use one track for levels below 10, another for 10–19, and another for 20 and
            // up.
            if (  GameData.BossLevel  )
            {
                if (GameData.CurrentLevel == 29)
                    SoundManager.playBGM("M_FinalBoss");
                else
                    SoundManager.playBGM("M_Boss");
            }
            else
            {
                if (GameData.CurrentLevel < 10)
                {
                    SoundManager.playBGM("M_Stages1_9");
                }
                else if (GameData.CurrentLevel < 20)
                {
                    SoundManager.playBGM("M_Stages11_19");
                }
                else
                {
                    SoundManager.playBGM("M_Stages21_29");
                }
            }
        }

        /// <summary>
        /// Each WaveData becomes a Wave with its WaveTime. Each SubWaveData becomes a SubWave with
        /// one SpawnParameters per SpawnData, in order. The filled array replaces the one given to
        /// the SubWave constructor.
        /// </summary>
        private void parseLevel()
        {
            Wave w;
            SubWave s;
            Enemy.SpawnParameters sp;
            List<Enemy.SpawnParameters> sps;

            foreach (  dataClasses.levelStructure.WaveData om in  currentLevel.Waves   )
            {
                w = new Wave(this, om.WaveTime   );

                foreach (  dataClasses.levelStructure.SubWaveData im in  om.SubWaveData   )
                {
                    s = new SubWave(  im.SubWaveTime , new Enemy.SpawnParameters[im.SpawnData.Length]  );
                    sps = new List<Enemy.SpawnParameters>();

                    foreach(dataClasses.levelStructure.SpawnData om2 in im.SpawnData)
                        sps.Add(  new Enemy.SpawnParameters( om2 )  );

                    s.spawns = sps.ToArray();  
                    w.addSubWave(  s  );
                }
                
                waves.Add(w);
            }
        }

        /// <summary>
        /// Once currentWave is past the last wave, LevelComplete runs every frame. Until then, an
        /// uninitialized current wave waits for waveCooldown. Every wave, not just the current one,
        /// is updated.
        /// </summary>
        public override void update()
        {
            base.update();
            PlayerStatus.Update();
            if (waves.Count <= currentWave)
            {
                LevelComplete();
            }
            else
            {

                if (!waves[currentWave].initialized)
                {
                    waveCooldown -= GameData.elapsedTime;
                    if (waveCooldown <= 0)
                    {
                        waves[currentWave].initializeWave();
                        waveCooldown = DEFAULT_WAVECOOLDOWN;
                    }
                }

                foreach (Wave wave in waves)
                {
                    wave.update();
                }
            }
        }

        public void EnemyAdded()
        {
            activeEnemies++;
        }

        /// <summary>
        /// Advances only when no enemies are active, the index is still valid and the current wave
        /// reports waveComplete, and it moves at most one wave per call. Example: removing wave 0's
        /// last enemy when wave 0 is complete sets currentWave to 1, and update then starts its
        /// countdown.
        /// </summary>
        public void EnemyRemoved()
        {
            activeEnemies--;
            if (activeEnemies <= 0 && currentWave < waves.Count && waves[currentWave].waveComplete)
                currentWave++;
        }

        /// <summary>
        /// Runs every frame after the last wave. When victoryCooldown runs out, it shows the
        /// summary for currentLevel, switches to menu mode and clears the world.
        /// </summary>
        private void LevelComplete()
        {
            if (!initialVictory)
            {
                initialVictory = true;
            }

            victoryCooldown -= GameData.elapsedTime;
            if (victoryCooldown <= 0)
            {
                GameData.ui.ShowScreen(UI.MenuScreen.LevelSummary, currentLevel);
                EngineCore.DoMode(EngineCore.EngineMode.Menu);
                // ClearLevel runs after switching to Menu mode.
                ClearLevel();
            }
        }

        public static void ClearLevel()
        {
            // Stops the screen flash and quake effects, then removes every entity and calls
            // updateLists. CreateLevel then checks count again.
            Utils.flash.stop();
            Utils.quake.stop();
            
            Instance.removeAll();
            Instance.updateLists();
        }

        /// <summary>
        /// Searches every spawn in every subwave and returns true at the first type pool that
        /// contains the Bonus enemy type.
        /// </summary>
        public static bool LevelContainsBonus(  dataClasses.levelStructure.LevelData levelData   )
        {
            foreach(dataClasses.levelStructure.WaveData waveData in levelData.Waves)
                foreach (  dataClasses.levelStructure.SubWaveData subWaveData in
                    waveData.SubWaveData)
                    foreach (
                        dataClasses.levelStructure.SpawnData spawnData in subWaveData.SpawnData)
                        if (spawnData.TypePool.Contains((int) Enemy.EnemyType.Bonus))
                            return true;

            return false;
        }

        /// <summary>
        /// Shows "Bomb x" plus the available bombs, 10 px inside the top-left corner of the safe
        /// frame. CreateLevel calls it before adding the indicator.
        /// </summary>
        public static void UpdateBombIndicator()
        {
            Instance.bombIndicator.Text = "Bomb x" + PlayerStatus.AvailableBombs;
            Instance.bombIndicator.X = GameData.SAFEFRAME.Left + 10;
            Instance.bombIndicator.Y = GameData.SAFEFRAME.Top + 10;
        }
    }
}
