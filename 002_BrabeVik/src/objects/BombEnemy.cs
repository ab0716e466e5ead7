/*
 * Builds and draws bomb enemies. GenerateBomb picks level, position, loadout, colours and path
 * from spawn pools in the same way as Enemy.GenerateEnemy, but always fixes the type to Bomb. Each
 * bomb also carries an indicator sprite. The indicator is reset when the bomb joins the world,
 * recoloured from the AI's colour state on every update and drawn after the body.
 */
using BrabeVik.effects;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore;
using Microsoft.Xna.Framework.Graphics;
using dataClasses.levelStructure;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.utils;
using BrabeVik.ai;

namespace BrabeVik.objects
{
    public class BombEnemy : Enemy
    {
        RenderObject BombIndicator;

        public static Enemy GenerateBomb(SpawnParameters data)
        {
            
            // Level and loadout are drawn uniformly from their pools. Random.Next(min, max) never
            // returns max, but returns min when both bounds are equal.
            uint level = data.LevelPool[Utils.random.Next(data.LevelPool.Length)];
            float posx = Utils.random.Next(data.MinX, data.MaxX);
            float posy = Utils.random.Next(data.MinY, data.MaxY);

            if (data.TypePool[0] == (int)EnemyType.Carrier || data.TypePool[0] == (int)EnemyType.Bomber)
            {
                posx = Utils.random.NextDouble() < 0.5 ? -150 : 1430;
                posy = 120;
            }

            uint loadout = (uint)(data.LoadoutPool.Length > 0 ? data.LoadoutPool[Utils.random.Next(data.LoadoutPool.Length)] : 0);

            Color color = GameData.ColorRef[data.ColorPool[Utils.random.Next(data.ColorPool.Length)]];

            // The range holds the first pool colours in pool order, at most four, rather than a
            // random pick.
            Color[] colorRange = (data.ColorPool.Length > 4) ? new Color[4] : new Color[data.ColorPool.Length];
            for (int i = 0; i < colorRange.Length; i++)
                colorRange[i] = GameData.ColorRef[data.ColorPool[i]];


            LoadoutInfo info = GameData.GetLoadoutInfo(EnemyType.Bomb, level, loadout);
            GraphicData graphicData = GameData.GetGraphicData(info.GraphicConfiguration);

            // The chosen point becomes the top-left corner by subtracting half the graphic size,
            // while the path still starts from the centre. With width 40 and posx 200, the bomb
            // sits at 180 and its path starts at 200.
            posx -= graphicData.Width / 2;
            posy -= graphicData.Height / 2;

            Path path;
            if (data.PathPool.Length > 0)
            {
                path = new Path(posx + graphicData.Width / 2, posy + graphicData.Height / 2, data.PathPool[Utils.random.Next(data.PathPool.Length)]);
                path.setAngleToNode(posx + graphicData.Width / 2, posy + graphicData.Height / 2);
            }
            else
                path = null;

            Enemy enemy = Level.Instance.create(typeof(BombEnemy), false) as Enemy;
            enemy.setupEnemy(EnemyType.Bomb, level, color, colorRange, posx, posy, path, loadout);

            // setSpawner handles only Carrier and Bomber, so for a Bomb it returns without
            // attaching anything.
            setSpawner(enemy);

            Level.Instance.EnemyAdded();
            return enemy;
        }

        public BombEnemy()
        {
            BombIndicator = new RenderObject(this);
            BombIndicator.useSpriteSheet(SpriteSheet.getSpriteSheet(@"effects/BombsXML", "e_bomb_i", AssetLoader.ContentType.PlayerSprite));
            BombIndicator.color = Color.White;
            BombIndicator.X = 19;
            BombIndicator.Y = 33;
        }

        public override void added()
        {
            base.added();
            BombIndicator.reset();
        }

        public override void update()
        {
            base.update();
            // Runs after base.update, so the indicator shows the colour the AI set during this
            // frame.
            BombIndicator.color = _ai.ColorState;
        }

        public override void render()
        {
            base.render();
            BombIndicator.render(null);
        }
    }
}
