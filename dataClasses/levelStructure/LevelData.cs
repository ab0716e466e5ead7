namespace dataClasses.levelStructure
{
    /// <summary>
    /// One entry of levels/levels: the content names of the level's four difficulty variants.
    /// </summary>
    public class LevelStorage
    {
        public string Easy;
        public string Medium;
        public string Hard;
        public string XTREME;
    }

    public class LevelData
    {
        public string LevelTitle;
        public WaveData[] Waves;
    }

    public class WaveData
    {
        public double WaveTime;
        public SubWaveData[] SubWaveData;
    }

    public class SubWaveData
    {
        /// <summary>Milliseconds after the wave starts.</summary>
        public double SubWaveTime;
        public SpawnData[] SpawnData;
    }

    /// <summary>
    /// Pools that one spawn picks its enemy from: type, colour, tier, loadout, path and area.
    /// </summary>
    public class SpawnData
    {
        public int[] TypePool;
        public int[] ColorPool;
        public uint[] LevelPool;
        public int[] LoadoutPool;
        public PathData[] PathPool;
        public int MinX;
        public int MinY;
        public int MaxX;
        public int MaxY;
    }

    public class PathData
    {
        /// <summary>0 nodes, 2 straight, 4 sine, 10 invader.</summary>
        public int Type;
        public bool Cycle;
        public int Dir;
        public NodeElement[] Nodes;
        public Property[] Properties;
    }

    public class NodeElement
    {
        public float X;
        public float Y;
    }

    public class Property
    {
        public string Name;
        public string Value;
    }
}
