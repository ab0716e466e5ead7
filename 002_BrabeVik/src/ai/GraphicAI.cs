/*
 * Enemy AI that scores nothing when hit and removes its entity from the world once a countdown
 * from 1000 reaches zero. The countdown starts only after the path completes, or at once when
 * there is no path.
 */
using System;
using BrabeVik.objects;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;

namespace BrabeVik.ai
{
    class GraphicAI : EnemyAI
    {
        private bool useTimer = false;
        private double time = 1000;
        public GraphicAI(Color colorState, Color[] colorRange, EntityBase entity = null, Path path = null) : base(colorState,colorRange, entity, path) { HitValue = 0; }

        public override void PathComplete(object sender, EventArgs e)
        {
            useTimer = true;
            base.PathComplete(sender, e);
        }


        public override void Update()
        {
            base.Update();
            // With no entity the countdown never advances.
            if (_entity == null) return;
            if(useTimer || _path == null)
                time -= GameData.elapsedTime;
            if (time <= 0)
                _entity.world.remove(_entity);
        }
    }
}
