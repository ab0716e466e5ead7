/*
 * Exercises the engine core without a running level: World's queued adds and removes, per-type
 * entity lists with reused slots, recycling, type changes, FP alarms, Hitbox and RotatableBox
 * collisions, moveTowards, frame holds in animated tiles, sprite sheet end callbacks and particle
 * emitters. Most tests build a fresh World and drive it by calling preUpdate, updateLists and
 * update themselves. Tests that touch content or drawing call game.Boot first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.core;
using DaldeRio.engineCore.mask;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.particleSystem;
using dataClasses.spriteSheetData;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The engine's own rules: worlds holding entities, alarms, masks, animation and particles.
    /// </summary>
    [Collection("Game")]
        public class EngineCoreTests
    {
        private readonly GameFixture game;

        public EngineCoreTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>
        /// Counts its lifecycle calls; update and removed still run the base behavior, added does
        /// not.
        /// </summary>
        class Counter : Entity
        {
            public int updates, addedCalls, removedCalls;
            public override void update() { updates++; base.update(); }
            public override void added() { addedCalls++; }
            public override void removed() { removedCalls++; base.removed(); }
        }

        [Fact]
        public void WorldAppliesQueuedAddsAndRemovesAndUpdatesActiveEntities()
        {
            World world = new World();
            Counter a = new Counter { type = "ENEMY" }, b = new Counter { type = "ENEMY" };
            world.add(a);
            world.add(b);
            // add only queues the entity; count stays 0 until preUpdate applies the queue.
            Assert.Equal(0u, world.count);

            world.preUpdate();
            Assert.Equal(2u, world.count);
            Assert.Same(world, a.world);
            Assert.Equal(new Entity[] { a, b }, world.entities["ENEMY"]);
            Assert.Equal(1, a.addedCalls);

            // An inactive entity stays in the world but update skips it.
            b.active = false;
            world.update();
            Assert.Equal(1, a.updates);
            Assert.Equal(0, b.updates);

            // Removal is queued too, so the next update still updates a, giving 2; it leaves only
            // at the following preUpdate.
            world.remove(a);
            world.update();
            Assert.Equal(2, a.updates);
            world.preUpdate();
            Assert.Null(a.world);
            Assert.Equal(1, a.removedCalls);
            // The removed entity's slot becomes null rather than the list shrinking, and
            // nearestToPoint passes over it to find b.
            Assert.Null(world.entities["ENEMY"][0]);
            Assert.Same(b, world.nearestToPoint("ENEMY", 0, 0));

            // The freed slot is reused by the next entity of the type.
            Counter c = new Counter { type = "ENEMY" };
            world.add(c);
            world.preUpdate();
            Assert.Same(c, world.entities["ENEMY"][0]);

            // Of an add and a remove in one frame, the later one counts.
            Counter d = new Counter(), e = new Counter();
            world.add(d);
            world.remove(d);
            world.remove(e);
            world.add(e);
            world.preUpdate();
            Assert.Null(d.world);
            Assert.Equal(0, d.addedCalls);
            Assert.Same(world, e.world);

            world.removeAll();
            // removeAll is queued as well; updateLists applies it without running an update.
            world.updateLists();
            Assert.Equal(0u, world.count);
        }

        [Fact]
        public void WorldHandsRecycledEntitiesOutAgain()
        {
            World world = new World();
            Counter a = (Counter)world.create(typeof(Counter));
            world.preUpdate();
            world.recycle(a);
            // Recycling twice must store a only once: the first create below hands a back, the
            // second builds a new instance.
            world.recycle(a);
            world.preUpdate();
            Assert.Null(a.world);

            Assert.Same(a, world.create(typeof(Counter), false));
            Assert.NotSame(a, world.create(typeof(Counter), false));
        }

        [Fact]
        public void EntityTypeChangeMovesItBetweenTypeLists()
        {
            World world = new World();
            Counter a = new Counter { type = "ENEMY_RED" };
            world.add(a);
            world.preUpdate();
            // Changing the type of an entity already in a world moves it at once, with no
            // preUpdate, leaving a null slot in the old list.
            a.type = "ENEMY_BLUE";
            Assert.Null(world.entities["ENEMY_RED"][0]);
            Assert.Same(a, world.entities["ENEMY_BLUE"][0]);
        }

        [Fact]
        public void AlarmFiresAfterItsDelay()
        {
            // The test's alarms go on a Tweener of their own, so the looping one leaves with it.
            FieldInfo alarms = typeof(FP).GetField("alarms", BindingFlags.Static | BindingFlags.NonPublic);
            // The private static alarms Tweener is swapped out by reflection and restored in the
            // finally, so the shared one is untouched even if an assert fails.
            object shared = alarms.GetValue(null);
            alarms.SetValue(null, new Tweener());
            try
            {
                // Each FP.update advances by 100, so the 0.3 alarm fires on the third update only,
                // and the 0.2 one fires on the second, fourth and sixth, as the counts below show.
                GameData.elapsedTime = 100;
                int fired = 0, repeated = 0;
                FP.alarm(0.3, () => fired++, true);
                FP.alarm(0.2, () => repeated++, false);
                FP.update();
                FP.update();
                Assert.Equal(0, fired);
                Assert.Equal(1, repeated);
                FP.update();
                Assert.Equal(1, fired);
                for (int i = 0; i < 3; i++)
                    FP.update();
                Assert.Equal(1, fired);
                Assert.Equal(3, repeated);
            }
            finally
            {
                alarms.SetValue(null, shared);
            }
        }

        /// <summary>
        /// The mask is replaced only when one is given, so a plain entity keeps the mask it is
        /// built with.
        /// </summary>
        static Entity boxAt(float x, float y, uint w, uint h, Mask mask = null)
        {
            Entity e = new Entity(x, y) { Width = w, Height = h };
            if (mask != null)
                e.mask = mask;
            return e;
        }

        [Fact]
        public void RectangleMasksCollideOnlyWhenTheyOverlap()
        {
            Entity a = boxAt(0, 0, 16, 16, new Hitbox(16, 16));
            Entity b = boxAt(10, 10, 16, 16, new Hitbox(16, 16));
            Entity touching = boxAt(16, 0, 16, 16, new Hitbox(16, 16));
            Entity offset = boxAt(20, 0, 16, 16, new Hitbox(10, 16, -10, 0));

            Assert.True(a.mask.collide(b.mask));
            // a spans 0..16 and touching starts at 16: boxes that only share an edge do not
            // collide.
            Assert.False(a.mask.collide(touching.mask));
            // The other hitbox reaches back 10 pixels from its entity.
            Assert.True(a.mask.collide(offset.mask));

            // A plain entity box against a hitbox, through Entity.collide in a world.
            World world = new World();
            Entity plain = boxAt(30, 0, 16, 16);
            plain.type = "SOLID";
            world.add(plain);
            world.add(a);
            world.preUpdate();
            // collide tests a as if it stood at the given place: at 20 it spans 20..36 and
            // overlaps plain's 30..46; at 14 it spans 14..30 and only touches.
            Assert.Same(plain, a.collide("SOLID", 20, 0));
            Assert.Null(a.collide("SOLID", 14, 0));
        }

        [Fact]
        public void RotatedBoxCollidesByItsTurnedShape()
        {
            // A 100x10 bar turned 45 degrees about its corner runs diagonally down-right.
            RotatableBox turned = new RotatableBox(100, 10);
            turned.Rotation = MathHelper.PiOver4;
            Entity bar = boxAt(0, 0, 100, 10, turned);
            Entity onDiagonal = boxAt(40, 40, 10, 10, new Hitbox(10, 10));
            Entity offDiagonal = boxAt(60, 5, 10, 10, new Hitbox(10, 10));

            Assert.True(bar.mask.collide(onDiagonal.mask));
            // offDiagonal, at 60..70 by 5..15, lies well away from the line y = x that the bar
            // follows.
            Assert.False(bar.mask.collide(offDiagonal.mask));
            Assert.True(onDiagonal.mask.collide(bar.mask));

            // At 135 degrees this bar runs down-left from (70, 0); after about 49.5 pixels it
            // reaches (35, 35) on the first bar's diagonal, within its length of 100.
            Entity crossing = boxAt(70, 0, 100, 10, new RotatableBox(100, 10, 0, 0, 3 * MathHelper.PiOver4));
            Assert.True(bar.mask.collide(crossing.mask));

            // Built turned, and set off from its entity, a box collides where it is.
            Assert.True(boxAt(0, 0, 100, 10, new RotatableBox(100, 10, 0, 0, MathHelper.PiOver4)).mask.collide(onDiagonal.mask));
            // The box is set 50 pixels to the right of its entity, covering 50..60, so a box at 52
            // hits it and one at 2 misses even though the entity is at 0.
            Entity offset = boxAt(0, 0, 10, 10, new RotatableBox(10, 10, 50, 0));
            Assert.True(offset.mask.collide(boxAt(52, 2, 5, 5, new Hitbox(5, 5)).mask));
            Assert.False(offset.mask.collide(boxAt(2, 2, 5, 5, new Hitbox(5, 5)).mask));
            Assert.True(boxAt(52, 2, 5, 5, new RotatableBox(5, 5)).mask.collide(offset.mask));
        }

        [Fact]
        public void EntityMovesTowardsAPointAndNamesItsClass()
        {
            Entity e = new Entity(5, 5);
            e.moveTowards(5, 5, 2, (string)null);
            e.moveTowards(5, 5, 2, (List<string>)null);
            // Moving towards its own point leaves the entity in place through both overloads, each
            // given null.
            Assert.Equal(new Vector2(5, 5), new Vector2(e.X, e.Y));
            e.moveTowards(105, 5, 2, (string)null);
            // One step of 2 towards (105, 5) moves it along x from 5 to 7.
            Assert.Equal(7, e.X);
            Assert.Equal("Entity", e.toString());
        }

        /// <summary>
        /// Exposes the frame's source X; Sheet places frame i at x = i with width 1, so X is the
        /// frame index.
        /// </summary>
        class Tile : AnimatedTile
        {
            public int FrameX { get { return rect.X; } }
        }

        /// <summary>
        /// Builds a sheet from the placeholder still image with one 1x1 frame per hold, frame i
        /// held for holds[i] ticks, ending with endAction.
        /// </summary>
        static SpriteSheet Sheet(string name, string endAction, params int[] holds)
        {
            SpriteSheet sheet = SpriteSheet.stillImage("placeholders/sprite");
            sheet.Path = sheet.Key = name;
            sheet.data.animationEndAction = endAction;
            sheet.data.animation = new SpriteSheetAnimationData[holds.Length];
            for (int i = 0; i < holds.Length; i++)
                sheet.data.animation[i] = new SpriteSheetAnimationData { x = i, width = 1, height = 1, frameHold = holds[i] };
            return sheet;
        }

        [Fact]
        public void AnimationsHoldEachFrameAndChainAtTheirEnd()
        {
            game.Boot();
            // Tiles: holds of 2 and 3 ticks show frame 0 twice, then frame 1 three times.
            Tile tile = new Tile();
            tile.useSpriteSheet(Sheet("tile", "loop", 2, 3));
            int[] frames = new int[5];
            for (int i = 0; i < 5; i++)
            {
                // The tile frame is taken from the global tick tileAnimationI; it is reset to 0
                // afterwards because the value is shared.
                AnimatedTile.tileAnimationI = i;
                tile.drawPrime();
                frames[i] = tile.FrameX;
            }
            AnimatedTile.tileAnimationI = 0;
            // Holds of 2 and 3 give ticks 0..1 on frame 0 and ticks 2..4 on frame 1.
            Assert.Equal(new[] { 0, 0, 1, 1, 1 }, frames);

            // An end callback that switches to a held sheet and sets a new callback keeps both.
            Entity e = new Entity();
            SpriteSheet held = Sheet("held", "hold", 1);
            int chained = 0;
            e.renderObject.useSpriteSheet(Sheet("once", "loop", 1));
            e.renderObject.setCallback(() =>
            {
                e.renderObject.useSpriteSheet(held);
                e.renderObject.setCallback(() => chained++);
            });
            e.renderObject.setupRender();
            Assert.Equal(0, e.renderObject.animationFrame);
            // The second call runs past the one-frame sheet's end; the asserts require that the
            // callback installed by the first callback has run once and the frame is 0.
            e.renderObject.setupRender();
            Assert.Equal(1, chained);
            Assert.Equal(0, e.renderObject.animationFrame);
        }

        [Fact]
        public void ParticlesLiveTheirLifeAndAnEmitterCanBeAddedAgain()
        {
            game.Boot();
            Particle fresh = new Particle { killOnAnimation = true };
            fresh.setLife(10);
            // With a life of 10, one update must not mark the particle for removal.
            fresh.update();
            Assert.False(fresh.remove);

            World world = new World();
            ParticleBoss emitter = BrabeVik.effects.ParticleDatabase.enemyExplosion();
            world.add(emitter);
            world.updateLists();
            emitter.burst(3);
            // The emitter is removed and added back between bursts, each time applied with
            // updateLists, and must keep working.
            world.remove(emitter);
            world.updateLists();
            world.add(emitter);
            world.updateLists();
            emitter.burst(2);
            emitter.kill();
            // The loop is capped at 2000 frames so the test ends even if the killed emitter never
            // leaves the world.
            for (int i = 0; i < 2000 && emitter.world != null; i++)
            {
                world.update();
                world.updateLists();
            }
            Assert.Null(emitter.world);
        }
    }
}
