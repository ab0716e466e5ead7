using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using BrabeVik.objects;
using dataClasses.levelStructure;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The content the game loads: level data, loadouts, sprite sheets and the two effects.
    /// </summary>
    [Collection("Game")]
    public class ContentTests
    {
        private readonly GameFixture game;

        public ContentTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void ThirtyLevelsLoadWithTheBossesOnTheirLevels()
        {
            game.Boot();
            Assert.Equal(30, BrabeVik.GameData.TotalLevels);
            for (int level = 0; level < 30; level++)
            {
                LevelData data = BrabeVik.GameData.GetLevelData(level);
                Assert.NotEmpty(data.Waves);
                int[] types = data.Waves.SelectMany(w => w.SubWaveData).SelectMany(s => s.SpawnData).SelectMany(s => s.TypePool).ToArray();
                int boss = level == 9 ? 12 : level == 19 ? 13 : level == 29 ? 14 : -1;
                if (boss >= 0)
                    Assert.Contains(boss, types);
                else
                    Assert.DoesNotContain(types, t => t >= 12);
            }
        }

        [Fact]
        public void EveryEnemyTypeHasALoadoutAndGraphicForEachTier()
        {
            game.Boot();
            for (int type = 0; type <= 14; type++)
                for (uint tier = 0; tier <= 2; tier++)
                {
                    LoadoutInfo info = BrabeVik.GameData.GetLoadoutInfo((Enemy.EnemyType)type, tier, 0);
                    GraphicData graphic = BrabeVik.GameData.GetGraphicData(info.GraphicConfiguration);
                    Assert.True(info.Health > 0);
                    Assert.True(graphic.Width > 0 && graphic.Height > 0);
                    Assert.NotNull(graphic.TentacleConfiguration);
                }
        }

        [Fact]
        public void ASpriteSheetLoadsItsFramesAndGraphic()
        {
            game.Boot();
            SpriteSheet sheet = SpriteSheet.getSpriteSheet("effects/bulletEffects", "MUZZLE_FLASH");
            Assert.True(sheet.data.animation.Length > 0);
            Entity holder = new Entity();
            holder.renderObject.useSpriteSheet(sheet);
            Assert.True(holder.renderObject.hasTexture);
            Assert.Equal(sheet.data.animation[0].width, holder.renderObject.renderRect.Width);
            Assert.Null(SpriteSheet.getSpriteSheet("effects/bulletEffects", "NO_SUCH_KEY").data);
        }

        private static Color[] Draw(RenderTarget2D target, System.Action draw)
        {
            GameData.GRAPHICSDEVICE.SetRenderTarget(target);
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            draw();
            GameData.GRAPHICSDEVICE.SetRenderTarget(null);
            Color[] pixels = new Color[target.Width * target.Height];
            target.GetData(pixels);
            return pixels;
        }

        [Fact]
        public void TheBossFlashTurnsTheSpriteWhiteAtFullPercent()
        {
            game.Boot();
            Texture2D red = new Texture2D(GameData.GRAPHICSDEVICE, 1, 1);
            red.SetData(new[] { Color.Red });
            RenderTarget2D target = new RenderTarget2D(GameData.GRAPHICSDEVICE, 4, 4);
            Color Flash(float percent)
            {
                return Draw(target, () =>
                {
                    Engine.bossFlashAmount.SetValue(percent);
                    SpriteBatch batch = GameData.SPRITEBATCH;
                    batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, Engine.bossFlash);
                    batch.Draw(red, new Rectangle(0, 0, 4, 4), Color.White);
                    batch.End();
                })[5];
            }
            Assert.Equal(Color.Red, Flash(0));
            Assert.Equal(Color.White, Flash(1));
            Color half = Flash(0.5f);
            Assert.Equal(255, half.R);
            Assert.InRange(half.G, 120, 135);
        }

        [Fact]
        public void LightRendererLightsTheSceneWhereItsLightShines()
        {
            game.Boot();
            LightRenderer lights = LightRenderer.getInstance();
            lights.init(GameData.GRAPHICSDEVICE, GameData.SPRITEBATCH);
            RenderTarget2D scene = new RenderTarget2D(GameData.GRAPHICSDEVICE, 1280, 720);
            Draw(scene, () => GameData.GRAPHICSDEVICE.Clear(new Color(200, 100, 50)));
            RenderTarget2D lit = new RenderTarget2D(GameData.GRAPHICSDEVICE, 1280, 720);
            List<LightData> light = new List<LightData> { new LightData { position = new Vector2(320, 360), scale = new Vector2(2, 2), sourcePath = "fx/lightCast_circle", color = Color.White } };
            Color[] pixels = Draw(lit, () => lights.draw(lit, scene, light, new Color(64, 64, 64), false));
            Color underLight = pixels[360 * 1280 + 320], dark = pixels[360 * 1280 + 1000];
            Assert.True(underLight.R > 190, "lit " + underLight);
            Assert.InRange(dark.R, 40, 60);
            Assert.True(underLight.G > dark.G);
        }
    }
}
