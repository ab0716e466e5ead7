/*
 * Draws the parent's texture at the parent position plus this object's offset, shifted by the
 * virtual camera in relative mode. When scale.X is exactly -1 the sprite is flipped and origin is
 * moved by -15 for this draw only, then moved back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore;
using System;
using DaldeRio.engineCore.objects;

namespace BrabeVik.objects
{
    public class TentacleRenderObject : RenderObject
    {
        public TentacleRenderObject(Entity parent) : base(parent) { }

        public override void render(SpriteBatch SB = null)
        {
            if (texture == null) return;
            if (relative)
            {
                // Relative mode floors after subtracting the camera, so negative positions round
                // down, while the other branch's plain cast rounds toward zero.
                point.X = (int)Math.Floor(X + _parent.X - GameData.virtualCam.X);
                point.Y = (int)Math.Floor(Y + _parent.Y - GameData.virtualCam.Y);
            }
            else
            {
                point.X = (int)(X + _parent.X);
                point.Y = (int)(Y + _parent.Y);
            }

            // Locked objects skip setupRender and take only the fixed xOffset and yOffset.
            if (!locked)
            {
                setupRender();
            }
            else
            {
                point.X += xOffset;
                point.Y += yOffset;
            }

            vector.X = point.X;
            vector.Y = point.Y;

            float crl = -15f;
            if (scale.X == -1)
            {
                sE = SpriteEffects.FlipHorizontally;
                origin.X += crl;
            }

            if (SB != null)
            {
                // Scale is passed as one, so scale.X matters only through the flip.
                SB.Draw(texture, vector, rect, color, rotation, origin, Vector2.One, sE, _parent.layer + layerOffset);
            }
            else
            {
                GameData.SPRITEBATCH.Draw(texture, vector, rect, color, rotation, origin, Vector2.One, sE, _parent.layer + layerOffset);
            }

            if (scale.X == -1)
            {
                // Restoring origin keeps it stable; without this every flipped frame would shift
                // it by another 15.
                origin.X -= crl;
            }
        }
    }
}
