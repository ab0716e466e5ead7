/*
 * Draws a layered graphic on behalf of a parent entity: an overlay sprite, a separate color sprite
 * that SetColor tints, and any number of animated tentacles. The constructor loads both sprites
 * from one sheet path under two keys. Each AddTentacle call creates one more tentacle. Render
 * draws the overlay, then the color sprite, then the tentacles in the order they were added.
 */
using System;
using System.Collections.Generic;

using dataClasses.levelStructure;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore.core;

using BrabeVik.objects;

namespace BrabeVik.effects
{
	public class GraphicElement
	{
		private Entity _parent;
		private RenderObject _primaryElement;
		private RenderObject _colorElement;
		private List<RenderObject> _tentacles = new List<RenderObject>();

		public GraphicElement(Entity parent, string elementPath, string overlayKey, string colorKey)
		{
			_parent = parent;

			_primaryElement = new RenderObject (_parent);
			_primaryElement.useSpriteSheet (SpriteSheet.getSpriteSheet (elementPath, overlayKey, DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
			_primaryElement.layerOffset = -0.00001f;

			_colorElement = new RenderObject (_parent);
			_colorElement.useSpriteSheet (SpriteSheet.getSpriteSheet (elementPath, colorKey, DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
		}

		/// <summary>
		/// After dispose both sprite fields are null, so GetColor, SetColor and Render must not be
		/// called again.
		/// </summary>
		public void dispose()
		{
			_colorElement	= null;
			_primaryElement	= null;

			_tentacles.Clear ();
		}

		//
		// ============================================================================================================
		//  COLOR
		// ============================================================================================================
		//

		public Color GetColor()
		{
			return _colorElement.color;
		}

		public void SetColor(Color color)
		{
			_colorElement.color = color;
		}

		//
		// ============================================================================================================
		//  TENTACLES
		// ============================================================================================================
		//

		public void AddTentacle(TentacleData data)
		{
			AddTentacle(data.Type, (float)data.X, (float)data.Y, data.Rotation, data.Scale);
		}

		/// <summary>
		/// The defaults mean "unset": a type of -1 falls to the default case, and NaN for rotation
		/// or scale selects the random or unit value chosen below.
		/// </summary>
		public void AddTentacle(int type = -1, float x = 0, float y = 0, float rotation = float.NaN, float scale = float.NaN)
		{
			TentacleRenderObject tentacle = new TentacleRenderObject (_parent) { X = x, Y = y };
			tentacle.layerOffset = 0.0000001f;

			// Types 1 to 7 select named animations; any other value, including the default -1,
			// uses CLAP.
			switch(type)
			{
				case 1:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "CLAPPAUSE", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 2:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "SLOWWAVE", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 3:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "FASTWAVE", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 4:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "FLICK", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 5:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "QUICKFLICK", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 6:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "UNCURL", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				case 7:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "CURLDOWN", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
				default:
					tentacle.useSpriteSheet(SpriteSheet.getSpriteSheet("doodads/TentaclesXML", "CLAP", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
					break;
			}

			tentacle.origin	= new Vector2(46, 63);
			// A given scale stretches only the X axis. For example, scale 2 gives (2, 1), and the
			// height stays the same.
			tentacle.scale	= float.IsNaN(scale) ? Vector2.One : new Vector2(scale, 1);
			// With no rotation given, the angle is random in the range 0 to 2π radians.
			tentacle.rotation = float.IsNaN(rotation) ? (float)(Utils.random.NextDouble () * 6.2831853) : rotation;
			// Starting on a random frame makes tentacles added together animate out of step with
			// each other.
			tentacle.overrideFrame (FP.random.Next (0, tentacle.getAnimationFrames ()));

			System.Console.WriteLine (tentacle.scale);
			_tentacles.Add (tentacle);
		}

		public void Render()
		{
			_primaryElement.render ();
			_colorElement.render ();

			foreach(RenderObject tentacle in _tentacles)
				tentacle.render ();
		}
	}
}
