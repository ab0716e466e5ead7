/*
 * Runs a multi-phase boss enemy as a state machine. The phase property's setter calls ChangePhase,
 * which resets the phase clock and rebuilds the phase's hit areas. update then drives movement and
 * timers for the current phase. The fight alternates left and right fist attacks until both wings
 * run out of HP, then switches to a bombing phase. During a fist attack, player damage pushes the
 * descending fist back up instead of lowering boss HP. The boss waits for its tracked spawned
 * enemies to leave the world before starting the next fist cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;
using BrabeVik.ai;
using BrabeVik.editor;
using BrabeVik.effects;
using DaldeRio.engineCore;
using dataClasses.levelStructure;

namespace BrabeVik.objects.bosses
{
    public class Boss2 : Enemy
    {
        /// <summary>
        /// Cycle phases lower a fist to a threshold and Down phases let it fall toward the player.
        /// Wait phases hold until spawned enemies are gone. Bomber is the final phase once both
        /// wings are spent.
        /// </summary>
        public enum Phases
        {
            None, 
            Intro, 
            LeftFistCycle, LeftFistDown, LeftFistWait, 
            RightFistCycle, RightFistDown, RightFistWait, 
            BothFistsCycle, BothFistsDown, 
            Bomber
        }
        protected Phases _currentPhase = Phases.None;

		/// <summary>
		/// Assigning the phase it already has does nothing, so phaseT is not reset and hit areas
		/// are not rebuilt.
		/// </summary>
		public Phases CurrentPhase
		{
			get { return _currentPhase; }
			set
			{
				if (_currentPhase == value) return;
				_currentPhase = value;
				ChangePhase();
			}
		}

        /// <summary>
        /// Time since the last phase change, in GameData.elapsedTime units. All phase timers
        /// measure against it.
        /// </summary>
        protected double phaseT = 0;
        /// <summary>
        /// Running clock that drives the sine/cosine wobble. Unlike phaseT, it is never reset.
        /// </summary>
        protected double t = 0f;
		/// <summary>
		/// Per-frame step for fist movement, both lowering in a cycle and falling in a Down phase.
		/// It also scales how far damage pushes a falling fist back.
		/// </summary>
		protected float fistSpeed = 1.5f;
		/// <summary>
		/// Y value a cycling fist must reach before its Down phase starts.
		/// </summary>
		protected int fistColorStop = 200;
		/// <summary>
		/// Y a fist is reset to after it is destroyed.
		/// </summary>
		protected int fistSpawn = 10;
		protected double sineSpawnTime = 1700;
		/// <summary>
		/// Index into GameData.ColorRef, from 0 to 3, giving the colour the left fist's hit area
		/// accepts.
		/// </summary>
		protected int LeftFistHitColor = 0;
		protected int RightFistHitColor = 0;
        protected int centerColor = 0;

        protected RenderObject LeftWing;
        protected RenderObject LeftWingColor;
        protected RenderObject RightWing;
        protected RenderObject RightWingColor;
        protected RenderObject Center;
        protected RenderObject CenterColor;
        protected RenderObject Laser;
        protected RenderObject LeftFist;
        protected RenderObject LeftFistColor;
        protected HitArea LeftFistHitArea;
        protected RenderObject RightFist;
        protected RenderObject RightFistColor;
        protected HitArea RightFistHitArea;
        protected HitArea CenterHitArea;
        protected int leftWingHP;
        protected int rightWingHP;
        /// <summary>
        /// Hit areas owned by the current phase. They are removed from the world on every phase
        /// change and on removal.
        /// </summary>
        protected List<HitArea> HitAreas = new List<HitArea>();
        /// <summary>
        /// Enemies whose lifetime the Wait phases wait on. Entries leave the list once their world
        /// becomes null.
        /// </summary>
        protected List<Enemy> SpawnedEnemies = new List<Enemy>();

        protected SpawnData bombData;
        protected SpawnParameters bombParameters;
        protected SpawnData KamikazeData;
        protected SpawnParameters KamikazeParameters;
        protected SpawnData SplitterData;
        protected SpawnParameters SplitterParameters;
        protected SpawnData SineData;
        protected SpawnParameters SineParameters;

        /// <summary>
        /// Flash intensity passed to the boss shader. Hits set it to 1, and update decays it toward
        /// 0.
        /// </summary>
        private float hitWhite = 0f;

        /// <summary>
        /// Starts horizontally centred in the active area and 300 above its top edge, so the Intro
        /// phase can lower it into view.
        /// </summary>
        public Boss2()
            : base(DaldeRio.engineCore.GameData.ACTIVEAREA.Center.X, -300)
        {
            ContentType = AssetLoader.ContentType.Global;
            
            _ai = new EnemyAI(GameData.ColorRef[0], GameData.ColorRef, this, null);
            
            type = "BOSS";
            setHitbox(1, 222, 0, 0);

            float difMod = BossDifficulty();

            // For example, 350 HP at a difficulty modifier of 1 gives a HitValue of 35000.
            initialHP = HP = (int)(350 * difMod);
            _ai.HitValue = initialHP * (100);
            leftWingHP = rightWingHP = (int)3;

            // Each colour layer gets an offset just above its base layer so the pair sorts
            // together. Wings sit above the centre, and fists above the wings.
            Center = new RenderObject(this) { layerOffset = 0.0000001f, };
            Center.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_AXML", "BOSS2_HEAD_BASE", AssetLoader.ContentType.Xna));
            CenterColor = new RenderObject(this) { layerOffset = 0.000001f, };
            CenterColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_BXML", "BOSS2_HEAD_COLORLAYER", AssetLoader.ContentType.Xna));


            LeftWing = new RenderObject(this) { layerOffset = 0.001f, };
            LeftWing.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_BXML", "BOSS2_LEFTWING_BASE", AssetLoader.ContentType.Xna));
            LeftWingColor = new RenderObject(this) { layerOffset = 0.001001f, };
            LeftWingColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_BXML", "BOSS2_LEFTWING_COLORLAYER", AssetLoader.ContentType.Xna));
            // The left wing's right edge ends 64 left of the boss origin, mirroring the right wing
            // placed at +64. The fists are mirrored the same way at 174.
            LeftWingColor.X = LeftWing.X = -LeftWing.renderRect.Width - 64;
            LeftWingColor.Y = LeftWing.Y = -40;

            RightWing = new RenderObject(this) { layerOffset = 0.001f, };
            RightWing.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_BXML", "BOSS2_RIGHTWING_BASE", AssetLoader.ContentType.Xna));
            RightWingColor = new RenderObject(this) { layerOffset = 0.001001f, };
            RightWingColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_BXML", "BOSS2_RIGHTWING_COLORLAYER", AssetLoader.ContentType.Xna));
            RightWingColor.X = RightWing.X = 64;
            RightWingColor.Y = RightWing.Y = -40;

            LeftFist = new RenderObject(this) { layerOffset = 0.002f, };
            LeftFist.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_AXML", "BOSS2_LEFTFIST_BASE", AssetLoader.ContentType.Xna));
            LeftFistColor = new RenderObject(this) { layerOffset = 0.002001f, };
            LeftFistColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_AXML", "BOSS2_LEFTFIST_COLORLAYER", AssetLoader.ContentType.Xna));
            LeftFistColor.X = LeftFist.X = -LeftFist.renderRect.Width - 174;
            LeftFistColor.Y = LeftFist.Y = 141;

            RightFist = new RenderObject(this) { layerOffset = 0.002f, };
            RightFist.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_AXML", "BOSS2_RIGHTFIST_BASE", AssetLoader.ContentType.Xna));
            RightFistColor = new RenderObject(this) { layerOffset = 0.002001f, };
            RightFistColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/Boss2_AXML", "BOSS2_RIGHTFIST_COLORLAYER", AssetLoader.ContentType.Xna));
            RightFistColor.X = RightFist.X = 174;
            RightFistColor.Y = RightFist.Y = 141;

            Laser = new RenderObject(this) { layerOffset = 0, X= -10, Y= 170 };
            

            explosion = ParticleDatabase.enemyExplosion();

            

            // Bomb spawn positions are zero here because bombPhase overwrites them with the boss
            // position before each spawn.
            bombData = new SpawnData()
            {
                TypePool = new int[] { 7 },
                LevelPool = new uint[] { 0 },
                LoadoutPool = new int[] { 0 },
                ColorPool = new int[] { 0, 1, 2, 3},
                MinX = 0,
                MaxX = 0,
                MinY =  0,
                MaxY = 0,
            };
            bombData.PathPool = Game3Editor.getPathFromData(bombData);
            bombParameters = new SpawnParameters(bombData);

            // The other spawn types appear along a horizontal line at Y -100, between X 100 and
            // 1180.
            KamikazeData = new SpawnData()
            {
                TypePool = new int[] { 3 },
                LevelPool = new uint[] { 1},
                LoadoutPool = new int[] { 0 },
                ColorPool = new int[] { 0 },
                MinX = 100,
                MinY = -100,
                MaxX = 1180,
                MaxY = -100,
            };
            KamikazeData.PathPool = Game3Editor.getPathFromData(KamikazeData);
            KamikazeParameters = new SpawnParameters(KamikazeData);

            SplitterData = new SpawnData()
            {
                TypePool = new int[] { 1 },
                LevelPool = new uint[] { 1 },
                LoadoutPool = new int[] { 0 },
                ColorPool = new int[] { 0 },
                MinX = 100,
                MinY = -100,
                MaxX = 1180,
                MaxY = -100,
            };
            SplitterData.PathPool = Game3Editor.getPathFromData(SplitterData);
            SplitterParameters = new SpawnParameters(SplitterData);

            SineData = new SpawnData()
            {
                TypePool = new int[] { 1 },
                LevelPool = new uint[] { 1 },
                LoadoutPool = new int[] { 0 },
                ColorPool = new int[] { 0, 1, 2, 3 },
                MinX = 100,
                MinY = -100,
                MaxX = 1180,
                MaxY = -100,
            };
            SineData.PathPool = Game3Editor.getPathFromData(SineData);
            SineParameters = new SpawnParameters(SineData);

            // First throws if no Level is among the active worlds.
            Level level = EngineCore.activeWorlds.First(f => f is Level) as Level;
            level.EnemyAdded();
            
        }

        /// <summary>
        /// Hit areas need a world, so the method returns early before the boss is added. This is
        /// why the first real phase is set in added.
        /// </summary>
        protected void ChangePhase()
        {
            if (world == null) return;
            phaseT = 0;

            // Clears the previous phase's hit areas, so only those created below remain
            // collidable.
            foreach (HitArea area in HitAreas)
            {
                world.remove(area);
            }
            HitAreas.Clear();

            HitArea hitArea;
            Color white = Color.White;

            switch (CurrentPhase)
            {
                case Phases.Intro:
                    // Returns both fists to their resting Y of 141.
                    LeftFist.Y = LeftFistColor.Y = 141;
                    RightFist.Y = RightFistColor.Y = 141;
                    LeftFistColor.color = LeftWingColor.color = RightFistColor.color = RightWingColor.color = white;
                    break;

                case Phases.LeftFistCycle:
                    // Restarts the beam build-up animation, fully transparent. fistsCycle fades it
                    // in as phaseT grows.
                    Laser.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_BUILDUP", AssetLoader.ContentType.Xna));
                    Laser.color = Color.Transparent;
                    LeftFistColor.color = LeftWingColor.color = RightFistColor.color = RightWingColor.color = white;
                    break;

                case Phases.LeftFistDown:
                    // The hit area starts at the fist's current position and accepts only the
                    // colour the fist ended its cycle on. fistsDown then moves the sprite to
                    // follow this area.
                    LeftFistHitArea = new HitArea(this, 112, 109, LeftFist.X, LeftFist.Y, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[LeftFistHitColor]),
                        color = GameData.ColorRef[LeftFistHitColor],
                    };
                    world.add(hitArea = LeftFistHitArea);
                    HitAreas.Add(hitArea);
                    break;

                case Phases.LeftFistWait:
                    LeftFistColor.color = LeftWingColor.color = RightFistColor.color = RightWingColor.color = white;
                    break;

                case Phases.RightFistCycle:
                    Laser.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_BUILDUP", AssetLoader.ContentType.Xna));
                    Laser.color = Color.Transparent;
                    LeftFistColor.color = LeftWingColor.color = RightFistColor.color = RightWingColor.color = white;
                    break;

                case Phases.RightFistDown:
                    RightFistHitArea = new HitArea(this, 112, 109, RightFist.X, RightFist.Y, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[RightFistHitColor]),
                        color = GameData.ColorRef[RightFistHitColor],
                    };
                    world.add(hitArea = RightFistHitArea);
                    HitAreas.Add(hitArea);
                    break;

                case Phases.RightFistWait:
                    LeftFistColor.color = LeftWingColor.color = RightFistColor.color = RightWingColor.color = white;
                    break;

                case Phases.Bomber:
                    // A 52 by 73 area centred on the boss's X. It starts on colour 0, and
                    // bombPhase recolours it over time.
                    CenterHitArea = new HitArea(this, 52, 73, -26, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[0]),
                        color = GameData.ColorRef[0],
                    };
                    world.add(hitArea = CenterHitArea);
                    HitAreas.Add(hitArea);
                    centerColor = 0;
                    CenterColor.color = GameData.ColorRef[centerColor];
                    // Starts the horizontal patrol that update bounces between the active area's
                    // edges.
                    velocity.X = 2f;
                    SoundManager.playSound("FX_inGame_Boss2P2");
                    break;
            }
        }

        public override void added()
        {
            base.added();
            // Setting Intro here, once world is available, lets ChangePhase run.
            CurrentPhase = Phases.Intro;
        }

        public override void removed()
        {
            base.removed();
            foreach (HitArea hitArea in HitAreas)
            {
                world.remove(hitArea);
            }
            HitAreas.Clear();
        }

        /// <summary>
        /// The shader flash amount comes from hitWhite. A fresh SpriteBatch is built and disposed
        /// every call.
        /// </summary>
        public override void render()
        {
            Engine.bossFlashAmount.SetValue(hitWhite);
            Engine.bossFlash.CurrentTechnique.Passes[0].Apply();
            SpriteBatch spriteBatch = new SpriteBatch(GameData.GRAPHICSDEVICE);

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.LinearClamp,
            null, null, Engine.bossFlash);

            // A wing and its fist stop being drawn once that wing's HP reaches zero.
            if (leftWingHP > 0)
            {
                LeftFistColor.render(spriteBatch);
                LeftFist.render(spriteBatch);
                LeftWingColor.render(spriteBatch);
                LeftWing.render(spriteBatch);
            }
            if (rightWingHP > 0)
            {
                RightFistColor.render(spriteBatch);
                RightFist.render(spriteBatch);
                RightWingColor.render(spriteBatch);
                RightWing.render(spriteBatch);
            }
            Laser.render(spriteBatch);
            CenterColor.render(spriteBatch);
            Center.render(spriteBatch);

            spriteBatch.End();
            spriteBatch.Dispose();
        }

        /// <summary>
        /// The push multiplier depends on player count and New Game Plus. Normal mode pushes harder
        /// with fewer players, for example 5 for one player and 2 for four.
        /// </summary>
        public override float ReceiveDamage(int damage)
        {
            float difMod = 5;
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: default: difMod = GameData.NewGamePlus ? 0.5f : 5; break;
                case 2: difMod = GameData.NewGamePlus ? 0.9f : 4; break;
                case 3: difMod = GameData.NewGamePlus ? 0.75f : 3; break;
                case 4: difMod = GameData.NewGamePlus ? 0.5f : 2; break;
            }
            // While a fist is falling, damage lifts its hit area instead of hurting the boss. For
            // example, 1 damage with one player in normal mode lifts it by 1 × 1.5 × 5 = 7.5. From
            // Y 201 to the 140 threshold takes about nine such hits, ignoring the fall.
            if (CurrentPhase == Phases.LeftFistDown)
            {
                LeftFistHitArea.OffsetY -= damage * (fistSpeed * difMod);
                return 0;
            }
            else if (CurrentPhase == Phases.RightFistDown)
            {

                RightFistHitArea.OffsetY -= damage * (fistSpeed * difMod);
                return 0;
            }

            // Starts the white flash only if none is already fading.
            if (hitWhite == 0) hitWhite = 1;
            float returnVal = base.ReceiveDamage(damage);

            // Death feedback runs each time damage is taken while HP is zero or below.
            if (HP <= 0)
            {
                PlayerStatus.BonusKills += 2;
                SoundManager.playSound("FX_inGame_impactKill_boss");
                Utils.flash.start(Color.White, 1f);
                Utils.quake.start(0.4f, 200);
            }

            return returnVal;
        }

        /// <summary>
        /// Handles the end of a fist attack in either direction. It explodes at the hit area using
        /// the fist's colour, resets the fist to fistSpawn, and then enters the matching Wait
        /// phase.
        /// </summary>
        protected void destroyFist(bool hitPlayer, bool leftFist)
        {
            HitArea hitArea = leftFist ? LeftFistHitArea : RightFistHitArea;
            int colorRef = leftFist ? LeftFistHitColor : RightFistHitColor;
            RenderObject fist = leftFist ? LeftFist : RightFist;
            RenderObject fistColor = leftFist ? LeftFistColor : RightFistColor;

            PlayerStatus.ControllerFeedback(1f, 1f);
            explosion.X = hitArea.X;
            explosion.Y = hitArea.Y;
            explosion.Width = hitArea.Width;
            explosion.Height = hitArea.Height;
            explosion.colorStart = GameData.ColorRef[colorRef];
            explosion.colorEnd = Color.Black;
            explosion.burst(30);
            fist.Y = fistColor.Y = fistSpawn;
            int Left;
            // A fist that reached the player damages the player and leaves the wing's HP
            // unchanged. Only a fist that was pushed back costs its wing 1 HP.
            if (hitPlayer)
            {
                PlayerStatus.ReceiveDamage(1);
            }
            else
            {
                SoundManager.playSound("FX_inGame_impactGround");
                if (hitWhite == 0) hitWhite = 1;
				Utils.quake.start(0.4f, 200);
                if (leftFist) leftWingHP--; else rightWingHP--;
                Left = leftFist ? leftWingHP: rightWingHP;
                // Once the wing is out of HP, render stops drawing it and its fist. A stronger
                // flash and quake mark this.
                if (Left <= 0)
                {
                    Utils.flash.start(Color.White, 1f);
                    Utils.quake.start(0.8f, 500);
                    PlayerStatus.ControllerFeedback(1f, 1f);
                }
            }
            CurrentPhase = leftFist ? Phases.LeftFistWait : Phases.RightFistWait;
        }

        public override void update()
        {
            // Multiplying by 0.6 each frame fades the flash quickly. Values below 0.001 snap to
            // exactly 0 so the "start only when 0" checks can fire again.
            hitWhite *= 0.6f;
            if (hitWhite < 0.001f) hitWhite = 0;

            phaseT += GameData.elapsedTime;


            int Left;
            switch (CurrentPhase)
            {
                case Phases.Intro:
                    velocity.X = 0;
                    velocity.Y = 1;
                    // The boss moves down 1 per frame until its bottom edge reaches 240.
                    if (bottom >= 240) CurrentPhase = Phases.LeftFistCycle;
                    break;

                case Phases.LeftFistCycle:
                    // Velocity follows sin(t/500) across and -cos(t/250) vertically. Vertical runs
                    // at twice the horizontal frequency, so the position traces a figure-eight
                    // drift with no net travel.
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    fistsCycle(true);
                    break;

                case Phases.LeftFistDown:
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    fistsDown(true);
                    break;

                case Phases.LeftFistWait:
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    // The next phase is chosen before pruning, so the switch happens the frame
                    // after the last tracked enemy leaves. The right fist goes next if its wing
                    // survives, then the left, then Bomber.
                    Left = SpawnedEnemies.Count;
                    if (Left == 0)
                    {
                        if (rightWingHP > 0) CurrentPhase = Phases.RightFistCycle;
                        else if (leftWingHP > 0) CurrentPhase = Phases.LeftFistCycle;
                        else CurrentPhase = Phases.Bomber;
                    }
                    // Walks backwards so RemoveAt does not shift entries that are still to be
                    // checked.
                    while (--Left >= 0)
                    {
                        if (SpawnedEnemies[Left].world == null) SpawnedEnemies.RemoveAt(Left);
                    }
                    break;

                case Phases.RightFistCycle:
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    fistsCycle(false);
                    break;

                case Phases.RightFistDown:
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    fistsDown(false);
                    break;

                case Phases.RightFistWait:
                    velocity.X = (float)(Math.Sin(t / 500) * 1);
                    velocity.Y = -(float)(Math.Cos(t / 250) * 1);
                    Left = SpawnedEnemies.Count;
                    if (Left == 0)
                    {
                        // This mirrors the left Wait phase, giving the left fist priority to keep
                        // the attacks alternating.
                        if (leftWingHP > 0) CurrentPhase = Phases.LeftFistCycle;
                        else if (rightWingHP > 0) CurrentPhase = Phases.RightFistCycle;
                        else CurrentPhase = Phases.Bomber;
                    }
                    while (--Left >= 0)
                    {
                        if (SpawnedEnemies[Left].world == null) SpawnedEnemies.RemoveAt(Left);
                    }
                    break;

                case Phases.Bomber:


                    // Reverses horizontal direction within 350 of either side of the active area.
                    if (X > DaldeRio.engineCore.GameData.ACTIVEAREA.Right - 350 || X < DaldeRio.engineCore.GameData.ACTIVEAREA.Left + 350)
                    {
                        velocity.X *= -1;
                    }

                    // A spring toward a bottom edge of 240, plus the wobble. For example, a bottom
                    // of 200 gives a downward speed of 4 before the wobble.
                    velocity.Y = (240 - bottom) / 10;
                    velocity.Y += -(float)(Math.Cos(t / 250) * 1);
                    bombPhase();

                    break;
            }

            t += GameData.elapsedTime;
            moveBy(velocity.X, velocity.Y, (string)null);
            layer = 0.01f;
        }

        /// <summary>
        /// Runs three independent timers on phaseT. They recolour the centre, drop a bomb at the
        /// boss position in the centre's colour, and spawn sine enemies.
        /// </summary>
        protected void bombPhase()
        {
            double Time = GameData.NewGamePlus ? 600: 4500;

            // The timer test compares rounded phaseT/Time before and after this frame's step. It
            // fires once each time phaseT crosses a half multiple of Time. With Time 600 the first
            // firing is at 300, then 900.
            if (Math.Round(phaseT / Time) != Math.Round((phaseT - GameData.elapsedTime) / Time))
            {
                int colorRef = centerColor;
                while (colorRef == centerColor) colorRef = Utils.random.Next(4);
                centerColor = colorRef;
                CenterColor.color = GameData.ColorRef[centerColor];
                CenterHitArea.type = GetTargetEnemyTypeFromColor(GameData.ColorRef[centerColor]);
                CenterHitArea.color = GameData.ColorRef[centerColor];
            }
            double bTime;
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: bTime = GameData.NewGamePlus ? 300 : 1750; break;
                case 2: bTime = GameData.NewGamePlus ? 280 : 1750; break;
                case 3: bTime = GameData.NewGamePlus ? 250 : 1750; break;
                case 4: bTime = GameData.NewGamePlus ? 230 : 1750; break;
                default: bTime = GameData.NewGamePlus ? 300 : 1750; break;
            }
            if (Math.Round(phaseT / (bTime)) != Math.Round((phaseT - GameData.elapsedTime) / (bTime)))
            {
                // Bombs take the centre's current colour and spawn at the boss's position. They
                // are tracked in SpawnedEnemies.
                bombParameters.ColorPool = new int[] {centerColor, };
                bombParameters.MinX = bombParameters.MaxX = (int)X;
                bombParameters.MinY = bombParameters.MaxY = (int)Y;
                Enemy newEnemy = Enemy.GenerateEnemy(bombParameters);
                SpawnedEnemies.Add(newEnemy);
                world.add(newEnemy);

                SoundManager.playSound("FX_inGame_Boss_Bombs");
            }

            // Recomputes the sine spawn interval every call from player count and New Game Plus,
            // overwriting the field.
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: default: sineSpawnTime = GameData.NewGamePlus ? 400 : 1700; break;
                case 2: sineSpawnTime = GameData.NewGamePlus ? 375 : 1500; break;
                case 3: sineSpawnTime = GameData.NewGamePlus ? 360 : 1300; break;
                case 4: sineSpawnTime = GameData.NewGamePlus ? 350 : 1100; break;
            }
            if (Math.Round(phaseT / sineSpawnTime) != Math.Round((phaseT - GameData.elapsedTime) / sineSpawnTime))
            {
                world.add(Enemy.GenerateEnemy(SineParameters));
            }
        }
        /// <summary>
        /// Handles one frame of a fist cycle for the chosen side. It fades in the beam, flickers
        /// the fist colour, spawns splitters, and lowers the fist until it reaches fistColorStop.
        /// The other fist returns to rest at the same time.
        /// </summary>
        protected void fistsCycle(bool Left)
        {
            RenderObject fist = Left ? LeftFist : RightFist;
            RenderObject fistColor = Left ? LeftFistColor : RightFistColor;
            RenderObject wingColor = Left ? LeftWingColor : RightWingColor;
            int Color = Left ? LeftFistHitColor : RightFistHitColor;
            // The beam's alpha ramps with phaseT over the first 500 units of the phase.
            Laser.color = Microsoft.Xna.Framework.Color.Lerp(Microsoft.Xna.Framework.Color.Transparent, Microsoft.Xna.Framework.Color.White, (float)phaseT / 500);
            // Every 150 units the fist picks a new colour from 0 to 3, different from the last
            // one. The last colour before the fist drops becomes the colour its hit area accepts.
            if (Math.Round(phaseT / 150) != Math.Round((phaseT - GameData.elapsedTime) / 150))
            {
                int colorRef = Color;
                while (colorRef == Color) colorRef = Utils.random.Next(4);
                Color = colorRef;
                if (Left) LeftFistHitColor = colorRef;
                else RightFistHitColor = colorRef;
            }

            double Time;
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: Time = GameData.NewGamePlus ? 200 : 1750; break;
                case 2: Time = GameData.NewGamePlus ? 180 : 1500; break;
                case 3: Time = GameData.NewGamePlus ? 165 : 1300; break;
                case 4: Time = GameData.NewGamePlus ? 160 : 1100; break;
                default: Time = GameData.NewGamePlus ? 200 : 1750; break;
            }
            if (phaseT > 0)
            {
                // Splitters get a colour that differs from the fist's current colour. The new
                // colour is written into the first entry of SplitterParameters' colour pool.
                if (Math.Round(phaseT / Time) != Math.Round((phaseT - GameData.elapsedTime) / Time))
                {
                    SpawnParameters sp = SplitterParameters;
                    int cRef = Color;
                    while (cRef == Color) cRef = Utils.random.Next(4);
                    sp.ColorPool[0] = cRef;
                    world.add(Enemy.GenerateEnemy(sp));
                }
            }

            fistColor.color = wingColor.color = GameData.ColorRef[Color];
            // The colour layer steps down by fistSpeed and the base sprite copies its Y. With
            // fistSpeed 1.5, a fist starting at 141 first reaches 200 at 201, after 40 frames.
            fist.Y = fistColor.Y += fistSpeed;
            if (fist.Y >= fistColorStop) CurrentPhase = Left ? Phases.LeftFistDown : Phases.RightFistDown;

            if (Left)
            {
                // The idle fist moves back toward 141 at double speed and is clamped there.
                RightFistColor.Y = RightFist.Y = RightFist.Y < 141 ? RightFist.Y + fistSpeed * 2 : 141;
            }
            else
            {
                LeftFistColor.Y = LeftFist.Y = LeftFist.Y < 141 ? LeftFist.Y + fistSpeed * 2 : 141;
            }
        }
        /// <summary>
        /// Handles one frame of a falling fist for the chosen side. The hit area, which
        /// ReceiveDamage pushes up, is the source of truth, and the sprite follows it.
        /// </summary>
        protected void fistsDown(bool Left)
        {
            HitArea hitArea = Left ? LeftFistHitArea : RightFistHitArea;
            RenderObject fist = Left ? LeftFist : RightFist;
            RenderObject fistColor = Left ? LeftFistColor : RightFistColor;

            // At 140 or above on screen, the fist has been pushed back past its rest height. It
            // breaks without hurting the player and costs its wing HP.
            if (hitArea.OffsetY <= 140)
            {
                destroyFist(false, Left);
                Laser.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIZZLE", AssetLoader.ContentType.Xna));
            }
            else if (hitArea.bottom >= BrabeVik.GameData.playerHitY)
            {
                // destroyFist deals the player damage.
                destroyFist(true, Left);
                Laser.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIRE", AssetLoader.ContentType.Xna));
            }
            else
            {
                // The fist sprites copy the hit area's offsets, so pushes from damage show
                // immediately.
                hitArea.OffsetY += fistSpeed;
                fistColor.X = fist.X = hitArea.OffsetX;
                fistColor.Y = fist.Y = hitArea.OffsetY;
            }

            double Time;
            switch (PlayerStatus.TotalPlayers)
            {
                case 1: Time = GameData.NewGamePlus ? 800 : 1750; break;
                case 2: Time = GameData.NewGamePlus ? 700 : 1500; break;
                case 3: Time = GameData.NewGamePlus ? 650 : 1300; break;
                case 4: Time = GameData.NewGamePlus ? 600 : 1100; break;
                default: Time = GameData.NewGamePlus ? 800 : 1750; break;
            }
            // Splitters spawned while the fist falls are added to SpawnedEnemies, so the following
            // Wait phase lasts until they are gone.
            if (Math.Round(phaseT / Time) != Math.Round((phaseT - GameData.elapsedTime) / Time))
            {
                SpawnParameters sp = SplitterParameters;
                int color = Left ? LeftFistHitColor : RightFistHitColor;
                int cRef = color;
                while (cRef == color) cRef = Utils.random.Next(4);
                sp.ColorPool[0] = cRef;
                Enemy newEnemy = Enemy.GenerateEnemy(sp);
                SpawnedEnemies.Add(newEnemy);
                world.add(newEnemy);
            }
        }
    }
}
