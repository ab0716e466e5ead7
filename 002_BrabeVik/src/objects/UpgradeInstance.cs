/*
 * Upgrades for int, float, double and uint values, each setting levelI by linear interpolation
 * from level0 toward levelN over levelsAmount steps, with levelsCurrent giving the step. Example:
 * level0 10, levelN 20, levelsAmount 4, levelsCurrent 1 gives 12 for int and 12.5 for float or
 * double.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using System;

namespace BrabeVik.objects
{
    class IntUpgrade : Upgrade<int>
    {
        public IntUpgrade(string Name, int Level0, int LevelN, int LevelsAmount, int[] LevelsCost) : base(Name, Level0, LevelN, LevelsAmount, LevelsCost) { }
        protected override void upgradeCurrent()
        {
            // Multiplying before dividing means integer truncation happens only once, at the
            // division.
            levelI = level0 + (levelsCurrent) * (levelN - level0) / levelsAmount;
        }
    }

    class FloatUpgrade : Upgrade<float>
    {
        public FloatUpgrade(string Name, float Level0, float LevelN, int LevelsAmount, int[] LevelsCost) : base(Name, Level0, LevelN, LevelsAmount, LevelsCost) { }
        protected override void upgradeCurrent()
        {
            levelI = level0 + (levelsCurrent) * (levelN - level0) / levelsAmount;
        }
    }

    class DoubleUpgrade : Upgrade<double>
    {
        public DoubleUpgrade(string Name, double Level0, double LevelN, int LevelsAmount, int[] LevelsCost) : base(Name, Level0, LevelN, LevelsAmount, LevelsCost) { }
        protected override void upgradeCurrent()
        {
            levelI = level0 + (levelsCurrent) * (levelN - level0) / levelsAmount;
        }
    }

    class UIntUpgrade : Upgrade<uint>
    {
        public UIntUpgrade(string Name, uint Level0, uint LevelN, int LevelsAmount, int[] LevelsCost) : base(Name, Level0, LevelN, LevelsAmount, LevelsCost) { }
        protected override void upgradeCurrent()
        {
            // Casting levelN to long lets a levelN below level0 give a negative step instead of
            // wrapping; Convert.ToUInt32 throws OverflowException if the long result falls outside
            // the uint range.
            levelI = Convert.ToUInt32((level0 + (levelsCurrent) * ((long)levelN - level0) / levelsAmount));
        }
    }
}
