using DaldeRio.engineCore.core;
using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore
{
    /// <summary>
    /// The camera: an entity the size of the 1280x720 frame whose position is the view's top-left.
    /// Relative render objects draw offset by it.
    /// </summary>
    public class VCam : Entity
    {
        public VCam(float x, float y)
            : base(x, y, null)
        {
            Width = GameData.bufferWidth;
            Height = GameData.bufferHeight;
        }

        public override void update()
        {
            base.update();
            FP.camera.X = X;
            FP.camera.Y = Y;
        }
    }
}
