/*
 * Factory overloads that create an Upgrade<T> subclass for int, float, double or uint. Overload
 * resolution picks one from the types of Level0 and LevelN. A null LevelsCost makes every level
 * free. A non-null array must have LevelsAmount + 1 entries, or the Upgrade constructor throws.
 */
namespace BrabeVik.objects
{
    static class UpgradeManager
    {
        
        public static Upgrade<int> createUpgrade( string Name, int Level0, int LevelN, int LevelsAmount, int[] LevelsCost=null)
        {
            return new IntUpgrade(Name, Level0, LevelN, LevelsAmount, LevelsCost);
        }
    
        public static Upgrade<float> createUpgrade(string Name, float Level0, float LevelN, int LevelsAmount, int[] LevelsCost=null)
        {
            return new FloatUpgrade(Name, Level0, LevelN, LevelsAmount, LevelsCost);
        }
    
        public static Upgrade<double> createUpgrade(string Name, double Level0, double LevelN, int LevelsAmount, int[] LevelsCost=null)
        {
            return new DoubleUpgrade(Name, Level0, LevelN, LevelsAmount, LevelsCost);
        }
    
        public static Upgrade<uint> createUpgrade(string Name, uint Level0, uint LevelN, int LevelsAmount, int[] LevelsCost=null)
        {
            return new UIntUpgrade(Name, Level0, LevelN, LevelsAmount, LevelsCost);
        }
    }
}
