/*
 * Declares the data shapes for enemy stats. LoadoutData holds one TypeData per named enemy type
 * plus an array of GraphicData. TypeData splits loadouts into three tiers, and each LoadoutInfo
 * gives movement, turning and health values with a GraphicConfiguration string. GraphicData has an
 * ID, size, spritesheet, keys and tentacles.
 */
namespace dataClasses.levelStructure
{
    /// <summary>
    /// Enemy stats by type and tier, and the graphic configurations they name. The game reads the
    /// TypeData fields by the names of its enemy types.
    /// </summary>
    public class LoadoutData
    {
        public TypeData StraightDown;
        public TypeData Sine;
        public TypeData Bomber;
        public TypeData Kamikaze;
        public TypeData Node;
        public TypeData SpaceInvader;
        public TypeData Carrier;
        public TypeData Bomb;
        public TypeData Splitter;
        public TypeData EscapePod;
        public TypeData Graphic;
        public TypeData Bonus;
        public TypeData Boss1;
        public TypeData Boss2;
        public TypeData Boss3;

        public GraphicData[] GraphicLoadouts;
    }

    public class TypeData
    {
        /// <summary>
        /// Tiers are three separate fields, so a tier number has to be mapped to a field by name.
        /// Each field is an array, so one tier can hold several loadouts.
        /// </summary>
        public LoadoutInfo[] Tier_0;
        public LoadoutInfo[] Tier_1;
        public LoadoutInfo[] Tier_2;
    }

    public class LoadoutInfo
    {
        public string GraphicConfiguration;
        public double MaxVelocity;
        public double Acceleration;
        public double Velocity;
        public float AngleChange;
        public int Health;
    }

    public class GraphicData
    {
        public string ID;
        public int Width;
        public int Height;
        public string SpritesheetPath;
        public string OverlayKey;
        public string ColorKey;
        /// <summary>
        /// Each TentacleData gives a type, an X/Y position as doubles, and a float rotation and
        /// scale.
        /// </summary>
        public TentacleData[] TentacleConfiguration;
    }

    public class TentacleData
    {
        public int Type;
        public double X;
        public double Y;
        public float Rotation;
        public float Scale;
    }
}
