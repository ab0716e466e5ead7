/*
 * Spawns child enemies from a parent enemy at fixed offsets on a timer, taking SpawnPoints in turn
 * and counting down MaxSpawns. Every spawn reuses one SpawnParameters object built from the
 * SpawnData. A single Update can spawn several enemies if more than one cooldown has built up.
 */
using System;
using dataClasses.levelStructure;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using BrabeVik.objects;

namespace BrabeVik.ai
{
    public class Spawner
    {
        public double SpawnCooldown
        {
            get { return spawnCooldown; }
            // Kept at 1 or more, so each pass of the spawn loop in Update uses up time and the
            // loop ends.
            set { spawnCooldown = (value < 1) ? 1 : value; }
        }

        public EnemyAI AI;

        public Point[] SpawnPoints = null;
        private int currentPoint = 0;
        /// <summary>
        /// -1 means no limit: counting down from a negative number never reaches 0, so only a
        /// positive start value limits spawns.
        /// </summary>
        public int MaxSpawns = -1;

        private double currentCooldown = 0;
        private double spawnCooldown = 100;

        private Enemy.SpawnParameters spawnParameters;

        public SpawnData spawnData = null;

        public Spawner(EnemyAI parentAI, SpawnData data)
        {
            AI = parentAI;
            spawnData = data;
            spawnParameters = new Enemy.SpawnParameters(data);
        }

        public void Update()
        {
            if (MaxSpawns == 0 || AI.Entity.world == null)
                return;

            currentCooldown += GameData.elapsedTime;

            // Example: with a cooldown of 100 and 250 built up, two enemies spawn and 50 carries
            // over.
            while (currentCooldown >= spawnCooldown) //spawn timer
            {
                currentCooldown -= spawnCooldown;

                spawnParameters.MaxX = spawnParameters.MinX = (int) AI.Entity.X + SpawnPoints[currentPoint].X;
                spawnParameters.MaxY = spawnParameters.MinY = (int) AI.Entity.Y + SpawnPoints[currentPoint].Y;

                // A spawn point outside x 100–1180 or y 0–720 ends the whole Update. The cooldown
                // is already taken off, so that spawn is dropped, and currentPoint does not move
                // on.
                if (spawnParameters.MinX < 100 || spawnParameters.MinX > 1180 || spawnParameters.MinY < 0 || spawnParameters.MinY > 720)
                    return;

                MaxSpawns--;

                Enemy e = Enemy.GenerateEnemy(spawnParameters);
                if (spawnParameters.TypePool[0] == 7)
                    DaldeRio.engineCore.sound.SoundManager.playSound("FX_inGame_bombs");

                if ((AI.Entity as Enemy).enemyType.Equals(Enemy.EnemyType.Bomber))
                {
                    // For a bomber parent, spawn point 1 sends the child off at π/4 and every
                    // other point at 3π/4.
                    e.AI.Path.currentAngle = (currentPoint == 1) ? (Math.PI / 2 - Math.PI / 4)
                                                                 : (Math.PI / 2 + Math.PI / 4);
                }

                // Projectile scores a hit as damage × HitValue, so these spawned enemies give no
                // score when hit.
                e.AI.HitValue = 0;

                AI.Entity.world.add(e);
                currentPoint = ++currentPoint % SpawnPoints.Length;
            }
        }
    }
}
