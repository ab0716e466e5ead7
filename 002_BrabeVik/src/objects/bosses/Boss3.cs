/*
 * A multi-stage boss enemy run as a phase state machine. Assigning CurrentPhase calls ChangePhase,
 * which resets the phase timer and swaps hit areas and sprites; update then advances the timers,
 * drifts the boss and runs the routine for the current phase. The first stage rotates through four
 * gem phases, each firing one fan of bombs through bombPhase, with phase1_findNextPhase choosing
 * the next gem still alive. Once all gem HP reach zero, a skull descends, attacks and retracts
 * until six knock-backs drain SkullFistHP. The final stage then recolors the skull and spawns
 * enemy rows, while ReceiveDamage routes each hit according to the phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;

using DaldeRio.engineCore.sound;
using DaldeRio.engineCore.utils;

using BrabeVik.ai;
using BrabeVik.editor;
using BrabeVik.effects;
using dataClasses.levelStructure;

namespace BrabeVik.objects.bosses {
	public class Boss3 : Enemy {
		/// <summary>
		/// Phases in the order the fight walks through them: Intro, the four Bomb gem phases in
		/// rotation, the FistFace cycle of Randomize, Attack and Wait, then Phase2TransitionOut
		/// into Phase3.
		/// </summary>
		public enum Phases {
			None,
			Intro,
			BombR,
			BombG,
			BombB,
			BombY,
			Phase1TransitionOut,
			FistFace_Randomize,
			FistFace_Attack,
			FistFace_Wait,
			Phase2TransitionOut,
			Phase3,
			Phase3TransitionOut,
			Phase4,
		}

		/// <summary>
		/// Assigning the current value is ignored, so ChangePhase does not rerun;
		/// phase1_findNextPhase relies on this and resets phaseT and fireReady itself when it keeps
		/// the same gem. An assignment made inside ChangePhase re-enters it, which is how both
		/// transition phases pass straight on.
		/// </summary>
		public Phases CurrentPhase {
			get { return _currentPhase; }
			set {
				if( _currentPhase == value )
					return;
				_currentPhase = value;
				ChangePhase();
			}
		}
		/// <summary>
		/// Starts at None so the constructor does no phase setup; added switches to Intro once the
		/// boss has a world.
		/// </summary>
		protected Phases _currentPhase = Phases.None;

		/// <summary>
		/// Time spent in the current phase. ChangePhase resets it to zero and update advances it,
		/// and every interval check in the phases reads it.
		/// </summary>
		protected double phaseT = 0;

		/// <summary>
		/// Allows one bomb fan per visit to a gem phase; ChangePhase sets it for bomb phases and
		/// bombPhase clears it once the fan is fired.
		/// </summary>
		protected bool fireReady = true;

		// Skull/Face Options
		protected int skullFistStart = 0;
		/// <summary>
		/// Skull hit area OffsetY at or below which skullAttack counts the skull as knocked back.
		/// </summary>
		protected int skullFistHITSKULL = 50;
		protected float skullFistSpeed = 1;
		/// <summary>
		/// Skull Y at which skullCycle stops lowering the skull and the attack begins.
		/// </summary>
		protected int skullFistColorStop = 120;
		protected int skullFistSpawn = 10;
		/// <summary>
		/// Knock-backs the skull can still take, starting at 6: reaching 3 changes the boss's form
		/// and switches on the lasers, reaching 0 ends the stage.
		/// </summary>
		protected int SkullFistHP = 6;
		
		/// <summary>
		/// Side for the next splitter; true sends the next one to the left.
		/// </summary>
		protected bool lastSplitter_Right = true;

		// Graphics
		protected RenderObject SkullOver;
		protected RenderObject SkullColor;
		protected RenderObject JawOver;
		protected RenderObject JawColor;

		protected RenderObject Headdress;
		protected RenderObject TopOver;
		protected RenderObject Heart;

		protected RenderObject GemR;
		protected RenderObject GemG;
		protected RenderObject GemB;
		protected RenderObject GemY;

		protected RenderObject LaserLeft;
		protected RenderObject LaserRight;

		// Attacks & Phase Options
		protected int initialGemHP = 100;
		/// <summary>
		/// Per-gem HP, scaled in the constructor and clamped at zero by ReceiveDamage, so the sum
		/// test in phase1_findNextPhase reaches zero only when all four gems are destroyed.
		/// </summary>
		protected int R_HP;
		protected int G_HP;
		protected int B_HP;
		protected int Y_HP;

		/// <summary>
		/// Index into GameData.ColorRef, 0 to 3, for the skull's current color; the skull hit area
		/// takes both its color and its target type from it.
		/// </summary>
		protected int skullFistColor = 0;
		protected HitArea skullFistHitArea;
		
		/// <summary>
		/// Hit areas this boss has added to the world, kept so that ChangePhase, gem destruction
		/// and removed can take them back out.
		/// </summary>
		protected List<HitArea> HitAreas = new List<HitArea>();

		/// <summary>
		/// Spawn intervals in the same units as phaseT; skullCycle, skullAttack and finalPhase
		/// overwrite them according to player count and NewGamePlus.
		/// </summary>
		protected double splitterSpawnTime = 2500;
		protected double sineSpawnTime = 700;
		protected double straightSpawnTime = 2500;

		/// <summary>
		/// Bombs from the latest fan; bombPhase treats the fan as cleared once none of them is
		/// still in a world.
		/// </summary>
		private List<Entity> activeBombs = new List<Entity>();
		/// <summary>
		/// Bomb launch offsets from the boss position, one each for the R, G, B and Y phases in
		/// that order; entries 2 and 3 also place the laser sprites.
		/// </summary>
		protected Vector2[] bombSpawns = {
			new Vector2( -219, 50),
			new Vector2(+219, 50),
			new Vector2(-148, -70),
			new Vector2( 148, -70)
		};
		protected SpawnData bombData;
		protected SpawnParameters bombParameters;

		/// <summary>
		/// Splitter offsets from the boss position; spawnSplitters uses entry 2 for the left side
		/// and entry 3 for the right.
		/// </summary>
		protected Vector2[] splitSpawns = {
			new Vector2( -226, +193),
			new Vector2(+226, +193),
			new Vector2(-403, -005),
			new Vector2(+403, -005),
		};
		protected SpawnData SplitterData;
		protected SpawnParameters SplitterParameters;

		protected SpawnData SineData;
		protected SpawnParameters SineParameters;

		protected SpawnData StraightData;
		protected SpawnParameters StraightParameters;

		/// <summary>
		/// Left and right splitter spawn settings; spawnSplitters overwrites their position and
		/// their first color before each spawn.
		/// </summary>
		private SpawnParameters Splitter_Split_Left;
		private SpawnParameters Splitter_Split_Right;

		/// <summary>
		/// Fixed hit areas for the four gems, added to the world by ChangePhase only while their
		/// own bomb phase runs.
		/// </summary>
		private HitArea HitArea_BombR, HitArea_BombG, HitArea_BombB, HitArea_BombY;

		/// <summary>
		/// Starts at the active area's horizontal center and 300 units above the top, so the Intro
		/// phase can slide it down into view.
		/// </summary>
		public Boss3()
			: base((float)GameData.ACTIVEAREA.Center.X, -300) {

			ContentType = AssetLoader.ContentType.Global;
			_ai = new EnemyAI(GameData.ColorRef[0], GameData.ColorRef, this);

			type = "BOSS";
			setHitbox(1, 222);

			// HP
			float phases = 1;
			// HP multiplier from player count and NewGamePlus; the default branch covers one
			// player or any other count. For example, three players without NewGamePlus give 1.5,
			// so HP is 750 and each gem gets 150.
			switch(PlayerStatus.TotalPlayers) {
				default: phases = GameData.NewGamePlus ? 3.5f : 1; break;
				case 2: phases = GameData.NewGamePlus ? 2 : 1; break;
				case 3: phases = GameData.NewGamePlus ? 3 : 1.5f; break;
				case 4: phases = GameData.NewGamePlus ? 3.5f : 1.5f; break;
			}

			initialHP = HP = (int)(500 * phases);
			// Score value is one hundred times the starting HP, so 500 HP gives 50000.
			this._ai.HitValue = initialHP * 100;

			R_HP = G_HP = B_HP = Y_HP = (int)(initialGemHP * phases);

			explosion = ParticleDatabase.enemyExplosion();

			// First throws if no active world is a Level, so the boss can only be built while a
			// level is running.
			Level level = DaldeRio.engineCore.EngineCore.activeWorlds.First(fl => fl is Level) as Level;
			level.EnemyAdded();

			// Graphics
			TopOver = new RenderObject(this);
			TopOver.layerOffset = 0.0000004f;
			TopOver.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_TOP", AssetLoader.ContentType.Local));

			Heart = new RenderObject(this);
			Heart.layerOffset = 0.0000003f;
			Heart.X = 4;
			Heart.Y = -129;
			Heart.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_HEART", AssetLoader.ContentType.Local));

			// The laser sprites sit 30 units above the lower two bomb spawn points and have no
			// sheet until skullCycle gives them one.
			LaserLeft = new RenderObject(this);
			LaserLeft.layerOffset = 0.0f;
			LaserLeft.X = bombSpawns[2].X;
			LaserLeft.Y = bombSpawns[2].Y - 30;

			LaserRight = new RenderObject(this);
			LaserRight.layerOffset = 0.0f;
			LaserRight.X = bombSpawns[3].X;
			LaserRight.Y = bombSpawns[3].Y - 30;

			GemR = new RenderObject(this);
			GemR.layerOffset = 0.0000002f;
			GemR.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_RED_INACTIVE", AssetLoader.ContentType.Local));

			GemG = new RenderObject(this);
			GemG.layerOffset = 0.0000002f;
			GemG.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_GREEN_INACTIVE", AssetLoader.ContentType.Local));

			GemB = new RenderObject(this);
			GemB.layerOffset = 0.0000002f;
			GemB.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_BLUE_INACTIVE", AssetLoader.ContentType.Local));

			GemY = new RenderObject(this);
			GemY.layerOffset = 0.0000002f;
			GemY.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_YELLOW_INACTIVE", AssetLoader.ContentType.Local));
			
			Headdress = new RenderObject(this);
			Headdress.layerOffset = 0.0000008f;
			Headdress.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_MIDDLE", AssetLoader.ContentType.Local));

			// The four skull and jaw layers start at skullFistStart and are moved together by the
			// FistFace phases.
			SkullOver = new RenderObject(this);
			SkullOver.layerOffset = 0.0000010f;
			SkullOver.Y = skullFistStart;
			SkullOver.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_SKULL", AssetLoader.ContentType.Local));
			
			SkullColor = new RenderObject(this);
			SkullColor.layerOffset = 0.0000012f;
			SkullColor.Y = skullFistStart;
			SkullColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_SKULL_COLOR", AssetLoader.ContentType.Local));

			JawOver = new RenderObject(this);
			JawOver.layerOffset = 0.0000014f;
			JawOver.Y = skullFistStart;
			JawOver.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_JAW", AssetLoader.ContentType.Local));

			JawColor = new RenderObject(this);
			JawColor.layerOffset = 0.0000016f;
			JawColor.Y = skullFistStart;
			JawColor.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_JAW_COLOR", AssetLoader.ContentType.Local));





			// The bomb spawn position is left at zero here; bombPhase writes the launch point and
			// color before each fan.
			this.bombData = new SpawnData {
				TypePool = new int[] { 7 },
				LevelPool = new uint[] { 2, },
				LoadoutPool = new int[] { 0 },
				ColorPool = new int[] { 0 },

				MinX = 0, MaxX = 0,
				MinY = 0, MaxY = 0
			};

			this.bombData.PathPool = Game3Editor.getPathFromData(this.bombData);
			this.bombParameters = new SpawnParameters(this.bombData);

			
			this.SineData = new SpawnData {
				TypePool = new int[] { 1 },
				LevelPool = new uint[] { 2, },
				LoadoutPool = new int[] { 0 },
				ColorPool = new int[] { 0,1,2,3 },

				MinX = 100, MinY = -100,
				MaxX = 1180, MaxY = -100
			};

			this.SineData.PathPool = Game3Editor.getPathFromData(this.SineData);
			this.SineParameters = new SpawnParameters(this.SineData);
		

			this.SplitterData = new SpawnData {
				TypePool = new int[] { 1 },
				LevelPool = new uint[] { 2, },
				LoadoutPool = new int[] { 0 },
				ColorPool = new int[] { 0 },

				MinX = 100, MinY = -100,
				MaxX = 1180, MaxY = -100
			};

			this.SplitterData.PathPool = Game3Editor.getPathFromData(this.SplitterData);
			this.SplitterParameters = new SpawnParameters(this.SplitterData);

			
			// MinX and MaxX stay zero here because spawnStraightLine sets them for each enemy.
			this.StraightData = new SpawnData {
				TypePool = new int[] { 0 },
				LevelPool = new uint[] { 2, },
				LoadoutPool = new int[] { 0 },
				ColorPool = new int[] { 0,1,2,3 },

				MinX = 0, MinY = -100,
				MaxX = 0, MaxY = -100
			};

			this.StraightData.PathPool = Game3Editor.getPathFromData(this.StraightData);
			this.StraightParameters = new SpawnParameters(this.StraightData);






			// Both splitter spawn sets are built the same way and differ only in LoadoutPool;
			// their positions start at zero and spawnSplitters fills them in.
			SpawnData d;

			d = new SpawnData {
				TypePool = new int[] { 8 },
				LevelPool = new uint[] { 3, },
				LoadoutPool = new int[] { 1 },
				ColorPool = new int[] { 0,1,2,3 },
			};
			var MaxX = 0; var MinX = MaxX;
			var MaxY = 0; var MinY = MaxY;

			d.MaxX = MaxX; d.MinX = MinX;
			d.MaxY = MaxY; d.MinY = MinY;
			d.PathPool = Game3Editor.getPathFromData(d);

			this.Splitter_Split_Left = new SpawnParameters(d);


			d = new SpawnData {
				TypePool = new int[] { 8 },
				LevelPool = new uint[] { 3, },
				LoadoutPool = new int[] { 2 },
				ColorPool = new int[] { 0,1,2,3 },
			};
			MaxX = 0; MinX = MaxX;
			MaxY = 0; MinY = MaxY;

			d.MaxX = MaxX; d.MinX = MinX;
			d.MaxY = MaxY; d.MinY = MinY;
			d.PathPool = Game3Editor.getPathFromData(d);

			this.Splitter_Split_Right = new SpawnParameters(d);




			// Gem hit areas at fixed offsets around the boss. Each takes the color and target type
			// of the ColorRef entry its bomb phase fires, so green uses ColorRef[2] because BombG
			// fires color 2.
			this.HitArea_BombR = new HitArea(this, 68, 68, -250, 20, true) {
				type = GetTargetEnemyTypeFromColor(GameData.ColorRef[0]),
				color = GameData.ColorRef[0]
			};
			this.HitArea_BombG = new HitArea(this, 68, 68, 182, 20, true) {
				type = GetTargetEnemyTypeFromColor(GameData.ColorRef[2]),
				color = GameData.ColorRef[2]
			};
			this.HitArea_BombB = new HitArea(this, 68, 68, -180, -110, true) {
				type = GetTargetEnemyTypeFromColor(GameData.ColorRef[1]),
				color = GameData.ColorRef[1]
			};
			this.HitArea_BombY = new HitArea(this, 68, 68, 112, -110, true) {
				type = GetTargetEnemyTypeFromColor(GameData.ColorRef[3]),
				color = GameData.ColorRef[3]
			};

		}

		/// <summary>
		/// Flash strength passed to the boss shader; a hit sets it to 1 and update decays it.
		/// </summary>
		float hitWhite = 0;
		/// <summary>
		/// Routes damage by phase. Gem phases damage only the active gem and return the fraction of
		/// initialGemHP removed, so 30 damage on a gem with 150 HP returns 0.3 even though the gem
		/// was scaled up. FistFace_Attack pushes the skull back and returns 0. Every other phase,
		/// including FistFace Randomize and Wait and Phase3, passes damage to base.ReceiveDamage.
		/// </summary>
		public override float ReceiveDamage(int damage) {
    		float tempReturn = 0;
			switch(CurrentPhase) {
				case Phases.BombR:
					// A new flash starts only once the previous one has decayed to zero.
					if(hitWhite == 0) hitWhite = 1;

					int oldHP = this.R_HP;
					this.R_HP -= damage;
					if(this.R_HP < 0)
						this.R_HP = 0;
					// A destroyed gem switches to its destroyed sprite and loses its hit area at
					// once, but its phase still runs until the phase timer ends.
					if(this.R_HP <= 0) {

						GemR.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_RED_DESTROYED", AssetLoader.ContentType.Local));
						foreach(HitArea ha in this.HitAreas)
							this.world.remove(ha);
						this.HitAreas.Clear();
						Utils.flash.start(Color.White, 1);
						Utils.quake.start(0.4f, 200);
					}
					return (float)(oldHP - (this.R_HP < 0 ? 0 : this.R_HP)) / (float)this.initialGemHP;

				case Phases.BombG:
					if(hitWhite == 0) hitWhite = 1;

					oldHP = this.G_HP;
					this.G_HP -= damage;
					if(this.G_HP < 0)
						this.G_HP = 0;
					if(this.G_HP <= 0) {
						GemG.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_GREEN_DESTROYED", AssetLoader.ContentType.Local));
						foreach(HitArea ha in this.HitAreas)
							this.world.remove(ha);
						this.HitAreas.Clear();					
						Utils.flash.start(Color.White, 1);
						Utils.quake.start(0.4f, 200);
					}
					return (float)(oldHP - (this.G_HP < 0 ? 0 : this.G_HP)) / (float)this.initialGemHP;

				case Phases.BombB:
					if(hitWhite == 0) hitWhite = 1;

					oldHP = this.B_HP;
					this.B_HP -= damage;
					if(this.B_HP < 0)
						this.B_HP = 0;
					if(this.B_HP <= 0) {
						GemB.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_BLUE_DESTROYED", AssetLoader.ContentType.Local));
						foreach(HitArea ha in this.HitAreas)
							this.world.remove(ha);
						this.HitAreas.Clear();					
						Utils.flash.start(Color.White, 1);
						Utils.quake.start(0.4f, 200);
					}
					return (float)(oldHP - (this.B_HP < 0 ? 0 : this.B_HP)) / (float)this.initialGemHP;

				case Phases.BombY:
					if(hitWhite == 0) hitWhite = 1;

					oldHP = this.Y_HP;
					this.Y_HP -= damage;
					if(this.Y_HP < 0)
						this.Y_HP = 0;
					if(this.Y_HP <= 0) {
						GemY.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_YELLOW_DESTROYED", AssetLoader.ContentType.Local));
						foreach(HitArea ha in this.HitAreas)
							this.world.remove(ha);
						this.HitAreas.Clear();					
						Utils.flash.start(Color.White, 1);
						Utils.quake.start(0.4f, 200);
					}
					return (float)(oldHP - (this.Y_HP < 0 ? 0 : this.Y_HP)) / (float)this.initialGemHP;

				// Each point of damage lifts the skull hit area by skullFistSpeed times a factor;
				// with one player and no NewGamePlus, 10 damage moves it up 15 units. skullAttack
				// checks the result against skullFistHITSKULL.
				case Phases.FistFace_Attack:
					float gamePlus = 1.5f;
					switch(PlayerStatus.TotalPlayers) {
						default: gamePlus = GameData.NewGamePlus ? 0.7f : 1.5f; break;
						case 2: gamePlus = GameData.NewGamePlus ? 1.3f : 2; break;
					}
					

					this.skullFistHitArea.OffsetY -= (float)damage * (skullFistSpeed * gamePlus);
					return 0;

				default:
					if(hitWhite == 0) hitWhite = 1;

					// On a lethal hit while in a world, this adds bonus kills, plays effects and
					// spawns a full-screen AreaDamage, 1280 by 720 at the origin with fromPlayer
					// -1, before base.ReceiveDamage applies the damage.
					if (this.HP - damage <= 0)
						if (this.world != null) {
							PlayerStatus.BonusKills += 2;
							SoundManager.playSound("FX_inGame_impactKill_boss");
							Utils.flash.start(Color.White, 1);
							Utils.quake.start(0.4f, 200);

							var killParticle = this.world.create(typeof(AreaDamage), true) as AreaDamage;
							killParticle.renderObject.useSpriteSheet(null);
							killParticle.color = Color.White;
							killParticle.fromPlayer = -1;
							killParticle.damage = 100;
							killParticle.setHitbox(1280, 720);
							killParticle.X = 0;
							killParticle.Y = 0;
						}

					tempReturn = base.ReceiveDamage(damage);

					return tempReturn;
			}
		}

		/// <summary>
		/// Runs the entry setup for the new phase. It does nothing without a world, which is why
		/// the first real phase is set from added. Each entry resets phaseT and removes all hit
		/// areas in HitAreas, so each phase adds back only its own.
		/// </summary>
		protected void ChangePhase() {
			if(this.world == null)
				return;

			phaseT = 0;

			foreach(HitArea ha in this.HitAreas)
				world.remove(ha);
			this.HitAreas.Clear();

			HitArea h;
			switch(CurrentPhase) {
				case Phases.BombR:
					// Re-arms the single bomb fan for this visit to the gem.
					fireReady = true;
					GemR.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_RED_ACTIVE", AssetLoader.ContentType.Local));

					h = this.HitArea_BombR; world.add(h); HitAreas.Add(h);
					break;


				case Phases.BombG:
					fireReady = true;
					GemG.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_GREEN_ACTIVE", AssetLoader.ContentType.Local));

					h = this.HitArea_BombG; world.add(h); HitAreas.Add(h);
					break;

				case Phases.BombB:
					fireReady = true;
					GemB.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_BLUE_ACTIVE", AssetLoader.ContentType.Local));

					h = this.HitArea_BombB; world.add(h); HitAreas.Add(h);
					break;

				case Phases.BombY:
					fireReady = true;
					GemY.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_YELLOW_ACTIVE", AssetLoader.ContentType.Local));

					h = this.HitArea_BombY; world.add(h); HitAreas.Add(h);
					break;


				// This nested assignment re-enters ChangePhase, so this phase is passed through
				// within the same call.
				case Phases.Phase1TransitionOut:
					CurrentPhase = Phases.FistFace_Randomize;
					break;

				case Phases.FistFace_Randomize:
					SoundManager.playSound("FX_inGame_Boss3_SkullDrop");

					// Hides the lasers until skullCycle fades them back in.
					this.LaserLeft.color = Color.Transparent;
					this.LaserRight.color = Color.Transparent;

					break;

				case Phases.FistFace_Attack:
					// A fresh hit area at the skull's current position, in the color skullCycle
					// last chose; skullAttack moves it down and ReceiveDamage pushes it up.
					this.skullFistHitArea = new HitArea(this, 112, 160, this.SkullOver.X - ((this.SkullOver.renderRect.Width / 2) - 60), this.SkullOver.Y, true) {
						type = GetTargetEnemyTypeFromColor(GameData.ColorRef[skullFistColor]),
						color = GameData.ColorRef[skullFistColor]
					};

					world.add(this.skullFistHitArea);
					HitAreas.Add(this.skullFistHitArea);
					break;

				case Phases.FistFace_Wait:
					break;

				// Clears the remaining layers, leaving only SkullOver and SkullColor with a sheet,
				// because the headdress and the red and green gems were already hidden at the
				// third knock-back; the phase then passes straight into Phase3.
				case Phases.Phase2TransitionOut:
					Utils.flash.start(Color.White, 1);
					Utils.quake.start(0.4f, 200);

					Heart.useSpriteSheet(null);
					TopOver.useSpriteSheet(null);
					GemB.useSpriteSheet(null);
					GemY.useSpriteSheet(null);
					LaserLeft.useSpriteSheet(null);
					LaserRight.useSpriteSheet(null);
					JawOver.useSpriteSheet(null);
					JawColor.useSpriteSheet(null);

					CurrentPhase = Phases.Phase3;
					break;

				case Phases.Phase3:
					// Same placement as the attack hit area but 115 tall instead of 160;
					// finalPhase recolors it as the skull changes color.
					this.skullFistHitArea = new HitArea(this, 112, 115, this.SkullOver.X - ((this.SkullOver.renderRect.Width / 2) - 60), this.SkullOver.Y, true) {
						type = GetTargetEnemyTypeFromColor(GameData.ColorRef[skullFistColor]),
						color = GameData.ColorRef[skullFistColor]
					};

					world.add(this.skullFistHitArea);
					HitAreas.Add(this.skullFistHitArea);
					break;
			}
		}

		/// <summary>
		/// The phase is set here rather than in the constructor because ChangePhase needs a world
		/// to add hit areas to.
		/// </summary>
		public override void added() {
			base.added();

			CurrentPhase = Phases.Intro;
		}
		/// <summary>
		/// Takes this boss's hit areas out of the world along with it.
		/// </summary>
		public override void removed() {
			base.removed();

			foreach(HitArea ha in this.HitAreas)
				world.remove(ha);
			this.HitAreas.Clear();
		}

		/// <summary>
		/// Time since the boss was added, driving the sine and cosine drift.
		/// </summary>
		protected Double t = 0;

		public override void update() {
			// The flash decays by a factor of 0.6 each update and snaps to zero below 0.001, so a
			// full flash lasts 14 updates, since 0.6^14 is about 0.0008.
			hitWhite *= 0.6f;
			if(hitWhite < 0.001f)
				hitWhite = 0;

			phaseT += GameData.elapsedTime;
			// Length of each gem phase before rotating. While a live gem's last fan has cleared,
			// bombPhase advances phaseT a second time each update, which shortens the phase.
			double bombPhaseTime = (GameData.NewGamePlus ? 800 : 1800);

			// Keeps only the active gem's hit area in the world, whatever path led to the current
			// phase.
			if(CurrentPhase != Phases.BombR)
				this.world.remove(this.HitArea_BombR);

			if(CurrentPhase != Phases.BombG)
				this.world.remove(this.HitArea_BombG);

			if(CurrentPhase != Phases.BombB)
				this.world.remove(this.HitArea_BombB);

			if(CurrentPhase != Phases.BombY)
				this.world.remove(this.HitArea_BombY);
			
			switch(CurrentPhase) {
				case Phases.None:
					this.velocity.Y = this.velocity.X = 0;
					break;

				case Phases.Intro:
					base.layer = 0.6f;
					this.velocity.X = 0;
					this.velocity.Y = 1;

					// Descends one unit per update until the bottom edge reaches 350, then opens
					// the fight with the red gem.
					if(this.bottom >= 350)
						CurrentPhase = Phases.BombR;
					break;

				case Phases.BombR:
					base.layer = 0.6f;
					// Horizontal speed follows sin(t/500) and vertical speed follows -cos(t/250),
					// both within -1 to 1, so the boss drifts in a looping path whose vertical
					// swing runs at twice the horizontal rate.
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					// A destroyed gem stops firing, but its phase still lasts bombPhaseTime before
					// rotating.
					if(R_HP > 0)
						bombPhase(0, this.bombSpawns[0]);
					if(phaseT > bombPhaseTime)
						CurrentPhase = phase1_findNextPhase();
					break;

				case Phases.BombG:
					base.layer = 0.6f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					if(G_HP > 0)
						bombPhase(2, this.bombSpawns[1]);
					if(phaseT > bombPhaseTime)
						CurrentPhase = phase1_findNextPhase();
					break;

				case Phases.BombB:
					base.layer = 0.6f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					if(B_HP > 0)
						bombPhase(1, this.bombSpawns[2]);
					if(phaseT > bombPhaseTime)
						CurrentPhase = phase1_findNextPhase();
					break;

				case Phases.BombY:
					base.layer = 0.6f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					if(Y_HP > 0)
						bombPhase(3, this.bombSpawns[3]);
					if(phaseT > bombPhaseTime)
						CurrentPhase = phase1_findNextPhase();
					break;

				// ChangePhase moves straight on to FistFace_Randomize when this phase is set, so
				// update normally never sees it.
				case Phases.Phase1TransitionOut:
					base.layer = 0.4f;
					break;



				case Phases.FistFace_Randomize:
					base.layer = 0.4f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					skullCycle();
					break;

				case Phases.FistFace_Attack:
					base.layer = 0.4f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					skullAttack();
					break;
					
				case Phases.FistFace_Wait:
					base.layer = 0.4f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					// Retracts the skull ten times faster than it descends and clamps it at
					// skullFistStart, then starts a new cycle.
					if(SkullOver.Y > skullFistStart) {
						SkullOver.Y -= skullFistSpeed * 10;
						if(SkullOver.Y < skullFistStart) {
							SkullOver.Y = skullFistStart;
						}

						SkullColor.Y = JawOver.Y = JawColor.Y = SkullOver.Y;
					}
					else {
						CurrentPhase = Phases.FistFace_Randomize;
					}
					break;



				case Phases.Phase2TransitionOut:
					base.layer = 0.4f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);
					break;

				case Phases.Phase3:
					base.layer = 0.4f;
					this.velocity.X = (Single)(Math.Sin(t / 500) * 1.0);
					this.velocity.Y = -(Single)(Math.Cos(t / 250) * 1.0);

					finalPhase();
					break;
			}

			// t advances after the phase logic, and the velocity chosen above is applied in a
			// single move.
			t += GameData.elapsedTime;
			this.moveBy(velocity.X, velocity.Y, (string)null);
		}

		/// <summary>
		/// Recolors the skull at each swapSideY interval and spawns a row of straight enemies at
		/// each straightSpawnTime interval. Both use a crossing test: the event fires when phaseT
		/// divided by the period rounds differently before and after this frame's step, which
		/// happens as phaseT passes 0.5, 1.5, 2.5 periods and so on; with a period of 2000 that is
		/// 1000, 3000 and 5000.
		/// </summary>
		protected void finalPhase() {
			double swapSideY = (GameData.NewGamePlus ? 500 : 2000);
			if(Math.Round(phaseT / swapSideY) != Math.Round((phaseT - GameData.elapsedTime) / swapSideY)) {
				int currSkullColor = skullFistColor;
				// Draws again until it gets a color other than the current one, so every change is
				// visible.
				while(currSkullColor == skullFistColor)
					currSkullColor = Utils.random.Next(4);

				skullFistColor = currSkullColor;

				SkullColor.color = JawColor.color = GameData.ColorRef[skullFistColor];
				skullFistHitArea.type = GetTargetEnemyTypeFromColor(GameData.ColorRef[skullFistColor]);
				skullFistHitArea.color = GameData.ColorRef[skullFistColor];
			}

			switch(PlayerStatus.TotalPlayers) {
				// The default branch covers one player or any count other than 2.
				default: this.straightSpawnTime = GameData.NewGamePlus ? 1100 : 2500; break;
				case 2: this.straightSpawnTime = GameData.NewGamePlus ? 1900 : 2850; break;
			}



			if(Math.Round(phaseT / straightSpawnTime) != Math.Round((phaseT - GameData.elapsedTime) / straightSpawnTime)) {
				spawnStraightLine();
			}

		}
		/// <summary>
		/// Spawns one straight enemy at each X from 100 to 1150 in steps of 150, eight in all,
		/// rewriting the shared StraightParameters before each GenerateEnemy call.
		/// </summary>
		protected void spawnStraightLine() {
			int m = 100;
			while(m <= 1180) {
				this.StraightParameters.MinX = this.StraightParameters.MaxX = m;

				world.add(Enemy.GenerateEnemy(this.StraightParameters));

				m += 150;
			}
		}
		protected void spawnSineWaves() {
			world.add(Enemy.GenerateEnemy(this.SineParameters));
		}
		/// <summary>
		/// Spawns one splitter per call, alternating sides, in a color other than the skull's. With
		/// the boss at X 640, the left one appears at 237 and the right one at 1043, both 5 units
		/// above the boss's Y.
		/// </summary>
		protected void spawnSplitters() {
			int currSkullColor = skullFistColor;
			while(currSkullColor == skullFistColor)
				currSkullColor = Utils.random.Next(4);

			
			// Writes into the first entry of both ColorPools, so the next GenerateEnemy call on
			// either side uses this color.
			this.Splitter_Split_Left.ColorPool[0]
				= this.Splitter_Split_Right.ColorPool[0]
				= currSkullColor;

			if(this.lastSplitter_Right) {
				this.lastSplitter_Right = false;

				this.Splitter_Split_Left.MaxX = this.Splitter_Split_Left.MinX = (int)(X + this.splitSpawns[2].X);
				this.Splitter_Split_Left.MaxY = this.Splitter_Split_Left.MinY = (int)(Y + this.splitSpawns[2].Y);

				world.add(Enemy.GenerateEnemy(this.Splitter_Split_Left));

			}
			else {
				this.lastSplitter_Right = true;

				this.Splitter_Split_Right.MaxX = this.Splitter_Split_Right.MinX = (int)(X + this.splitSpawns[3].X);
				this.Splitter_Split_Right.MaxY = this.Splitter_Split_Right.MinY = (int)(Y + this.splitSpawns[3].Y);

				world.add(Enemy.GenerateEnemy(this.Splitter_Split_Right));

			}

		}

		/// <summary>
		/// Runs on each update of FistFace_Randomize. It lowers the skull by skullFistSpeed per
		/// update and changes its color every 150 time units, then starts the attack once the skull
		/// reaches skullFistColorStop; going from 0 to 120 takes 120 updates at speed 1. The color
		/// in effect at that moment becomes the skull hit area's color.
		/// </summary>
		protected void skullCycle() {
			// From the third knock-back on, the laser buildup fades in over the first 500 units of
			// phaseT.
			if(SkullFistHP <= 3) {
				LaserLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_BUILDUP", AssetLoader.ContentType.Local));
				LaserRight.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_BUILDUP", AssetLoader.ContentType.Local));

				LaserLeft.color = Color.Lerp(Color.Transparent, Color.White, (float)this.phaseT / 500);
				LaserRight.color = Color.Lerp(Color.Transparent, Color.White, (float)this.phaseT / 500);
			}
			


			if(Math.Round(phaseT / 150) != Math.Round((phaseT - GameData.elapsedTime) / 150)) {
				int currSkullColor = skullFistColor;
				while(currSkullColor == skullFistColor)
					currSkullColor = Utils.random.Next(4);

				skullFistColor = currSkullColor;
			}


			switch(PlayerStatus.TotalPlayers) {
				default: this.splitterSpawnTime = GameData.NewGamePlus ? 1300 : 2500; break;
				case 2: this.splitterSpawnTime = GameData.NewGamePlus ? 1450 : 2500; break;
			}

			// Splitters spawn only while more than three knock-backs remain. The interval set
			// above is reused by skullAttack.
			if(phaseT > 0 && SkullFistHP > 3) {
				if(Math.Round(phaseT / splitterSpawnTime) != Math.Round((phaseT - GameData.elapsedTime) / splitterSpawnTime)) {
					spawnSplitters();
				}
			}

			SkullColor.color = JawColor.color = GameData.ColorRef[skullFistColor];

			SkullOver.Y += skullFistSpeed;
			SkullColor.Y = JawOver.Y = JawColor.Y = SkullOver.Y;

			if(SkullOver.Y >= skullFistColorStop)
				CurrentPhase = Phases.FistFace_Attack;
		}
		/// <summary>
		/// Runs on each update of FistFace_Attack. The skull hit area descends toward the players
		/// while damage pushes it up, with three outcomes: pushed up to skullFistHITSKULL counts a
		/// knock-back, reaching playerHitY hurts the players, and otherwise the skull sprites
		/// follow the hit area down. Both endings move to FistFace_Wait, except that the last
		/// knock-back moves to Phase2TransitionOut.
		/// </summary>
		protected void skullAttack() {

			skullFistHitArea.X -= velocity.X;
			skullFistHitArea.Y -= velocity.Y;

			if(skullFistHitArea.OffsetY <= skullFistHITSKULL) {
				if(hitWhite == 0) hitWhite = 1;

				if(SkullFistHP <= 3) {
					LaserLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIZZLE", AssetLoader.ContentType.Local));
					LaserRight.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIZZLE", AssetLoader.ContentType.Local));
				}

				skullFistHitArea.Y = skullFistHITSKULL;
				Utils.quake.start(0.4f, 200);
				// Six knock-backs in all: going from 6 to 3 triggers the changed form below, and
				// going from 3 to 0 ends the stage.
				SkullFistHP -= 1;

				SoundManager.playSound("FX_inGame_impactGround");

				if(SkullFistHP == 3) {
					Utils.flash.start(Color.White, 1);
					Utils.quake.start(0.4f, 200);

					// At the third knock-back the boss drops 50 units and sheds its headdress and
					// its red and green gems.
					Y += 50;
					Headdress.useSpriteSheet(null);
					GemR.useSpriteSheet(null);
					GemG.useSpriteSheet(null);
				}

				if(SkullFistHP <= 0) {
					Utils.flash.start(Color.White, 1);
					Utils.quake.start(0.8f, 500);

					PlayerStatus.ControllerFeedback(1f, 1f);
					CurrentPhase = Phases.Phase2TransitionOut;
				}
				else
					CurrentPhase = Phases.FistFace_Wait;
			}
			else if(skullFistHitArea.bottom >= GameData.playerHitY) {
				// Players take 1 damage, or 3 in total once the lasers are active at three or
				// fewer remaining knock-backs.
				PlayerStatus.ReceiveDamage(1);

				if(SkullFistHP <= 3) {
					PlayerStatus.ReceiveDamage(2);

					LaserLeft.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIRE", AssetLoader.ContentType.Local));
					LaserRight.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss2/bossBeamXML", "BOSS2_BEAM_FIRE", AssetLoader.ContentType.Local));
				}

				CurrentPhase = Phases.FistFace_Wait;

			}
			else {
				skullFistHitArea.OffsetY += skullFistSpeed;
				SkullOver.X = SkullColor.X = skullFistHitArea.OffsetX + ((this.SkullOver.renderRect.Width / 2) - 60);
				SkullOver.Y = skullFistHitArea.OffsetY;
				SkullColor.Y = JawOver.Y = JawColor.Y = SkullOver.Y;
			}

			// Below four remaining knock-backs, sine-wave enemies replace the splitters and spawn
			// at a shorter interval.
			this.sineSpawnTime = (GameData.NewGamePlus ? 300 : 700);
			if(SkullFistHP <= 3) {
				if(Math.Round(phaseT / sineSpawnTime) != Math.Round((phaseT - GameData.elapsedTime) / sineSpawnTime)) {
					spawnSineWaves();
				}
			}
			else {
				if(Math.Round(phaseT / splitterSpawnTime) != Math.Round((phaseT - GameData.elapsedTime) / splitterSpawnTime)) {
					spawnSplitters();
				}
			}

		}

		/// <summary>
		/// Chooses the gem phase that follows the current one. Gems rotate R, G, B, Y and back to
		/// R, skipping destroyed ones, so the pool holds at most one entry; for example, from BombG
		/// with blue at 0 and yellow alive, BombY follows. The current gem is dimmed first if it is
		/// still alive, and once all four HP are zero the fight moves to Phase1TransitionOut.
		/// </summary>
		protected Phases phase1_findNextPhase() {
			if(this.R_HP + this.G_HP + this.B_HP + this.Y_HP <= 0)
				return Phases.Phase1TransitionOut;

			switch(CurrentPhase) {
				case Phases.BombR:
					if(this.R_HP > 0) {
						GemR.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_RED_INACTIVE", AssetLoader.ContentType.Local));
					}
					break;

				case Phases.BombG:
					if(this.G_HP > 0) {
						GemG.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_GREEN_INACTIVE", AssetLoader.ContentType.Local));
					}
					break;

				case Phases.BombB:
					if(this.B_HP > 0){
						GemB.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_BLUE_INACTIVE", AssetLoader.ContentType.Local));
					}
					break;

				case Phases.BombY:
					if(this.Y_HP > 0) {
						GemY.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_YELLOW_INACTIVE", AssetLoader.ContentType.Local));
					}
					break;
			}

			List<Phases> bombPool = new List<Phases>();
			if(CurrentPhase == Phases.BombR) {
				if(this.G_HP > 0) bombPool.Add(Phases.BombG);
				else if(this.B_HP > 0) bombPool.Add(Phases.BombB);
				else if(this.Y_HP > 0) bombPool.Add(Phases.BombY);
			}
			if(CurrentPhase == Phases.BombG) {
				if(this.B_HP > 0) bombPool.Add(Phases.BombB);
				else if(this.Y_HP > 0) bombPool.Add(Phases.BombY);
				else if(this.R_HP > 0) bombPool.Add(Phases.BombR);
			}
			if(CurrentPhase == Phases.BombB) {
				if(this.Y_HP > 0) bombPool.Add(Phases.BombY);
				else if(this.R_HP > 0) bombPool.Add(Phases.BombR);
				else if(this.G_HP > 0) bombPool.Add(Phases.BombG);
			}
			if(CurrentPhase == Phases.BombY) {
				if(this.R_HP > 0) bombPool.Add(Phases.BombR);
				else if(this.G_HP > 0) bombPool.Add(Phases.BombG);
				else if(this.B_HP > 0) bombPool.Add(Phases.BombB);
			}

			// Only the current gem is left. Assigning the same phase does nothing, so its active
			// sprite, phaseT and fireReady are reset here to let the gem fire a new fan.
			if(bombPool.Count<=0) {
				switch(CurrentPhase) {
					case Phases.BombR:
						GemR.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_RED_ACTIVE", AssetLoader.ContentType.Local));
						break;

					case Phases.BombG:
						GemG.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_GREEN_ACTIVE", AssetLoader.ContentType.Local));
						break;

					case Phases.BombB:
						GemB.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_BLUE_ACTIVE", AssetLoader.ContentType.Local));
						break;

					case Phases.BombY:
						GemY.useSpriteSheet(SpriteSheet.getSpriteSheet("enemies/boss3/Boss3XML", "BOSS3_YELLOW_ACTIVE", AssetLoader.ContentType.Local));
						break;
				}

				phaseT = 0;
				fireReady = true;

				return CurrentPhase;
			}
			else
				return bombPool[0];

		}
		/// <summary>
		/// Fires one fan of bombs from the given offset per visit to a gem, and speeds up the phase
		/// timer while the last fan has cleared.
		/// </summary>
		protected void bombPhase(int spawnColor, Vector2 position) {
			var spinRate = 1;

			bool waitingforClear = true;
			// The fan counts as cleared when none of its bombs is still in a world; an empty list
			// also counts, as on the first visit.
			foreach(var e in activeBombs) {
				if(e.world != null) {
					waitingforClear = false;
					break;
				}
			}
			if(waitingforClear)
				phaseT += GameData.elapsedTime;

			int outscale = 0;
			// Bombs per fan: 4 for one player or 6 with NewGamePlus, 4 for two players, 5 for
			// three and 6 for four.
			switch(PlayerStatus.TotalPlayers) {
				default: outscale += (GameData.NewGamePlus ? 6 : 4); break;
				case 2: outscale += (GameData.NewGamePlus ? 4 : 4); break;
				case 3: outscale += (GameData.NewGamePlus ? 5 : 5); break;
				case 4: outscale += (GameData.NewGamePlus ? 6 : 6); break;
			}

			// update has already advanced phaseT past zero, so a fan fires on the first update of
			// each visit to a gem, as long as elapsed time is positive.
			if(phaseT > 0 && fireReady) {
				int i, j;

				activeBombs.Clear();
				fireReady = false;

				// The launch point is the boss position plus the gem's offset, so a boss at X 640
				// with offset -219 launches at 421.
				this.bombParameters.MaxX = this.bombParameters.MinX = (int)(X + position.X);
				this.bombParameters.MaxY = this.bombParameters.MinY = (int)(Y + position.Y);
				this.bombParameters.ColorPool = new int[] { spawnColor };

				// Each bomb gets a horizontal speed of i minus half the count, so a fan of 4 bombs
				// gets -1, 0, 1 and 2.
				for(i = 1, j = 1; j <= outscale; i++, j++) {
					Enemy en = Enemy.GenerateEnemy(this.bombParameters);
					(en.AI as BombAI).vx = i * spinRate - spinRate * outscale / 2.0f;
					world.add(en);
					activeBombs.Add(en);
					SoundManager.playSound("FX_inGame_Boss_Bombs");
				}
			}
		}

		public override void render() {
			// The shader's flash amount follows hitWhite, so a hit flashes every layer the boss
			// draws.
			Engine.bossFlashAmount.SetValue(hitWhite);
            Engine.bossFlash.CurrentTechnique.Passes[0].Apply();
			// A new SpriteBatch is created every frame, and disposed after drawing, so the
			// boss-flash effect applies only to the boss layers, drawn with back-to-front sorting
			// by their layerOffset values.
			var drawSprite = new SpriteBatch(GameData.GRAPHICSDEVICE);
			drawSprite.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.LinearClamp, null, null, Engine.bossFlash);
			TopOver.render(drawSprite);
			Heart.render(drawSprite);
			LaserLeft.render(drawSprite);
			LaserRight.render(drawSprite);
			GemR.render(drawSprite);
			GemG.render(drawSprite);
			GemB.render(drawSprite);
			GemY.render(drawSprite);
			Headdress.render(drawSprite);
			SkullOver.render(drawSprite);
			SkullColor.render(drawSprite);
			JawOver.render(drawSprite);
			JawColor.render(drawSprite);
			drawSprite.End();
			drawSprite.Dispose();
		}
	}
}
