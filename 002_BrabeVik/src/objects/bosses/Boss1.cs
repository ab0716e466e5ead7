/*
 * Runs a three-phase boss that starts above the screen, wobbles while spawning timed waves of
 * bombs and escorts, and finally sinks toward the player line. update drives a phase state
 * machine. Setting CurrentPhase calls ChangePhase, which swaps the colour-coded HitArea objects
 * registered with the world and then repositions or reskins the six sprite pieces. PHASE1 and
 * PHASE2 turn the time since the last phase change into beat numbers and call spawnEnemy on each
 * new beat. ReceiveDamage starts a white flash; update fades it, and render feeds it to the
 * bossFlash shader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dataClasses.levelStructure;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;

namespace BrabeVik.objects.bosses
{
    public class Boss1 : Enemy
    {
        /// <summary>
        /// Each _Transition value lasts a single update. ChangePhase plays its flash, quake and
        /// sprite swap once, and update then moves straight on to the next fighting phase.
        /// </summary>
        public enum Phases
        {
            None,
            One,
            One_Transition,
            Two,
            Two_Transition,
            Three
        }

        /// <summary>
        /// Flash strength set by a hit. Each update multiplies it by WHITE_REDUCTION and snaps it
        /// to 0 once it drops below 0.001, so from 1 it reaches 0 on the 14th update (0.6^13 ≈
        /// 0.0013, 0.6^14 ≈ 0.0008).
        /// </summary>
        public const float WHITE_HIT = 1f;
        public const float WHITE_REDUCTION = 0.6f;

        protected Phases _currentPhase;

        public Phases CurrentPhase
        {
            get { return _currentPhase; }
            // Only a real change reaches ChangePhase, so assigning the current phase again neither
            // resets phaseT nor rebuilds the hit areas.
            set
            {
                if (_currentPhase == value) return;
                _currentPhase = value;
                ChangePhase();
            }
        }

        /// <summary>
        /// phaseT is zeroed by every ChangePhase that runs while the boss is in a world, and it
        /// times the spawn beats. t is never reset and drives the wobble in phases One and Two.
        /// </summary>
        protected double phaseT;
        protected double t;

        protected RenderObject Top;
        protected RenderObject Phase1_Left;
        protected RenderObject Phase1_Right;
        protected RenderObject Phase2_Left;
        protected RenderObject Phase2_Right;
        protected RenderObject Phase3;

        /// <summary>
        /// Hit areas for the current phase. ChangePhase, added and removed keep this list and the
        /// world's objects in step.
        /// </summary>
        protected List<HitArea> HitAreas;

        protected SpawnData bombData;
        protected Enemy.SpawnParameters bombParameters;

        protected Vector2[] Phase1_spawnPoints;

        /// <summary>
        /// Colour pool values for bombs; spawnEnemy picks one entry at random for each bomb.
        /// </summary>
        protected int[] bombRed;
        protected int[] bombBlue;
        protected int[] bombRedBlue;
        protected int[] bombANY;

        protected Vector2[] Phase2_spawnPoints;

        protected SpawnData enemyStraightData;
        protected SpawnData enemySineData;
        protected SpawnData enemyInvaderData;

        protected Enemy.SpawnParameters enemyStraightParameters;
        protected Enemy.SpawnParameters enemySineParameters;
        protected Enemy.SpawnParameters enemyInvaderParameters;

        private PositionalSound DeathSound;

        /// <summary>
        /// Passes the active area's centre X and -300 to the base. Phase None then lowers the boss
        /// 1 per update until its bottom reaches 240.
        /// </summary>
        public Boss1()
            : base(DaldeRio.engineCore.GameData.ACTIVEAREA.Center.X, -300)
        {
            ContentType = AssetLoader.ContentType.XML;

            _ai = new BrabeVik.ai.EnemyAI(GameData.ColorRef[0], GameData.ColorRef, this, null);

            type = "BOSS";
            setHitbox(1, 185, 0, 0);

            // Scales boss HP by player count, and higher again in NewGamePlus, as Boss2 does.
            float difMod = BossDifficulty();

            // HP is 250 times difMod, truncated, so difMod 1.5 gives 375. HitValue is 100 times
            // that, 37500.
            initialHP = HP = (int)(250 * difMod);
            _ai.HitValue = initialHP * 100;

            HitAreas = new List<HitArea>();

            // The boss origin is the middle of its body: left pieces end at X, right pieces start
            // there. Phase-one pieces cover the phase-two pieces until phase two moves them out.
            Top = newPiece("top", 0.0003f);
            Top.X = -Top.renderRect.Width / 2;
            Top.Y = -Top.renderRect.Height;
            Phase1_Left = newPiece("phase1L", 0.0001f);
            Phase1_Left.X = -Phase1_Left.renderRect.Width;
            Phase1_Right = newPiece("phase1R", 0.0001f);
            Phase2_Left = newPiece("phase2L", 0.0002f);
            Phase2_Left.X = -Phase2_Left.renderRect.Width;
            Phase2_Right = newPiece("phase2R", 0.0002f);
            Phase3 = newPiece("phase3", 0.0003f);
            Phase3.X = -Phase3.renderRect.Width / 2;

            explosion = BrabeVik.effects.ParticleDatabase.enemyExplosion();

            bombRed = new[] { 0 };
            bombBlue = new[] { 1 };
            bombRedBlue = new[] { 0, 1 };
            bombANY = new[] { 0, 1, 2, 3 };

            // Bombs drop from 20 points along the underside of the body, left to right.
            Phase1_spawnPoints = new Vector2[20];
            for (int i = 0; i < Phase1_spawnPoints.Length; i++)
                Phase1_spawnPoints[i] = new Vector2(-190 + i * 20, 150);

            // Escorts appear at 11 points across the screen, 100 px apart.
            Phase2_spawnPoints = new Vector2[11];
            for (int i = 0; i < Phase2_spawnPoints.Length; i++)
                Phase2_spawnPoints[i] = new Vector2(-500 + i * 100, 0);

            bombData = newSpawnData(Enemy.EnemyType.Bomb);
            bombParameters = new SpawnParameters(bombData);
            enemyStraightData = newSpawnData(Enemy.EnemyType.StraightDown);
            enemyStraightParameters = new SpawnParameters(enemyStraightData);
            enemySineData = newSpawnData(Enemy.EnemyType.Sine);
            enemySineParameters = new SpawnParameters(enemySineData);
            enemyInvaderData = newSpawnData(Enemy.EnemyType.SpaceInvader);
            enemyInvaderParameters = new SpawnParameters(enemyInvaderData);

            // A Level must already be among the active worlds; First throws if none matches.
            Level level = EngineCore.activeWorlds.First(f => f is Level) as Level;
            level.EnemyAdded();
        }

        /// <summary>
        /// Builds one sprite piece that belongs to the boss and shows the named frame of the
        /// Boss1XML sheet. Its small layer offset sets its depth relative to the other pieces.
        /// </summary>
        private RenderObject newPiece(string key, float layerOffset)
        {
            RenderObject piece = new RenderObject(this) { layerOffset = layerOffset };
            piece.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss1/Boss1XML", key, AssetLoader.ContentType.XML));
            return piece;
        }

        /// <summary>
        /// Spawn data for one enemy type in any colour, placed by spawnEnemy.
        /// </summary>
        private static SpawnData newSpawnData(Enemy.EnemyType type)
        {
            SpawnData data = new SpawnData()
            {
                TypePool = new int[] { (int)type },
                LevelPool = new uint[] { 0 },
                LoadoutPool = new int[] { 0 },
                ColorPool = new int[] { 0, 1, 2, 3 },
                MinX = 0,
                MaxX = 0,
                MinY = 0,
                MaxY = 0,
            };
            // The path pool is derived from the finished data, so it is filled in after the
            // initializer.
            data.PathPool = BrabeVik.editor.Game3Editor.getPathFromData(data);
            return data;
        }

        /// <summary>
        /// Draws all six pieces in one batch through the bossFlash effect, whose amount is the
        /// current hitWhite, so a fresh hit whitens every piece together. BackToFront sorting makes
        /// overlap follow each piece's layer depth rather than the order of the calls. A new batch
        /// is created and disposed on every render.
        /// </summary>
        public override void render()
        {
            Engine.bossFlashAmount.SetValue(hitWhite);
            Engine.bossFlash.CurrentTechnique.Passes[0].Apply();
            SpriteBatch spriteBatch = new SpriteBatch(GameData.GRAPHICSDEVICE);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.LinearClamp, null,
                null, Engine.bossFlash);

            Top.render(spriteBatch);
            Phase1_Left.render(spriteBatch);
            Phase1_Right.render(spriteBatch);
            Phase2_Left.render(spriteBatch);
            Phase2_Right.render(spriteBatch);
            Phase3.render(spriteBatch);

            spriteBatch.End();
            spriteBatch.Dispose();
        }

        protected virtual void ChangePhase()
        {
            // Without a world there is nothing to add hit areas to, so a phase set before the boss
            // is added leaves phaseT and HitAreas untouched.
            if (world == null) return;
            phaseT = 0;
            // The old areas are removed first, so only the new phase's areas can be hit.
            foreach (HitArea hitArea in HitAreas)
            {
                world.remove(hitArea);
            }
            HitAreas.Clear();
            switch (CurrentPhase)
            {
                case Phases.None:
                    break;
                case Phases.One:
                {
                    HitArea c;
                    // Phase One splits the body down the middle: the two left areas take colour 0
                    // and the two right areas take colour 1. Each left area's third argument is
                    // the negative of its first, mirroring how the left sprites are placed.
                    world.add(c = new HitArea(this, 190, 105, -190, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[0]),
                        color = GameData.ColorRef[0]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 60, 80, -60, 105, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[0]),
                        color = GameData.ColorRef[0]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 190, 105, 0, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[1]),
                        color = GameData.ColorRef[1]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 60, 80, 0, 105, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[1]),
                        color = GameData.ColorRef[1]
                    });
                    HitAreas.Add(c);
                    break;
                }
                case Phases.One_Transition:
                    // Ends phase One with a flash, a quake and a sound. The phase-one pieces
                    // switch to their disabled frames but keep their place until phase Two moves
                    // them.
                    Utils.flash.start(Color.White, 1f);
                    Utils.quake.start(0.4f, 200);
                    SoundManager.playSound("FX_inGame_Boss1P2");
                    Phase1_Left.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss1/Boss1XML", "phase1L_disabled",
                        AssetLoader.ContentType.XML));
                    Phase1_Right.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss1/Boss1XML",
                        "phase1R_disabled", AssetLoader.ContentType.XML));
                    break;
                case Phases.Two:
                {
                    HitArea c;
                    // Phase Two offers colour 2 on the left half and colour 3 on the right half.
                    world.add(c = new HitArea(this, 116, 170, -116, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[2]),
                        color = GameData.ColorRef[2]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 116, 170, 0, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[3]),
                        color = GameData.ColorRef[3]
                    });
                    HitAreas.Add(c);
                    var phase2L_disabled = Phase2_Left.renderRect;
                    // Slides the disabled phase-one pieces outward so each sits just beyond its
                    // phase-two piece. The left one's right edge lands on the phase-two left
                    // piece's left edge, and the right one starts where the phase-two right piece
                    // ends.
                    Phase1_Left.X = -phase2L_disabled.Width - Phase1_Left.renderRect.Width;
                    var phase2R_disabled = Phase2_Right.renderRect;
                    Phase1_Right.X = phase2R_disabled.Width;
                    break;
                }
                case Phases.Two_Transition:
                    SoundManager.playSound("FX_inGame_Boss1P2");
                    Utils.flash.start(Color.White, 1f);
                    Utils.quake.start(0.4f, 200);
                    Phase2_Left.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss1/Boss1XML", "phase2L_disabled",
                        AssetLoader.ContentType.XML));
                    Phase2_Right.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss1/Boss1XML",
                        "phase2R_disabled", AssetLoader.ContentType.XML));
                    break;
                case Phases.Three:
                {
                    // The sound handle is kept so that removed can stop it.
                    DeathSound = SoundManager.playSound("FX_inGame_Boss1P3");
                    HitArea c;
                    // Phase Three has four areas in colours 3, 0, 1 and 2, laid out as two
                    // mirrored left/right pairs.
                    world.add(c = new HitArea(this, 80, 62, -80, 88, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[3]),
                        color = GameData.ColorRef[3]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 80, 62, 0, 88, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[0]),
                        color = GameData.ColorRef[0]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 92, 72, -92, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[1]),
                        color = GameData.ColorRef[1]
                    });
                    HitAreas.Add(c);
                    world.add(c = new HitArea(this, 92, 72, 0, 0, true)
                    {
                        type = GetTargetEnemyTypeFromColor(GameData.ColorRef[2]),
                        color = GameData.ColorRef[2]
                    });
                    HitAreas.Add(c);

                    // Packs the disabled pieces around the Phase3 core. Each phase-two piece
                    // overlaps the core's edge by 2, and each phase-one piece is set 40 further
                    // out on its inner edge. For example, with a core 200 wide, Phase2_Right.X is
                    // 98 and Phase1_Right.X is 138.
                    Phase2_Right.X = -2 + Phase3.renderRect.Width/2;
                    Phase1_Right.X = Phase2_Right.X + 40;
                    Phase2_Left.X = 2 - Phase3.renderRect.Width / 2 - Phase2_Left.renderRect.Width;
                    Phase1_Left.X = Phase2_Left.X + Phase2_Left.renderRect.Width - Phase1_Left.renderRect.Width - 40;
                    break;
                }
            }
        }

        public override void added()
        {
            // Any hit areas already in the list join the same world as the boss.
            base.added();
            foreach (HitArea hitArea in HitAreas)
            {
                world.add(hitArea);
            }
        }

        public override void removed()
        {
            // Stops the phase-three sound before the boss leaves the world, then unregisters its
            // hit areas and empties the list.
            SoundManager.stopSound(DeathSound);
            base.removed();
            foreach (HitArea hitArea in HitAreas)
            {
                world.remove(hitArea);
            }
            HitAreas.Clear();
        }

        /// <summary>
        /// Places one enemy at the boss position plus position, using a shared SpawnParameters
        /// object that each call overwrites.
        /// </summary>
        protected void spawnEnemy(Vector2 position, SpawnParameters spawnParameters, int[] color = null)
        {
            if (world == null) return;

            // This is a reference comparison: only the bomb parameter object plays the bomb sound.
            if (spawnParameters == bombParameters)
            {
                SoundManager.playSound("FX_inGame_Boss_Bombs");
            }

            // Min and Max are set equal so the spawn lands exactly on the offset point, truncated
            // to whole units. For example, boss X 640 plus point 6's X of -70 gives 570.
            spawnParameters.MaxX = spawnParameters.MinX = (int) (X + position.X);
            spawnParameters.MaxY = spawnParameters.MinY = (int) (Y + position.Y);

            // One colour is drawn at random from the given list. Without a list, the shared
            // object's ColorPool keeps whatever it already held.
            if (color != null)
                spawnParameters.ColorPool = new[] {color[Utils.random.Next(color.Length)]};
            Enemy enemy = Enemy.GenerateEnemy(spawnParameters);
            world.add(enemy);
        }

        /// <summary>
        /// Flash strength sent to the bossFlash shader; 0 means no flash, and ReceiveDamage only
        /// restarts it from 0.
        /// </summary>
        private float hitWhite = 0;

        public override void update()
        {
            hitWhite *= WHITE_REDUCTION;
            if (hitWhite < 0.001f) hitWhite = 0;

            // phaseT advances before the switch, so the spawn methods can compare this frame's
            // beat with the previous one. t advances after the switch.
            phaseT += GameData.elapsedTime;

            switch (CurrentPhase)
            {
                case Phases.None:
                    // Sinks 1 per update until the bottom reaches 240, and then the fight starts.
                    velocity.X = 0;
                    velocity.Y = 1;
                    if (bottom >= 240)
                        CurrentPhase = Phases.One;
                    break;
                case Phases.One:
                    // Speeds on both axes stay between -1 and 1 and follow different periods, so
                    // the boss drifts around its position instead of moving away.
                    velocity.X = (float) Math.Sin(t/500)*1;
                    velocity.Y = -(float) Math.Cos(t/250)*1;

                    // Below 55% of initial HP the phase changes, which also resets phaseT to 0.
                    if(HP < initialHP * 0.55)
                        CurrentPhase = Phases.One_Transition;

                    PHASE1();
                    // In NewGamePlus, the escort waves of phase Two also run during phase One,
                    // timed from the same phaseT.
                    if(GameData.NewGamePlus)
                        PHASE2();

                    break;
                case Phases.One_Transition:
                    CurrentPhase = Phases.Two;
                    break;
                case Phases.Two:
                    velocity.X = (float) Math.Sin(t/500)*1;
                    velocity.Y = -(float) Math.Cos(t/250)*1;

                    if (HP < initialHP*0.1)
                        CurrentPhase = Phases.Two_Transition;

                    PHASE2();
                    break;
                case Phases.Two_Transition:
                    CurrentPhase = Phases.Three;
                    break;
                case Phases.Three:
                    // Steers toward the screen centre at a hundredth of the horizontal gap per
                    // update, so being 200 off gives a speed of 2.
                    velocity.X = (GameData.ACTIVEAREA.Center.X - centerX) / (100);
                    // In NewGamePlus, the boss speeds up by 0.05 per update from its current Y
                    // speed until it is capped at 1.8. Otherwise it descends at a steady 0.35,
                    // which is below the cap.
                    velocity.Y = GameData.NewGamePlus ? velocity.Y + 0.05f : 0.35f;
                    if (velocity.Y > 1.8f) velocity.Y = 1.8f;
                    break;
            }

            t += GameData.elapsedTime;

            moveBy(velocity.X, velocity.Y, (string)null, false);

            // Reaching the player line ends the fight: the boss removes itself and deals 9999
            // damage through PlayerStatus.
            if(bottom >= GameData.playerHitY)
            {
                world.remove(this);
                PlayerStatus.ReceiveDamage(9999);
            }

            layer = 0.7f;
        }

        /// <summary>
        /// Drops bombs along the underside on a 40-beat loop. The beat length shrinks with more
        /// players and in NewGamePlus, but one player keeps 800 in both modes.
        /// </summary>
        public void PHASE1()
        {
            double speed = 800;

            switch (PlayerStatus.TotalPlayers)
            {
                case 1:
                    break;
                case 2:
                    speed = GameData.NewGamePlus ? 300 : 600;
                    break;
                case 3:
                    speed = GameData.NewGamePlus ? 260 : 375;
                    break;
                case 4:
                    speed = GameData.NewGamePlus ? 180 : 300;
                    break;
                // Any other player count, such as 0, gets 200 in NewGamePlus or 800 otherwise.
                default:
                    speed = GameData.NewGamePlus ? 200 : 800;
                    break;
            }

            int cycleCount = 40;
            // The beat number is phaseT within the loop divided by the beat length, rounded. It is
            // worked out for the previous and current frame, and spawns happen only when the two
            // differ, so each beat fires once. With speed 800, beat 1 is first reached once phaseT
            // passes 400, beat 4 comes near 2800, and the loop restarts at 32000. Math.Round
            // rounds halves to even, so exactly 400 still gives 0.
            double tbefore = Math.Round((phaseT - GameData.elapsedTime) % (cycleCount*speed) / speed);
            double tcurrent = Math.Round((phaseT) % (cycleCount*speed) / speed);

            if (tbefore != tcurrent)
            {
                int count = (int) tcurrent;
                switch (count)
                {
                    case 1:
                        spawnEnemy(Phase1_spawnPoints[6], bombParameters, bombRed);
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                    case 4:
                        spawnEnemy(Phase1_spawnPoints[13], bombParameters, bombBlue);
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        spawnEnemy(Phase1_spawnPoints[5], bombParameters, bombRed);
                        spawnEnemy(Phase1_spawnPoints[6], bombParameters, bombRed);
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        spawnEnemy(Phase1_spawnPoints[13], bombParameters, bombBlue);
                        spawnEnemy(Phase1_spawnPoints[14], bombParameters, bombBlue);
                        break;
                    case 11:
                        break;
                    case 12:
                        break;
                    case 13:
                        spawnEnemy(Phase1_spawnPoints[8], bombParameters, bombBlue);
                        spawnEnemy(Phase1_spawnPoints[9], bombParameters, bombBlue);
                        break;
                    case 14:
                        spawnEnemy(Phase1_spawnPoints[10], bombParameters, bombRed);
                        spawnEnemy(Phase1_spawnPoints[11], bombParameters, bombRed);
                        break;
                    case 15:
                        break;
                    case 16:
                        break;
                    case 17:
                        break;
                    case 18:
                        break;
                    case 19:
                    case 20:
                        // Beats 19 to 27 sweep left to right: count - 19 gives points 0, 1, 3, 4,
                        // 6, 7 and 8. In NewGamePlus the colour can be any of the four.
                        spawnEnemy(Phase1_spawnPoints[count - 19], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                    case 21:
                        break;
                    case 22:
                    case 23:
                        spawnEnemy(Phase1_spawnPoints[count - 19], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                    case 24:
                        break;
                    case 25:
                    case 26:
                    case 27:
                        spawnEnemy(Phase1_spawnPoints[count - 19], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                    case 28:
                        break;
                    case 29:
                        break;
                    case 30:
                    case 31:
                        // Beats 30 to 37 sweep back from the right: 20 + (29 - count) - 1 equals
                        // 48 - count, giving points 18, 17, 15, 14, 12 and 11.
                        spawnEnemy(Phase1_spawnPoints[20 + (29 - count) - 1], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                    case 32:
                        break;
                    case 33:
                    case 34:
                        spawnEnemy(Phase1_spawnPoints[20 + (29 - count) - 1], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                    case 35:
                        break;
                    case 36:
                    case 37:
                        spawnEnemy(Phase1_spawnPoints[20 + (29 - count) - 1], bombParameters,
                            GameData.NewGamePlus ? bombANY : bombRedBlue);
                        break;
                }
            }

        }

        /// <summary>
        /// Sends escort waves on a 45-beat loop, counting beats the same way as PHASE1 but with a
        /// default beat length of 600. Straight-down trios come at beats 1, 8 and 13, sine enemies
        /// at 20 to 28, and single space invaders at 33 to 39. Escorts keep the ColorPool already
        /// on their parameters.
        /// </summary>
        public void PHASE2()
        {
            double speed = 600;

            switch (PlayerStatus.TotalPlayers)
            {
                case 1:
                    break;
                case 2:
                    speed = GameData.NewGamePlus ? 300 : 500;
                    break;
                case 3:
                    speed = GameData.NewGamePlus ? 260 : 400;
                    break;
                case 4:
                    speed = GameData.NewGamePlus ? 180 : 300;
                    break;
                default:
                    speed = GameData.NewGamePlus ? 200 : 600;
                    break;
            }

            int cycleCount = 45;
            double tbefore = Math.Round((phaseT - GameData.elapsedTime) % (cycleCount * speed) / speed);
            double tcurrent = Math.Round((phaseT) % (cycleCount*speed) / speed);
            if (tbefore != tcurrent)
            {
                int count = (int) tcurrent;
                switch (count)
                {
                    case 1:
                        // Points are 100 apart, starting at -500 relative to the boss, so indices
                        // 3, 6 and 8 sit at X -200, 100 and 300.
                        spawnEnemy(Phase2_spawnPoints[3], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[6], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[8], enemyStraightParameters);
                        break;
                    case 8:
                        spawnEnemy(Phase2_spawnPoints[1], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[3], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[5], enemyStraightParameters);
                        break;
                    case 13:
                        spawnEnemy(Phase2_spawnPoints[6], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[8], enemyStraightParameters);
                        spawnEnemy(Phase2_spawnPoints[10], enemyStraightParameters);
                        break;
                    case 20:
                        spawnEnemy(Phase2_spawnPoints[0], enemySineParameters);
                        break;
                    case 21:
                        break;
                    case 22:
                        spawnEnemy(Phase2_spawnPoints[2], enemySineParameters);
                        spawnEnemy(Phase2_spawnPoints[7], enemySineParameters);
                        break;
                    case 23:
                        break;
                    case 24:
                        spawnEnemy(Phase2_spawnPoints[4], enemySineParameters);
                        spawnEnemy(Phase2_spawnPoints[9], enemySineParameters);
                        break;
                    case 28:
                        spawnEnemy(Phase2_spawnPoints[7], enemySineParameters);
                        spawnEnemy(Phase2_spawnPoints[4], enemySineParameters);
                        spawnEnemy(Phase2_spawnPoints[6], enemySineParameters);
                        break;
                    case 29:
                        break;
                    case 30:
                        break;
                    case 31:
                        break;
                    case 32:
                        break;
                    case 33:
                        spawnEnemy(Phase2_spawnPoints[0], enemyInvaderParameters);
                        break;
                    case 34:
                        spawnEnemy(Phase2_spawnPoints[8], enemyInvaderParameters);
                        break;
                    case 35:
                        spawnEnemy(Phase2_spawnPoints[4], enemyInvaderParameters);
                        break;
                    case 36:
                        break;
                    case 37:
                        spawnEnemy(Phase2_spawnPoints[2], enemyInvaderParameters);
                        break;
                    case 38:
                        spawnEnemy(Phase2_spawnPoints[9], enemyInvaderParameters);
                        break;
                    case 39:
                        spawnEnemy(Phase2_spawnPoints[3], enemyInvaderParameters);
                        break;
                }
            }
        }

        public override float ReceiveDamage(int damage)
        {
            // The flash is only restarted once the previous one has faded to 0, so rapid hits do
            // not keep it at full white.
            if (hitWhite == 0) hitWhite = WHITE_HIT;
            float damageDone = base.ReceiveDamage(damage);
            // A killing hit adds two bonus kills and plays the kill sound, flash and quake.
            if (HP <= 0)
            {
                PlayerStatus.BonusKills += 2;
                SoundManager.playSound("FX_inGame_impactKill_boss");
                Utils.flash.start(Color.White, 1f);
                Utils.quake.start(0.4f, 200);
            }
            return damageDone;
        }
    }
}
