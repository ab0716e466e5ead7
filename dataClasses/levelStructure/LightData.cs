using Microsoft.Xna.Framework;

namespace dataClasses.levelStructure
{
    /// <summary>
    /// One light that LightRenderer casts: a light texture placed, scaled, turned and tinted.
    /// </summary>
    public class LightData
    {
        public Vector2 position;
        public Vector2 scale;
        public string sourcePath;
        public Color color;
        public float rotation;
    }
}
