/*
 * Schedules the enemy spawns of one wave in a level. A Wave holds SubWaves, and each SubWave is a
 * time offset plus a set of spawn parameters. initializeWave sorts them by time and restarts the
 * clock. It is either called from outside, or run by update once useTime is set and the
 * accumulated time reaches waveOnTime. After that, each update spawns the earliest due SubWave
 * into the level and drops it from the list. The wave completes when the list is empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.input;

namespace BrabeVik.objects
{
    class Wave
    {
        private Level _level;

        protected bool useTime = false;
        private double _waveOnTime = 0;
        public double waveOnTime { get { return _waveOnTime; } }

        private bool active = false;
        private bool _initialized = false;
        public bool initialized { get { return _initialized; } }

        private bool _waveComplete = false;
        public bool waveComplete { get { return _waveComplete; } }

        private double waveTime = 0;

        private List<SubWave> subWaves = new List<SubWave>();

        public Wave(Level level, double waveOnTime, List<SubWave> Waves = null)
        {
            _level = level;
            _waveOnTime = waveOnTime;
            // The caller's list is kept by reference, not copied, and SubWaves are removed from it
            // as they spawn.
            if (Waves != null) subWaves = Waves;
        }

        public void addSubWave(SubWave wave)
        {
            this.subWaves.Add(wave);
        }

        public virtual void update()
        {
            // Time builds up even before initialization, which is what lets the useTime check
            // below fire. initializeWave then resets it to zero, so SubWave times count from the
            // wave's start.
            waveTime += GameData.elapsedTime;

            if (!_initialized && useTime && waveTime >= waveOnTime) initializeWave();

            if (!active) return;

            if (subWaves.Count > 0)
            {
                // At most one SubWave spawns per update, so two with the same time spawn on
                // consecutive updates.
                if (waveTime >= subWaves[0].time)
                {
                    createWave(subWaves[0]);
                    subWaves.RemoveAt(0);
                }
            }
            else Complete();
        }

        protected virtual void Complete()
        {
            active = false;
            _waveComplete = true;
        }

        protected virtual void createWave(SubWave subWave)
        {
            foreach (Enemy.SpawnParameters spawn in subWave.spawns)
            {

                _level.add(Enemy.GenerateEnemy(spawn));

            }
        }

        public virtual void initializeWave()
        {
            orderWaves();
            // An empty wave completes at once and tells the level an enemy was removed.
            if (subWaves.Count == 0) { Complete(); _level.EnemyRemoved(); }
            active = true;
            _initialized = true;
            waveTime = 0;
        }

        protected virtual void orderWaves()
        {
            subWaves.Sort((x, y) => x.time.CompareTo(y.time));
        }
    }

    class SubWave
    {
        /// <summary>
        /// Measured in the same units as GameData.elapsedTime, counted from initializeWave.
        /// </summary>
        public double time;
        public Enemy.SpawnParameters[] spawns;

        public SubWave(double Time, Enemy.SpawnParameters[] Spawns)
        {
            time = Time;
            spawns = Spawns;
        }
    }
}
