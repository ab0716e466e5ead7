/*
 * Drives one half of a split enemy. The constructor zeroes the entity's velocity. After each base
 * update, the horizontal velocity is forced to -1 for the left side or 1 for the right.
 */
using Microsoft.Xna.Framework;
using BrabeVik.objects;
using System.Diagnostics;

namespace BrabeVik.ai
{
    public class Splitter_Split_AI : EnemyAI
    {
        bool leftSide = true;

        public Splitter_Split_AI(bool LeftSide, Color colorState, Color[] colorRange, Enemy entity = null, Path path = null) : base(colorState, colorRange, entity, path)
        {
            Debug.WriteLine("SPLITTER_SIDE_AI");
            this.leftSide = LeftSide;
            //just kill velocity I guess
            _entity.velocity.X = _entity.velocity.Y = 0;
        }

        public override void Update()
        {
           base.Update();
            _entity.velocity.X = leftSide
              ? -1
              : 1;
        }
    }
}
