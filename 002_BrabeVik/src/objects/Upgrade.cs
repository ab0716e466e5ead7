using System;

namespace BrabeVik.objects
{
    /// <summary>
    /// Upgrade with levels 0..levelsAmount; moving to level k costs levelsCost[k], refunded when
    /// lowering from k.
    /// </summary>
    public abstract class Upgrade<T>
    {

        #region Properties
        private string _name;
        private string _description;

        private T _level0;
        private T _levelN;
        private T _levelI;

        private int _levelsAmount;
        private int _levelsCurrent;

        private int[] _levelsCost;
        #endregion

        public string name { get { return _name; } }
        public string description { get { return _description; } set { _description = value; } }

        public T level0 { get { return _level0; } }
        public T levelN { get { return _levelN; } }
        public T levelI { get { return _levelI; } protected set { _levelI = value; } }

        public int levelsAmount { get { return _levelsAmount; } }
        public int levelsCurrent { get { return _levelsCurrent; } }

        public int[] levelsCost { get { return _levelsCost; } }

        public Upgrade(string Name, T Level0, T LevelN, int LevelsAmount, int[] LevelsCost)
        {
            _name = Name;
            _level0 = Level0;
            levelI = Level0;
            _levelN = LevelN;

            _levelsAmount = LevelsAmount;
            _levelsCurrent = 0;

            if (LevelsCost == null)
            {
                _levelsCost = new int[LevelsAmount + 1];
                // No cost array means every level is free.
                for (int i = 0; i <= levelsAmount; i++) _levelsCost[i] = 0;
            }
            else
            {
                if (LevelsCost.Length != LevelsAmount + 1) throw new ArgumentException("Upgrade Error: Cost Index Mismatch");
                _levelsCost = LevelsCost;
            }
        }

        /*
         * Returns cost of increasing to next level
         */
        public int increaseCost()
        {
            if (levelsCurrent >= levelsAmount)
                return -1;

            return _levelsCost[_levelsCurrent + 1];
        }

        /*
         * Returns cost of decreasing to next level
         */
        public int decreaseCost()
        {
            if (levelsCurrent == 0)
                return -1;

            return _levelsCost[_levelsCurrent];
        }

        /*
         * Returns if the cost increase is reachable based on available skill points
         */
        public bool canIncrease()
        {
            return levelsCurrent < levelsAmount && checkAvailableSkillPoints();
        }

        /*
         * Check to see if it can decrease
         */
        public bool canDecrease()
        {
            return levelsCurrent > 0;
        }

        /*
        * Attempts to increase the upgrade value by one
        * It will spend the Skill Points as necessary
        * Returns true if succeeded, false otherwise
        */
        public bool increaseLevel()
        {
            if (canIncrease())
            {
                // The level is raised before charging, so the charge reads the cost of the new
                // level.
                _levelsCurrent++;
                PlayerStatus.UpdateUpgradeStatus();
                upgradeCurrent();
                // The cost of the level just reached; e.g. going from 1 to 2 charges
                // levelsCost[2].
                PlayerStatus.SkillPoints -= _levelsCost[_levelsCurrent];
                return true;
            }
            return false;
        }

        /*
         * Attempts to decrease the upgrade value by one
         * I will give back the Skill Points as necessary
         * Returns true if succeeded, false otherwise
         */
        public bool decreaseLevel()
        {
            if (canDecrease())
            {
                // Refunds the cost of the current level before lowering it, mirroring
                // increaseLevel.
                PlayerStatus.SkillPoints += _levelsCost[_levelsCurrent];
                _levelsCurrent--;
                PlayerStatus.UpdateUpgradeStatus();
                upgradeCurrent();
                return true;
            }
            return false;
        }

        /* 
         * Rewinds or forward the level back to applied level
         * Input is validated: 0 -> levelsAmount 
         */
        public void setLevel(int level)
        {
            // No skill points are spent or refunded here.
            _levelsCurrent = level;
            if (_levelsCurrent < 0)
                _levelsCurrent = 0;
            else if (_levelsCurrent >= levelsAmount)
                _levelsCurrent = levelsAmount;

            upgradeCurrent();
            PlayerStatus.UpdateUpgradeStatus();
        }

        protected abstract void upgradeCurrent();

        protected bool checkAvailableSkillPoints()
        {
            // Only valid below the top level; canIncrease checks that first.
            if (PlayerStatus.SkillPoints >= _levelsCost[_levelsCurrent + 1])
                return true;
            
            return false;
        }
    }
}
