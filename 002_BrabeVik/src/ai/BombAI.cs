/*
 * Enemy AI that runs the base update and then overwrites the entity's horizontal velocity with vx
 * every frame; vx starts at 0.
 */
using Microsoft.Xna.Framework;
using BrabeVik.objects;

namespace BrabeVik.ai {
	public class BombAI : EnemyAI {
		public float vx = 0f;
		
		public BombAI(Color colorState, Color[] colorRange, Enemy entity = null, Path path = null) : base(colorState, colorRange, entity, path) {
			vx = 0f;
		}
        
		public override void Update () {
			base.Update ();
			if (_entity == null) return;
			_entity.velocity.X = vx;
		}
	}
}
