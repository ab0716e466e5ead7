/*
 * Enemy behaviour that splits its ship in two: when the entity's bottom edge reaches breakY, it
 * spawns a Splitter with loadout 1 at the parent's left edge and one with loadout 2 aligned to its
 * right edge, then removes the parent. Both spawn descriptions are built once in the constructor,
 * with the parent's enemy level or 0 without an entity, a fixed pool of four colors and a
 * zero-size position range. Only the positions are filled in at split time.
 */
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using DaldeRio.engineCore.sound;

namespace BrabeVik.ai
{
    public class SplitterAI : EnemyAI
    {

        /// <summary>
        /// Once set, the entity is removed on this and every later Update.
        /// </summary>
        bool dieNextUpdate = false;
        public int breakY = 250;

        BrabeVik.objects.Enemy.SpawnParameters LeftData, RightData;


        public SplitterAI(Color colorState, Color[] colorRange, BrabeVik.objects.Enemy entity = null, Path path = null) : base(colorState, colorRange, entity, path)
        {
            breakY = 250;

            dataClasses.levelStructure.SpawnData d = new dataClasses.levelStructure.SpawnData()
            {
                TypePool = new int[] { (int)objects.Enemy.EnemyType.Splitter },
                LevelPool = new uint[] { entity != null ? entity.EnemyLevel : 0 },
                LoadoutPool = new int[] { 1 },
                ColorPool = new int[] { (int)GameData.ColorList.PINK, (int)GameData.ColorList.YELLOW, (int)GameData.ColorList.GREEN, (int)GameData.ColorList.PURPLE }
            };
            // The position range is collapsed here and overwritten with the parent's position at
            // split time.
            d.MinY = d.MaxY = d.MinX = d.MaxX = 0;
            d.PathPool = editor.Game3Editor.getPathFromData(d);
            LeftData = new objects.Enemy.SpawnParameters(d);

            d = new dataClasses.levelStructure.SpawnData()
            {
                TypePool = new int[] { (int)objects.Enemy.EnemyType.Splitter },
                LevelPool = new uint[] { entity != null ? entity.EnemyLevel : 0 },
                LoadoutPool = new int[] { 2 },
                ColorPool = new int[] { (int)GameData.ColorList.PINK, (int)GameData.ColorList.YELLOW, (int)GameData.ColorList.GREEN, (int)GameData.ColorList.PURPLE }
            };
            d.MinY = d.MaxY = d.MinX = d.MaxX = 0;
            d.PathPool = editor.Game3Editor.getPathFromData(d);
            RightData = new objects.Enemy.SpawnParameters(d);



        }

        public override void Update()
        {
            if (_entity.bottom >= breakY)
            {

                // The left child gets the parent's top-left corner as its exact spawn point.
                LeftData.MaxX = LeftData.MinX = (int)_entity.X;
                LeftData.MaxY = LeftData.MinY = (int)_entity.Y;
                _entity.world.add(objects.Enemy.GenerateEnemy(LeftData));

                // Lines up the right child's right edge with the parent's: a parent at X 100 with
                // width 80 and a loadout-2 graphic 30 wide spawns the child at 150.
                RightData.MaxX = RightData.MinX = (int)_entity.X + (int)_entity.Width - GameData.GetGraphicData(GameData.GetLoadoutInfo(objects.Enemy.EnemyType.Splitter, ((_entity as objects.Enemy).EnemyLevel), 2).GraphicConfiguration).Width;
                RightData.MaxY = RightData.MinY = (int)_entity.Y;
                _entity.world.add(objects.Enemy.GenerateEnemy(RightData));

                // Play Sound
                SoundManager.playSound("FX_inGame_shipSplitter");


                dieNextUpdate = true;
            }

            if (dieNextUpdate)
                _entity.world.remove(_entity);


            // The base update still runs on the frame the entity is removed.
            base.Update();
        }

    }
}
