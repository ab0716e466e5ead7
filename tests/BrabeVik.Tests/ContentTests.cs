/*
 * Boots the game through the shared fixture, fills a 1280x720 render target with a flat orange
 * scene, then has the engine's light renderer draw one white circular light over it with a dark
 * gray ambient color and reads the result back. Draw is the helper for both steps: it points the
 * graphics device at a target, clears it to black, runs the drawing action, switches back to the
 * back buffer and copies the target's pixels out.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using dataClasses.levelStructure;
using Xunit;

namespace BrabeVik.Tests
{
    /// <summary>
    /// The engine's light renderer drawing with the SimpleLight effect and its light textures.
    /// </summary>
    [Collection("Game")]
    public class ContentTests
    {
        private readonly GameFixture game;

        public ContentTests(GameFixture fixture)
        {
            game = fixture;
        }

        private static Color[] Draw(RenderTarget2D target, System.Action draw)
        {
            GameData.GRAPHICSDEVICE.SetRenderTarget(target);
            GameData.GRAPHICSDEVICE.Clear(Color.Black);
            draw();
            // The target is unbound before GetData, so the pixels are read only after all drawing
            // into it has been issued.
            GameData.GRAPHICSDEVICE.SetRenderTarget(null);
            Color[] pixels = new Color[target.Width * target.Height];
            target.GetData(pixels);
            return pixels;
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
            // Pixels are indexed row * width + column, so (320, 360) is the light's own center and
            // (1000, 360) is far to its right, outside the scaled circle.
            Color underLight = pixels[360 * 1280 + 320], dark = pixels[360 * 1280 + 1000];
            Assert.True(underLight.R > 190, "lit " + underLight);
            // The range 40..60 brackets about 50, which is 200 × 64 / 255: the scene's red scaled
            // by the ambient gray.
            Assert.InRange(dark.R, 40, 60);
            Assert.True(underLight.G > dark.G);
        }
    }
}
