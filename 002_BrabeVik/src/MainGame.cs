using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;

namespace BrabeVik
{
    /// <summary>
    /// The XNA game that Program runs: it owns the graphics device and hands each frame to the
    /// engine.
    /// </summary>
    public class MainGame : Game
    {
        public static MainGame instance;

        private GraphicsDeviceManager graphics;
        private Engine engine;

        public MainGame()
        {
            instance = this;
            graphics = new GraphicsDeviceManager(this);
            GameData.GRAPHICSMANAGER = graphics;
            // The engine's content managers copy this root when the engine is made.
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            GameData.GRAPHICSDEVICE = GraphicsDevice;
            engine = new Engine(this);
            engine.initialize();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            GameData.SPRITEBATCH = new SpriteBatch(GraphicsDevice);
            engine.loadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            engine.update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            engine.draw();
            base.Draw(gameTime);
        }
    }
}
