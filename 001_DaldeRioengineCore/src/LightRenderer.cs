using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using dataClasses.levelStructure;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore
{
    public class LightRenderer
    {
       
        // Render Targets used for the Light
        private RenderTarget2D lightTransfer;

        // Data used for drawMaps
        private GraphicsDevice graphicsDevice;
        private PresentationParameters pp;
        private SpriteBatch spriteBatch;
        private VCam camera;

		/// <summary>
		/// The factor to reduce the resolution of the lighting system's merged texture
		/// </summary>
		public static float lightReduction = 4.0F;
		/// <summary>
		/// The angle of movement of the vicera
		/// </summary>
		public static float moveAngle = 0f;
		/// <summary>
		/// The amount the vicera is blurred
		/// </summary>
		public static float blurAmount = 0f;

		/// <summary>
		/// Textures used for light casting
		/// </summary>
		private Texture2D
			lightCircle,
			lightSquare_hard,
			lightSquare_semi,
			lightSquare_soft,
			lightSquare_ray,
			lightSiren,
			lightTaperA,
			lightTaperB;

		/// <summary>
		/// This must be the instance of the LightRenderer engine object.
		/// </summary>
		protected static LightRenderer instance = null;

		Vector2 
            origin = new Vector2(64,64);

		BlendState
			lightBlend = BlendState.Additive;

		SamplerState
			lightCopyState = SamplerState.AnisotropicClamp,
			lightShaderState = SamplerState.AnisotropicClamp;

        Effect lightShader;
        List<LightData> currentLights;
        Color currentAmbient;
        RenderTarget2D currentrenderTarget;

        EffectTechnique lightShaderTechnique;
        EffectParameter lightShader_BloomIntensity;
        EffectParameter lightShader_AmbientColor;
        EffectParameter lightShader_ColorMap;
        EffectParameter lightShader_ShadingMap;


        /// <summary>
        /// This tells you if there is already another instance of the LightRenderer engine plugin running.
        /// </summary>
        public static LightRenderer getInstance() {
			if (instance == null) {
				// The constructor stores itself in instance, so the result of new does not need to
				// be assigned.
				new LightRenderer();
			}
			return instance;
		}

        /// <summary>
        /// Creates a new instance of the LightRenderer engine plugin.
        /// </summary>
		public LightRenderer() {
			// Only one renderer may exist. A second direct construction throws, so callers must go
			// through getInstance.
			if (instance != null) {
				//current instance exists, no other objects of this kind can be made
				throw new System.Exception("LightRenderer already instantiated. Call getInstance");
			}
			instance = this;

            if (GameData.XBOX)
            {
                // This runs after any earlier change to the static, so on Xbox the reduction is
                // always 5 when construction happens.
                lightReduction = 5;
            }
        }

        /// <summary>
        /// This builds the different light layers for the renderer so it knows everything about the stage's 
        /// default light  levels
        /// </summary>
        /// <param name="_graphicsDevice">The graphic display to pass to the renderer</param>
        /// <param name="_spriteBatch">The sprite drawing tool to use</param>
        public void init(GraphicsDevice _graphicsDevice, SpriteBatch _spriteBatch)
        {
			graphicsDevice = _graphicsDevice;
			spriteBatch = _spriteBatch;

			//presentation paramaters and rendertargets
			pp = graphicsDevice.PresentationParameters;

			//build targets factoring in any light reduction included
			int textureWidth = (int)(1280 / lightReduction);
			int textureHeight = (int)(720 / lightReduction);

      		lightCircle = AssetLoader.Load<Texture2D>("fx/lightCast_circle", AssetLoader.ContentType.Default);
			lightSquare_hard = AssetLoader.Load<Texture2D>("fx/lightCast_square_Harsh", AssetLoader.ContentType.Default);
			lightSquare_semi = AssetLoader.Load<Texture2D>("fx/lightCast_square_semiHarsh", AssetLoader.ContentType.Default);
			lightSquare_soft = AssetLoader.Load<Texture2D>("fx/lightCast_square_Soft", AssetLoader.ContentType.Default);
			lightSquare_ray = AssetLoader.Load<Texture2D>("fx/lightCast_ray_Soft", AssetLoader.ContentType.Default);
			lightSiren = AssetLoader.Load<Texture2D>("fx/lightCast_wallSiren", AssetLoader.ContentType.Default);
			lightTaperA = AssetLoader.Load<Texture2D>("fx/lightCast_ray_Soft_largeTaper", AssetLoader.ContentType.Default);
			lightTaperB = AssetLoader.Load<Texture2D>("fx/lightCast_ray_Soft_smallTaper", AssetLoader.ContentType.Default);

			// DiscardContents is used because the target is cleared and fully redrawn each frame
			// before it is sampled.
			lightTransfer = new RenderTarget2D(graphicsDevice, textureWidth, textureHeight, false, pp.BackBufferFormat, pp.DepthStencilFormat, pp.MultiSampleCount, RenderTargetUsage.DiscardContents);
            lightShader = AssetLoader.Load<Effect>("shader/SimpleLight", AssetLoader.ContentType.Default);
            lightShaderTechnique = lightShader.Techniques["lightPass"];
            lightShader_BloomIntensity = lightShader.Parameters["bloomIntensity"];
            lightShader_AmbientColor = lightShader.Parameters["ambientColor"];
            lightShader_ColorMap = lightShader.Parameters["ColorMap"];
            lightShader_ShadingMap = lightShader.Parameters["ShadingMap"];
        }

        /// <summary>
        /// Draws the light levels as renderterget
        /// </summary>
        /// <param name="renderTarget">The location to place the draw result</param>
        /// <param name="source">The scene values to reference</param>
        /// <param name="lights">The lights to incorporate</param>
        /// <param name="ambientLight">The ambient light to concider</param>
        public void draw(RenderTarget2D renderTarget, RenderTarget2D source, List<LightData> lights, Color ambientLight, bool relative=true)
        {
            // Initialize Variables
            Vector2 LightPos;
            LightPos = new Vector2();
            Vector2 LightScale;
            LightScale = new Vector2();
            currentrenderTarget = renderTarget;
            currentLights = lights;
            currentAmbient = ambientLight;

            //sets target and clears it for light rendering
            //--------------------------------------------
            graphicsDevice.SetRenderTarget(lightTransfer);
            // The clear is opaque black so that additive light sprites build up from no light.
            graphicsDevice.Clear(new Color(0, 0, 0, 255));
            
            //renders lights
            //--------------------------------------------
            spriteBatch.Begin(SpriteSortMode.Texture, lightBlend, lightCopyState, null, null);

            // A null list draws no lights, but the target is still cleared and the shader pass
            // still runs with ambient light only.
            if (lights == null) lights = new List<LightData>();

            Texture2D lightCast;
            foreach (LightData currentLight in lights)
            {
                if (currentLight != null)
                {
                    if (relative)
                    {
                        // Relative lights are given in world space and shifted by the virtual
                        // camera. Absolute lights are already in screen space.
                        LightPos.X = currentLight.position.X - GameData.virtualCam.X;
                        LightPos.Y = currentLight.position.Y - GameData.virtualCam.Y;
                    }
                    else
                    {
                        LightPos.X = currentLight.position.X;
                        LightPos.Y = currentLight.position.Y;
                    }

                    // Position and scale are divided by the same factor, so a light at screen x
                    // 640 with scale 2 lands at x 160 with scale 0.5 when the factor is 4.
                    LightPos.X = LightPos.X / lightReduction;
                    LightPos.Y = LightPos.Y / lightReduction;
                    LightScale.X = currentLight.scale.X / lightReduction;
                    LightScale.Y = currentLight.scale.Y / lightReduction;

                    switch (currentLight.sourcePath)
                    {
                        case "fx/lightCast_circle":
                            lightCast = lightCircle;
                            break;

                        case "fx/lightCast_square_Harsh":
                            lightCast = lightSquare_hard;
                            break;

                        case "fx/lightCast_square_semiHarsh":
                            lightCast = lightSquare_semi;
                            break;

                        case "fx/lightCast_square_Soft":
                            lightCast = lightSquare_soft;
                            break;

                        case "fx/lightCast_ray_Soft":
                            lightCast = lightSquare_ray;
                            break;

                        case "fx/lightCast_wallSiren":
                            lightCast = lightSiren;
                            break;

                        case "fx/lightCast_ray_Soft_largeTaper":
                            lightCast = lightTaperA;
                            break;

                        case "fx/lightCast_ray_Soft_smallTaper":
                            lightCast = lightTaperB;
                            break;

                        default:
                            lightCast = null;
                            // A path with no preloaded texture is loaded on demand. An empty path,
                            // or a failed load that returns null, falls back to the circle.
                            if (currentLight.sourcePath != null && currentLight.sourcePath != "")
                                lightCast = AssetLoader.Load<Texture2D>(currentLight.sourcePath, AssetLoader.ContentType.Default);
                            if (lightCast == null)
                                lightCast = lightCircle;
                            break;
                    }

                    // The origin is the texture's centre, so position marks the middle of the
                    // light and rotation turns it about that point.
                    origin.X = lightCast.Width / 2;
                    origin.Y = lightCast.Height / 2;

                    spriteBatch.Draw(lightCast, LightPos, null, currentLight.color, currentLight.rotation, origin, LightScale, SpriteEffects.None, 0);
                }
            }
            spriteBatch.End();

            // Replacement for applying layers
            // ====================================
            // Set Render target
            graphicsDevice.SetRenderTarget(renderTarget);
            
            // Set variables of shader
            lightShader.CurrentTechnique = lightShader.Techniques["lightPass"];
            // Bloom is always set to zero here.
            lightShader_BloomIntensity.SetValue((float)0);
            lightShader_AmbientColor.SetValue(ambientLight.ToVector4());
            lightShader_ColorMap.SetValue((Texture)source);
            // The light map is smaller than the scene. The shader samples it stretched over the
            // scene with the clamped sampler set on the device.
            lightShader_ShadingMap.SetValue((Texture)lightTransfer);
          
            // Apply runs before Begin, and SpriteBatch also applies the effect it is given when
            // drawing.
            lightShader.CurrentTechnique.Passes[0].Apply();

            //draws scene with light shined over it
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, lightShader);
            // The scene is drawn across the whole output target, and the shader combines ColorMap
            // with ShadingMap and the ambient colour.
            spriteBatch.Draw(source, renderTarget.Bounds, Color.White);
            spriteBatch.End();
        }

        public void update()
        {
        }
    }
}
