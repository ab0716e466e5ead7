using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;

namespace BrabeVik.objects.bosses
{
    /// <summary>
    /// A damageable part of a boss: an invisible box of the colour type that the matching bullets
    /// hit, kept at an offset from its boss. Projectiles and blasts that find it damage
    /// EnemyReference.
    /// </summary>
    public class HitArea : Entity
    {
        public Color color = Color.White;
        public float OffsetX;
        public float OffsetY;

        private Enemy _owner;
        private bool _follow;

        public Enemy EnemyReference { get { return _owner; } }

        /// <summary>
        /// With follow set, the area moves with its owner each update.
        /// </summary>
        public HitArea(Enemy owner, int width, int height, float offsetX, float offsetY, bool follow)
            : base(owner.X + offsetX, owner.Y + offsetY, null)
        {
            _owner = owner;
            _follow = follow;
            OffsetX = offsetX;
            OffsetY = offsetY;
            setHitbox(width, height);
            Visible = false;
        }

        public override void update()
        {
            base.update();
            if (_follow)
            {
                X = _owner.X + OffsetX;
                Y = _owner.Y + OffsetY;
            }
        }
    }
}
