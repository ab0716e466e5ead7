/*
 * Draws a three-slot health display as a row of sprites, each showing either the full or the empty
 * frame from one sprite sheet. The constructor lays the slots out side by side. update re-picks
 * every slot's frame from PlayerStatus.HP each frame, and render draws the slots itself after the
 * base entity.
 */
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.utils;
using DaldeRio.engineCore;
using Microsoft.Xna.Framework.Graphics;


namespace BrabeVik.objects
{
    public class HealthBar : Entity
    {
        private const string _healthPath = "ui/hud/healthXML";
        private const string _healthFullKey = "HEALTH_FULL";
        private const string _healthEmptyKey = "HEALTH_EMPTY";

        private RenderObject[] _healthUnits;


        public HealthBar()
        {
            _healthUnits = new RenderObject[3];
            for (int i = 0; i < 3; i++)
            {
                _healthUnits[i] = new RenderObject(this);
                _healthUnits[i].useSpriteSheet(SpriteSheet.getSpriteSheet(_healthPath, _healthFullKey, AssetLoader.ContentType.XBOX_Resource));
                // Each slot's x offset is its index times the full sprite's width, so the slots
                // sit edge to edge.
                _healthUnits[i].X = i * _healthUnits[i].renderRect.Width;
            }
        }

        public override void update()
        {
            base.update();

            for (int i = 0; i < 3; i++)
            {
                // Slot i is full while HP exceeds i. With HP 2, slots 0 and 1 are full and slot 2
                // is empty. HP 0 or below empties all three, and HP above 3 still shows three full
                // slots.
                if (PlayerStatus.HP > i)
                    _healthUnits[i].useSpriteSheet(SpriteSheet.getSpriteSheet(_healthPath, _healthFullKey, AssetLoader.ContentType.XBOX_Resource));
                else
                    _healthUnits[i].useSpriteSheet(SpriteSheet.getSpriteSheet(_healthPath, _healthEmptyKey, AssetLoader.ContentType.XBOX_Resource));
            }
        }

        public override void render()
        {
            base.render();

            foreach (RenderObject rO in _healthUnits)
                rO.render();
        }
    }
}
