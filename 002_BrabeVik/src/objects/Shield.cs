// XNA Framework namespace
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using DaldeRio.engineCore.objects;

// project-specific/object namespace

using BrabeVik.objects;

namespace BrabeVik.objects
{
	public class Shield : Entity
	{
		private byte _lastValue;
		/// <summary>
		/// The value starts at 255, fully opaque. _lastValue holds the previous update's value, so
		/// the color is rebuilt only when the value changes.
		/// </summary>
		private byte _currentValue = 255;
		private bool _shieldTransition = false;
        
		//====================================================================================================
        

		public Shield ()
		{
			renderObject.useSpriteSheet (SpriteSheet.getSpriteSheet ("effects/shield", "SHIELD", DaldeRio.engineCore.utils.AssetLoader.ContentType.XML));
			renderObject.scale.X = 150f;
		}
        
		public override void update()
		{
			base.update ();
            
			_lastValue = _currentValue;

			// While ShieldsDown holds, this check resets the value to 0 on every update, before
			// the fade-in below can add to it.
			if (PlayerStatus.ShieldsDown) {
				_currentValue = 0;
				_shieldTransition = true;
			}

			// The fade-in adds 1 per update while ShieldsCharged holds. Going from 0 to 255 takes
			// 255 updates, and one more update clears the transition flag.
			if (PlayerStatus.ShieldsCharged && _shieldTransition) {
				if (_currentValue < 255)
					_currentValue++;
				else
					_shieldTransition = false;
			}

			if (_lastValue != _currentValue)
				renderObject.color = new Color ((int)_currentValue, (int)_currentValue, (int)_currentValue, (int)_currentValue);
		}
	}
}
