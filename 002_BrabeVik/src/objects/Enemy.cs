/*
 * Defines the common enemy. GenerateEnemy draws type, level, loadout, position, colours and path
 * from spawn pools, then hands them to setupEnemy, which runs Initialize. Initialize reads the
 * loadout for health, hitbox and graphic, scales health by difficulty, picks an AI subclass by
 * type and tunes its speed. Each update runs the AI, then recycles the enemy when it leaves the
 * active area or reaches the player line; reaching the line also costs the player one point when
 * the enemy is on camera. ReceiveDamage recycles an enemy that reaches 0 HP, and removed fires the
 * explosion, releases effects and notifies the level. Carriers and Bombers also receive a Spawner
 * that releases child enemies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.particleSystem;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BrabeVik.ai;
using BrabeVik.effects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.sound;
using dataClasses.levelStructure;
using static DaldeRio.engineCore.utils.StringEnum;

namespace BrabeVik.objects
{
    public class Enemy : EntityBase
    {
        #region Properties

        public const uint MaxTier = 2;

        public EnemyType enemyType { get { return _enemyType; } }
        public uint EnemyLevel { get { return _enemyLevel; } }

        private int _hp = 0;
        public int HP { get { return _hp; } internal set { _hp = value; } }
        public Color color { get { return _ai.ColorState; } }

        public EnemyAI AI { get { return _ai; } }
        /// <summary>
        /// Returns 0 once removed has cleared the AI.
        /// </summary>
        public int HitValue { get { return _ai==null?0:_ai.HitValue; } }

        #endregion

        #region internal

        /// <summary>
        /// Chosen by SetAI from the enemy type, or replaced by the AI passed to the EnemyAI
        /// constructor; removed sets it to null.
        /// </summary>
        protected EnemyAI _ai;
        protected EnemyType _enemyType;
        protected uint _enemyLevel;
        protected uint _enemyLoadout;
        /// <summary>
        /// Loadout health multiplied by the difficulty modifier. ReceiveDamage divides by it, and
        /// HitValue is 100 per point of it.
        /// </summary>
        internal int initialHP = 0;
        internal GraphicElement graphic;

        /// <summary>
        /// Created in Initialize, joined to the world in added and killed in removed. The trail is
        /// also moved to the enemy each update.
        /// </summary>
        protected ParticleBoss explosion = null;
        public ParticleBoss trail = null;
        protected ParticleBoss bonusPoint = null;

        #endregion

        /// <summary>
        /// Stores type, level and loadout before Initialize, because Initialize reads all three.
        /// </summary>
        public Enemy(EnemyType enemyType, uint tier, Color color, Color[] colorRange, float X = 0, float Y = 0, Path path = null, uint loadout = 0)
            : base(X, Y, 0)
        {
            _enemyType = enemyType;
            _enemyLoadout = loadout;
            _enemyLevel = tier;
            Initialize(color, colorRange, path, loadout);
        }

        /// <summary>
        /// Leaves type, AI and particle effects unset. update reads trail, so setupEnemy has to run
        /// before the first update, as GenerateEnemy does.
        /// </summary>
        public Enemy() : base(0, 0, 0) { }

        /// <summary>
        /// Gives a blank instance the same setup as the full constructor, plus a position. Type,
        /// level and loadout are stored first because Initialize reads them.
        /// </summary>
        public void setupEnemy(EnemyType enemyType, uint tier, Color color, Color[] colorRange, float X = 0, float Y = 0, Path path = null, uint loadout = 0)
        {
            this.X = X;
            this.Y = Y;

            _enemyType = enemyType;
            _enemyLoadout = loadout;
            _enemyLevel = tier;
            Initialize(color, colorRange, path, loadout);
        }

        /// <summary>
        /// Only places the enemy; type, AI and effects are left for the caller to supply.
        /// </summary>
        public Enemy(float X = 0, float Y = 0)
            : base(X, Y, 0)
        { }

        /// <summary>
        /// Initialize runs with the StraightDown loadout and the first colour and builds its own
        /// AI, which the given ai then replaces. Speeds and HitValue set during Initialize
        /// therefore stay on the replaced AI. The given ai must not already have an Entity, since
        /// that setter throws on reassignment.
        /// </summary>
        public Enemy(EnemyAI ai, float X = 0, float Y = 0)
            : base(X, Y, 0)
        {
            _enemyType = EnemyType.StraightDown;
            Initialize(GameData.ColorRef[0], new Color[] { GameData.ColorRef[0] });
            _ai = ai;
            _ai.Entity = this;
        }

        private static SpawnParameters _escapeSpawnParameter = null;
        /// <summary>
        /// Built once and shared by every escape pod. It holds level 0, loadout 0, the four colours
        /// and an empty path pool, so pods get no path. spawnEscapePod rewrites its bounds before
        /// each use.
        /// </summary>
        private static SpawnParameters escapeSpawnParameter
        {
            get
            {
                if (_escapeSpawnParameter == null)
                    _escapeSpawnParameter = new SpawnParameters(
                        new SpawnData() {
                            ColorPool = new int[] { (int)GameData.ColorType.Color4, (int)GameData.ColorType.Color1, (int)GameData.ColorType.Color3, (int)GameData.ColorType.Color2 },
                            LevelPool = new uint[] { 0 }, LoadoutPool = new int[] { 0 }, MinX = 0, MinY = 0, MaxX = 0, MaxY = 0, TypePool = new int[]{ (int)EnemyType.EscapePod }, PathPool = new PathData[0]
                        });
                return _escapeSpawnParameter;
            }
        }

        /// <summary>
        /// Type, level and loadout are picked uniformly from their pools. Boss types return a new
        /// boss built without any of the pool values, and with no spawner and no EnemyAdded call.
        /// Bomb goes to BombEnemy.GenerateBomb, and every other type is set up here.
        /// </summary>
        public static Enemy GenerateEnemy(SpawnParameters data)
        {
            EnemyType type = (EnemyType)data.TypePool[Utils.random.Next(data.TypePool.Length)];
            uint level = data.LevelPool[Utils.random.Next(data.LevelPool.Length)];
            float posx = Utils.random.Next(data.MinX, data.MaxX);
            float posy = Utils.random.Next(data.MinY, data.MaxY);
            
            // This test reads the first pool entry, not the type picked above. Such pools replace
            // the random position with x -150 or 1430, each with even odds, and y 120.
            if (data.TypePool[0] == (int)EnemyType.Carrier || data.TypePool[0] == (int)EnemyType.Bomber)
            {
                posx = Utils.random.NextDouble() < 0.5 ? -150 : 1430;
                posy = 120;
            }

            uint loadout = (uint)(data.LoadoutPool.Length > 0 ? data.LoadoutPool[Utils.random.Next(data.LoadoutPool.Length)] : 0);
            
            if (type == EnemyType.Boss1)
            {
                return new objects.bosses.Boss1();
            }
            else if (type == EnemyType.Boss2)
            {
                return new objects.bosses.Boss2();
            }
            else if (type == EnemyType.Boss3){
                return new objects.bosses.Boss3();
            }else if (type == EnemyType.Bomb){
                return BombEnemy.GenerateBomb(data);
            }else {
                // Under New Game Plus, every type except EscapePod and Bonus is forced to level 2,
                // whatever the pool held.
                if (GameData.NewGamePlus)
                    if (type != EnemyType.EscapePod && type != EnemyType.Bonus)
                        level = 2; // Automatically adjust level for new game+

                Color color = GameData.ColorRef[data.ColorPool[Utils.random.Next(data.ColorPool.Length)]];

                // The range holds the pool colours in pool order, at most four. A pool of six
                // colours gives its first four; a pool of two gives both.
                Color[] colorRange = (data.ColorPool.Length > 4) ? new Color[4] : new Color[data.ColorPool.Length];
                for (int i = 0; i < colorRange.Length; i++)
                    colorRange[i] = GameData.ColorRef[data.ColorPool[i]];

                LoadoutInfo info = GameData.GetLoadoutInfo(type, level, loadout);
                GraphicData graphicData = GameData.GetGraphicData(info.GraphicConfiguration);

                // The picked point is the enemy's centre, and subtracting half the graphic size
                // turns it into the top-left position. The path still starts from the centre and
                // faces its first node. With width 60 and posx 500, the enemy sits at 470 and its
                // path starts at 500.
                posx -= graphicData.Width / 2;
                posy -= graphicData.Height / 2;

                Path path;
                if (data.PathPool.Length > 0)
                {
                    path = new Path(posx + graphicData.Width / 2, posy + graphicData.Height / 2, data.PathPool[Utils.random.Next(data.PathPool.Length)]);
                    path.setAngleToNode(posx + graphicData.Width / 2, posy + graphicData.Height / 2);
                }
                else
                    path = null;

                Enemy enemy = Level.Instance.create(typeof(Enemy), false) as Enemy;
                enemy.setupEnemy(type, level, color, colorRange, posx, posy, path, loadout);
                    
                setSpawner(enemy);
   
                // Bosses returned earlier, so only enemies set up here or in GenerateBomb reach
                // EnemyAdded.
                Level.Instance.EnemyAdded();
                return enemy;
            }
        }
        
        /// <summary>
        /// Order matters. SetTypeAndLoadout fills initialHP and the hitbox, health is then scaled,
        /// the AI is built, and only after that can its speed and HitValue be set. With loadout
        /// health 3 and difficulty modifier 2, the enemy gets 6 HP and a HitValue of 600. Escape
        /// pods and bonus ships keep their unscaled loadout health.
        /// </summary>
        protected virtual void Initialize(Color color, Color[] colorRange, Path path = null, uint loadout = 0)
        {
            LoadoutInfo info = SetTypeAndLoadout(_enemyType, _enemyLevel, _enemyLoadout);

            if (enemyType != EnemyType.EscapePod && enemyType != EnemyType.Bonus)
                initialHP *= GameData.difficultyModifier;
            HP = initialHP;
            
            SetAI(color, colorRange, path, loadout);
            // MaxVelocity is set before Velocity because the Velocity setter raises the cap
            // whenever the start speed exceeds it. The loadout's angle change applies only when
            // the AI has a path.
            AI.MaxVelocity = info.MaxVelocity;
            AI.Acceleration = info.Acceleration;
            AI.Velocity = info.Velocity;
            if (AI.Path != null)
                AI.Path.angleThreshold = info.AngleChange;

            _ai.HitValue = initialHP * 100;

            // New Game Plus adds 1.5 to both cap and start speed. It adds 0.01 to acceleration
            // only when acceleration is non-zero, so an enemy moving at constant speed stays
            // constant.
            if (GameData.NewGamePlus)
            {
                AI.MaxVelocity += 1.5;
                AI.Velocity += 1.5;
                if (AI.Acceleration != 0)
                    AI.Acceleration += 0.01;
            }

            explosion = ParticleDatabase.enemyExplosion();
            trail = ParticleDatabase.enemySmoke();
            // The effects take Width and Height from the hitbox that SetTypeAndLoadout has just
            // set.
            trail.Width = Width;
            explosion.Width = Width;
            trail.Height = Height;
            explosion.Height = Height;

            // Only bonus ships carry the point effect; added and removed skip it when it is null.
            bonusPoint = (enemyType == EnemyType.Bonus) ? ParticleDatabase.bonusShipPoint() : null;
        }

        /// <summary>
        /// Types without a case get the plain EnemyAI. Splitter loadouts 1 and 2 use
        /// Splitter_Split_AI with the flag true and false, and Splitter loadouts above 2 fall back
        /// to EnemyAI. Escape pods always receive a null path.
        /// </summary>
        protected virtual void SetAI(Color color, Color[] colorRange, Path path = null, uint loadout = 0)
        {
            switch (_enemyType)
            {
                case EnemyType.Kamikaze:
                    _ai = new KamikazeAI(color, colorRange, this, path);
                    break;
                case EnemyType.Splitter:
                    if (loadout == 0) _ai = new SplitterAI(color, colorRange, this, path);
                    else if (loadout == 1) _ai = new Splitter_Split_AI(true, color, colorRange, this, path);
                    else if (loadout == 2) _ai = new Splitter_Split_AI(false, color, colorRange, this, path);
                    else _ai = new EnemyAI(color, colorRange, this, path);
                    break;
                case EnemyType.Graphic:
                    _ai = new GraphicAI(color, colorRange, this, path);
                    break;
                case EnemyType.EscapePod:
                    _ai = new EscapePodAI(color, colorRange, this, null);
                    break;
                case EnemyType.Bomb:
                    _ai = new BombAI(color, colorRange, this, path);
                    break;
                default:
                    _ai = new EnemyAI(color, colorRange, this, path);
                    break;
            }
        }
        
        /// <summary>
        /// Sets HP and initialHP to the loadout health and sizes the hitbox to the graphic. A
        /// GraphicElement is made only when the graphic has a sprite sheet path, yet tentacles are
        /// added to graphic either way, so any tentacle configuration needs a sprite sheet. Returns
        /// the loadout so Initialize can apply its speeds.
        /// </summary>
        protected virtual LoadoutInfo SetTypeAndLoadout(EnemyType type, uint tier, uint loadout)
        {
            LoadoutInfo info = GameData.GetLoadoutInfo(type, tier, loadout);
            GraphicData graphicData = GameData.GetGraphicData(info.GraphicConfiguration);

            HP = initialHP = info.Health;
            setHitbox(graphicData.Width, graphicData.Height);

            if (graphicData.SpritesheetPath != null)
                graphic = new GraphicElement(this, graphicData.SpritesheetPath, graphicData.OverlayKey, graphicData.ColorKey);

            foreach (TentacleData data in graphicData.TentacleConfiguration)
                graphic.AddTentacle(data);

            return info;
        }

        /// <summary>
        /// Returns the share of initial health this hit removed. A hit returns 0 and changes
        /// nothing while bottom is under 10, once HP is already gone, or for Graphic enemies. With
        /// initialHP 6, HP 2 and damage 5, HP stops at 0 and the result is 2/6, about 0.33.
        /// </summary>
        public  virtual float ReceiveDamage(int damage)
        {
            if (bottom < 10 || HP <= 0 || _enemyType == EnemyType.Graphic)
                return 0;
            int prevHP = HP;
            HP -= damage;
            if (HP < 0)
                HP = 0;

            if (HP <= 0)
            {

                // One roll decides whether an escape pod appears. The chance is 4% for straight,
                // sine, node and invader ships, 7% for bombers and splitters, and 20% for carriers
                // and kamikazes.
                double random = Utils.random.NextDouble();

                switch (_enemyType)
                {
                    case EnemyType.EscapePod:
                        SoundManager.playSound("FX_inGame_shipEscape");
                        break;
                    case EnemyType.Bonus:
                        // A bonus kill counts 2 toward BonusKills and bursts one point particle at
                        // the enemy's centre before ending that effect.
                        PlayerStatus.BonusKills += 2;
                        if (bonusPoint != null)
                        {
                            bonusPoint.X = centerX;
                            bonusPoint.Y = centerY;
                            bonusPoint.burst(1);
                            bonusPoint.kill();
                        }
                        SoundManager.playSound("FX_inGame_shipBonus");
                        break;
                    case EnemyType.StraightDown:
                    case EnemyType.Sine:
                    case EnemyType.Node:
                    case EnemyType.SpaceInvader:
                        if (random <= 0.04)
                            spawnEscapePod();
                        SoundManager.playSound("FX_inGame_impactKill");
                        break;
                    case EnemyType.Bomber:
                        if (random <= 0.07)
                            spawnEscapePod();
                        SoundManager.playSound("FX_inGame_impactKill_bomber");
                        Utils.flash.start(Color.White, 0.5f);
                        Utils.quake.start(0.2f);
                        break;
                    case EnemyType.Splitter:
                        if (random <= 0.07)
                            spawnEscapePod();
                        SoundManager.playSound("FX_inGame_impactKill");

                        break;

                    case EnemyType.Carrier:
                        if (random <= 0.2)
                            spawnEscapePod();
                        SoundManager.playSound("FX_inGame_impactKill_bomber");
                        Utils.flash.start(Color.White, 0.5f);
                        Utils.quake.start(0.2f);
                        break;
                    case EnemyType.Kamikaze:
                        if (random <= 0.2)
                            spawnEscapePod();
                        SoundManager.playSound("FX_inGame_impactKill");
                        break;
                    default:
                        break;
                }
                world.recycle(this);
            }


            // HP was clamped to 0 above, so the numerator is the health actually lost and never
            // exceeds prevHP.
            return (float)(prevHP - (HP < 0 ? 0 : HP)) / initialHP;
        }

        /// <summary>
        /// Setting min and max to the same value pins the pod to this enemy's centre. Random.Next
        /// with equal bounds returns that bound, and GenerateEnemy then subtracts half the pod's
        /// size. The pod stays at level 0 even in New Game Plus.
        /// </summary>
        private void spawnEscapePod()
        {
            escapeSpawnParameter.MinX = escapeSpawnParameter.MaxX = (int)(X+halfWidth);
            escapeSpawnParameter.MinY = escapeSpawnParameter.MaxY = (int)(Y+halfHeight);
            world.add(GenerateEnemy(escapeSpawnParameter));
        }

        public virtual void SetColor(Color color)
        { 
            graphic.SetColor(color); 
        }

        /// <summary>
        /// Runs the base update, moves the trail to the top-left corner and runs the AI move, then
        /// makes the exit checks against the new position.
        /// </summary>
        public override void update()
        {
            base.update();

            trail.X = X;
            trail.Y = Y;

            if (_ai != null)
                _ai.Update();

          

            // Leaving the active area recycles the enemy without damaging the player.
            if (!collideRect(X, Y, DaldeRio.engineCore.GameData.ACTIVEAREA))
            {
                world.recycle(this);
            }
            if (graphic != null && graphic.GetColor() != _ai.ColorState)
                graphic.SetColor(_ai.ColorState);

            // Reaching playerHitY recycles the enemy, but costs the player one point only when the
            // enemy's centre is inside the virtual camera.
            if (bottom >= GameData.playerHitY)
            {
                world.recycle(this);
                if (DaldeRio.engineCore.GameData.virtualCam.collidePoint(0, 0, centerX, centerY))
                    PlayerStatus.ReceiveDamage(1);
            }

            // The layer grows with X+Y, and negative sums count as 0. At X 300 and Y 200 the layer
            // is 0.505, so enemies further right and down get larger values.
            float f = X + Y;
            if (f < 0)
                f = 0;
            layer = 0.5f + (f / 100000);
            
        }

        public override void render()
        {
            base.render();
            if(graphic != null)
                graphic.Render();
        }

        /// <summary>
        /// The colour's index in GameData.ColorRef is read as a ColorType, so both must share the
        /// same order. The result is ENEMY_ followed by that type's string value. A colour not in
        /// ColorRef throws ArgumentException.
        /// </summary>
        public static string GetTargetEnemyTypeFromColor(Color color)
        {
            int index = Array.IndexOf<Color>(GameData.ColorRef, color);
            if (index == -1)
                throw new ArgumentException("Invalid color!");

            return "ENEMY_" + StringEnum.GetStringValue((GameData.ColorType)index);
        }

        /// <summary>
        /// Effects join the world before base.added, and the trail starts emitting at once. The
        /// bonus point effect joins only for bonus ships.
        /// </summary>
        public override void added()
        {
            world.add(explosion);
            if (trail != null)
            {
                world.add(trail);
                trail.start();
            }
            if (bonusPoint != null)
                world.add(bonusPoint);
            base.added();
        }

        /// <summary>
        /// The explosion reads AI.ColorState, so it must burst before _ai is cleared below: 20
        /// particles fading from the AI colour to black at the enemy's position. After the effects
        /// are killed and the graphic disposed, the level is notified through EnemyRemoved, which
        /// requires world to be a Level.
        /// </summary>
        public override void removed()
        {
            if (explosion != null)
            {
                explosion.X = X;
                explosion.Y = Y;
                explosion.colorStart = AI.ColorState;
                explosion.colorEnd = Color.Black;
                explosion.burst(20);
                explosion.kill();
            }

            if (bonusPoint != null)
                bonusPoint.kill();
            if (trail != null)
                trail.kill();

            _ai = null;
            if (graphic != null)
                graphic.dispose();

            // Notify level of removed enemies
            (world as Level).EnemyRemoved();
            base.removed();
        }

        /// <summary>
        /// Boss HP factor for the number of players, higher again in NewGamePlus.
        /// </summary>
        protected static float BossDifficulty()
        {
            float difMod = 1;
            // Two players give 1.5, or 4 in New Game Plus. Any count outside 2 to 4 uses the
            // single-player row: 1, or 6 in New Game Plus.
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: default: difMod = GameData.NewGamePlus ? 6 : 1; break;
                case 2: difMod = GameData.NewGamePlus ? 4 : 1.5f; break;
                case 3: difMod = GameData.NewGamePlus ? 5.2f : 2.5f; break;
                case 4: difMod = GameData.NewGamePlus ? 6 : 2.5f; break;
            }
            return difMod;
        }

        /// <summary>
        /// Only Carriers and Bombers get a Spawner on their AI; every other type returns at the
        /// default case without one. spawnrate becomes the spawner's cooldown.
        /// </summary>
        public static void setSpawner(Enemy e)
        {
            int maxspawn = -1;
            double spawnrate = 1600;
            
            Point[] points = new Point[] { new Point() };
            SpawnData data;

            switch (e._enemyType)
            {
                case Enemy.EnemyType.Carrier:
                    {
                        data = new SpawnData() {
                            TypePool = new int[] { (int)EnemyType.SpaceInvader },
                            LevelPool = new uint[]{ (uint)0 },
                            LoadoutPool = new int[] { 0 },
                            ColorPool = new int[]{ (int)GameData.ColorType.Color4 },
                            MaxX = 0, MaxY = 0, MinX = 0, MinY = 0
                        };

                        maxspawn = -1;
                        // Carrier cooldown drops by 200 per level: level 0 gives 1600 and level 2
                        // gives 1200. The children spawn at the carrier's own level.
                        spawnrate = (1600 - 200 * e._enemyLevel);
                        points = new Point[] { new Point(144, 70) };
                        // The loadout picks the child type: 0 or any unlisted value gives Sine, 1
                        // SpaceInvader, 2 Splitter and 3 Kamikaze. Every branch replaces the type,
                        // colour and level pools set above.
                        switch (e._enemyLoadout)
                        {
                            case 0:
                            default:
                                data.TypePool = new int[] { (int)EnemyType.Sine };
                                data.ColorPool = new int[] { (int)GameData.ColorType.Color4, (int)GameData.ColorType.Color1 };
                                data.LevelPool = new uint[]{ e._enemyLevel };
                                break;
                            case 1:
                                data.TypePool = new int[] { (int)EnemyType.SpaceInvader };
                                data.ColorPool = new int[] { (int)GameData.ColorType.Color1, (int)GameData.ColorType.Color3, (int)GameData.ColorType.Color2 };
                                data.LevelPool = new uint[] { e._enemyLevel };
                                break;
                            case 2:
                                data.TypePool = new int[] { (int)EnemyType.Splitter };
                                data.ColorPool = new int[] { (int)GameData.ColorType.Color4, (int)GameData.ColorType.Color1, (int)GameData.ColorType.Color3, (int)GameData.ColorType.Color2 };
                                data.LevelPool = new uint[] { e._enemyLevel };
                                break;
                            case 3:
                                data.TypePool = new int[] { (int)EnemyType.Kamikaze };
                                data.ColorPool = new int[] { (int)GameData.ColorType.Color4, (int)GameData.ColorType.Color1, (int)GameData.ColorType.Color3, (int)GameData.ColorType.Color2 };
                                data.LevelPool = new uint[] { e._enemyLevel };
                                break;

                        }
                        break;
                    }
                case Enemy.EnemyType.Bomber:
                    {
                        maxspawn = -1;
                        spawnrate = 2000;
                        // A Bomber uses two points, each 22 in from a side at height 63, and
                        // releases a bomb every 2000. The bomb's colour index is the loadout
                        // capped at 3.
                        points = new Point[] { new Point(22, 63), new Point((int)e.Width - 22, 63)};
                        data = new SpawnData(){
                            TypePool = new int[]{ (int)EnemyType.Bomb },
                            LevelPool = new uint[]{ e._enemyLevel },
                            LoadoutPool = new int[] { 0 },
                            ColorPool = new int[] { e._enemyLoadout<4?(int)e._enemyLoadout:3},
                            MaxX = 0, MaxY = 0, MinX = 0, MinY = 0
                        };
                        break;
                    }
                default:
                    return;
            }

            // PathPool is filled from the finished pool data before the Spawner receives it.
            data.PathPool = BrabeVik.editor.Game3Editor.getPathFromData(data);
            e.AI.spawner = new Spawner(e.AI, data) { MaxSpawns = maxspawn, SpawnCooldown = spawnrate, SpawnPoints = points };
        }

        /// <summary>
        /// Copies the pool arrays by reference and converts each path entry: Type 0 becomes
        /// NodeData, and any other value becomes PathData.
        /// </summary>
        public class SpawnParameters
        {
            public int[] TypePool;
            public int[] ColorPool;
            public uint[] LevelPool;
            public int[] LoadoutPool;
            public Path.Data[] PathPool;
            public int MinX = 0, MinY = 0, MaxX = 0, MaxY = 0;

            public SpawnParameters(SpawnData data)
            {
                TypePool = data.TypePool;
                ColorPool = data.ColorPool;
                LevelPool = data.LevelPool;
                LoadoutPool = data.LoadoutPool;
                MinX = data.MinX;
                MinY = data.MinY;
                MaxX = data.MaxX;
                MaxY = data.MaxY;

                List<Path.Data> pathData = new List<Path.Data>();
                Path.Data targData;
                foreach (PathData d in data.PathPool)
                {
                    if (d.Type == 0)
                        targData = new Path.Data.NodeData(d);
                    else
                        targData = new Path.Data.PathData(d);

                    pathData.Add(targData);
                }
                PathPool = pathData.ToArray();
            }
        }

        /// <summary>
        /// Pools store these as ints, which GenerateEnemy casts back, so the numeric values have to
        /// stay as they are.
        /// </summary>
        public enum EnemyType
        {
            [StringValue("STRAIGHT")]
            StraightDown=0,
            [StringValue("SINE")]
            Sine = 1,
            [StringValue("BOMBER")]
            Bomber = 2,
            [StringValue("KAMIKAZE")]
            Kamikaze = 3,
            [StringValue("NODE")]
            Node = 4,
            [StringValue("INVADER")]
            SpaceInvader = 5,
            [StringValue("CARRIER")]
            Carrier = 6,
            [StringValue("BOMB")]
            Bomb = 7,
            [StringValue("SPLITTER")]
            Splitter = 8,
            [StringValue("ESCAPEPOD")]
            EscapePod = 9,
            [StringValue("GRAPHIC")]
            Graphic = 10,
            [StringValue("BONUS")]
            Bonus = 11,
            [StringValue("BOSS1")]
            Boss1 = 12,
            [StringValue("BOSS2")]
            Boss2 = 13,
            [StringValue("BOSS3")]
            Boss3 = 14,
        }
    }
}
