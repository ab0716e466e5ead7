/*
 * An in-game wave editor for the running level. begin pulls the level's LevelData from
 * Level.Instance and shows one wave at a time as WaveEntity objects on a grid where height stands
 * for time and width for the playfield. Button handlers and the Insert and Delete keys change the
 * selected entity, which is held in the static currentEntity. Every move between waves goes
 * through loadWave, which calls commitData first to fold the shown entities back into data.Waves
 * before it clears and rebuilds them. SAVE writes data to XML and starts an external converter on
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore;
using DaldeRio.engineCore.objects;
using DaldeRio.editor;
using DaldeRio.engineCore.utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DaldeRio.engineCore.input;
using BrabeVik.objects;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using dataClasses.levelStructure;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace BrabeVik.editor
{
    /// <summary>
    /// Each public upper-case method is handed to a SloppyButton as its click action, so a handler
    /// carries no arguments and works from the shared editor state. Most handlers act on
    /// currentEntity and return at once when nothing is selected.
    /// </summary>
    public class Game3Editor : Editor
    {
        Text levelTitle;
        Text WaveNumber;
        /// <summary>
        /// The selected spawn. It is static, so code holding no editor reference can still read it.
        /// A click on an entity or a call to ADD_ENEMY sets it.
        /// </summary>
        public static WaveEntity currentEntity = null;

        /// <summary>
        /// Level data taken from Level.Instance in begin. Waves are edited in this object in place,
        /// and SAVE serialises the whole object.
        /// </summary>
        LevelData data;
        int currentWave = -1; //-1 = no wave, 0 = first wave

        //CURRENT ENTITY INFO
        Text currentType;
        Text currentTier;
        Text currentColor;
        Text currentPath;
        Text currentLoadout;

        /// <summary>
        /// Entities of the wave on screen. commitData rebuilds the current WaveData from this list
        /// alone, so an entity that was added to the scene but not to this list would not be saved.
        /// </summary>
        List<WaveEntity> waveEntities = new List<WaveEntity>();
        /// <summary>
        /// The twenty loadout buttons in creation order. A button's index in this list is the
        /// loadout number that LOADOUT stores.
        /// </summary>
        List<SloppyButton> loadoutButtons = new List<SloppyButton>();
        int scroll = 0;

        /// <summary>
        /// Builds the whole fixed layout. There are wave controls in the right panel, a grid of
        /// enemy type by tier buttons, a colour row, two rows of loadout buttons and the labels of
        /// the info panel. Labels are separate Text objects placed a few pixels off their buttons.
        /// </summary>
        public Game3Editor()
            : base()
        {
            
            // Kept in fields because begin and loadWave rewrite their text. They are added to the
            // scene further down.
            levelTitle = new Text(1080, 50, "", "drawDebug");
            WaveNumber = new Text(1080, 80, "", "drawDebug");

            add(new Text(1122, 79, "+", "drawDebug"));
            add(new SloppyButton(ADD_WAVE, null, 1110, 75));
            add(new Text(1162, 79, "-", "drawDebug"));
            add(new SloppyButton(REMOVE_WAVE, null, 1150, 75));

            add(new Text(1020, 120, "NEXT WAVE", "drawDebug"));
            add(new SloppyButton(NEXT_WAVE, null, 1110, 115));
            add(new Text(1020, 160, "PREV WAVE", "drawDebug"));
            add(new SloppyButton(PREV_WAVE, null, 1110, 155));


            add(new Text(872, 24, "+", "drawDebug"));
            add(new SloppyButton(ADD_ENEMY, null, 860, 20));
            add(new Text(912, 24, "-", "drawDebug"));
            add(new SloppyButton(REMOVE_ENEMY, null, 900, 20));
            // Origin of the type grid. Each type is a column 40 px wide and each tier a row 40 px
            // tall, so the SINE tier 3 button sits at (640, 272).
            int x = 600;
            int y = 192;

            add(new Text(x - 60, y + 3, "TIER 1", "drawDebug"));
            add(new Text(x - 60, y + 43, "TIER 2", "drawDebug"));
            add(new Text(x - 60, y + 83, "TIER 3", "drawDebug"));

            // The header is turned by -1.04 radians, about -60 degrees, so that long type names
            // fit above a 40 px column.
            add(new Text(x, y - 17, "STRAIGHT DOWN", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(BASIC_1, null, x, y));
            add(new SloppyButton(BASIC_2, null, x, y + 40));
            add(new SloppyButton(BASIC_3, null, x, y + 80));

            add(new Text(x + 40, y - 17, "SINE", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(SINE_1, null, x + 40, y));
            add(new SloppyButton(SINE_2, null, x + 40, y + 40));
            add(new SloppyButton(SINE_3, null, x + 40, y + 80));

            add(new Text(x + 80, y - 17, "BOMBER", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(BOMBER_1, null, x + 80, y));
            add(new SloppyButton(BOMBER_2, null, x + 80, y + 40));
            add(new SloppyButton(BOMBER_3, null, x + 80, y + 80));

            add(new Text(x + 120, y - 17, "KAMIKAZE", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(KAMIKAZE_1, null, x + 120, y));
            add(new SloppyButton(KAMIKAZE_2, null, x + 120, y + 40));
            add(new SloppyButton(KAMIKAZE_3, null, x + 120, y + 80));

            add(new Text(x + 160, y - 17, "NODE", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(NODE_1, null, x + 160, y));
            add(new SloppyButton(NODE_2, null, x + 160, y + 40));
            add(new SloppyButton(NODE_3, null, x + 160, y + 80));

            add(new Text(x + 200, y - 17, "SPACE INVADER", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(SPACEINVADER_1, null, x + 200, y));
            add(new SloppyButton(SPACEINVADER_2, null, x + 200, y + 40));
            add(new SloppyButton(SPACEINVADER_3, null, x + 200, y + 80));

            add(new Text(x + 240, y - 17, "CARRIER", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(CARRIER_1, null, x + 240, y));
            add(new SloppyButton(CARRIER_2, null, x + 240, y + 40));
            add(new SloppyButton(CARRIER_3, null, x + 240, y + 80));

            add(new Text(x + 280, y - 17, "SPLITTER", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(SPLITTER_1, null, x + 280, y));
            add(new SloppyButton(SPLITTER_2, null, x + 280, y + 40));
            add(new SloppyButton(SPLITTER_3, null, x + 280, y + 80));

            // The bonus has a single button, and its handler always sets tier 0.
            add(new Text(x + 320, y - 17, "BONUS", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(BONUS, null, x + 320, y));

            // The three boss buttons differ by type (12, 13, 14), not by tier. Each sets tier 0.
            add(new Text(x + 360, y - 17, "BOSS", "drawDebug") { rotation = -1.04f });
            add(new SloppyButton(BOSS_1, null, x + 360, y));
            add(new SloppyButton(BOSS_2, null, x + 360, y + 40));
            add(new SloppyButton(BOSS_3, null, x + 360, y + 80));

            // Each colour button stores an index from 0 to 3 into ColorPool in R, B, G, Y order,
            // and that index is looked up in GameData.ColorRef.
            y = 320;
            add(new Text(x + 12, y + 4, "R", "drawDebug"));
            add(new SloppyButton(COLOR_R, null, x, y));
            add(new Text(x + 52, y + 4, "B", "drawDebug"));
            add(new SloppyButton(COLOR_B, null, x + 40, y));
            add(new Text(x + 92, y + 4, "G", "drawDebug"));
            add(new SloppyButton(COLOR_G, null, x + 80, y));
            add(new Text(x + 132, y + 4, "Y", "drawDebug"));
            add(new SloppyButton(COLOR_Y, null, x + 120, y));

            x = 560;
            y = 450;
            // The pre-increment makes i run from 0 to 9. For i = 3 the button sits at x 680 and
            // its label "3" at x 692.
            for (int i = -1; ++i < 10; )
            {
                add(new Text(x + 12 + 40 * i, y + 4, "" + i, "drawDebug"));
                loadoutButtons.Add(new SloppyButton(LOADOUT, null, x + 40 * i, y));
                add(loadoutButtons.Last());
            }
            y = 490;
            for (int i = -1; ++i < 10; )
            {
                // The second row holds loadouts 10 to 19. Its labels sit 6 px in rather than 12
                // because two digits are wider. Since this row is appended after the first, list
                // index and label still match.
                add(new Text(x + 6 + 40 * i, y + 4, "" + (i + 10), "drawDebug"));
                loadoutButtons.Add(new SloppyButton(LOADOUT, null, x + 40 * i, y));
                add(loadoutButtons.Last());
            }

            add(new Text(1020, 50, "TITLE:", "drawDebug"));
            add(new Text(1020, 80, "WAVE:", "drawDebug"));

            add(new Text(1200, 10, "SAVE", "drawDebug"));
            add(new SloppyButton(SAVE, null, 1240, 8));
            add(levelTitle);
            add(WaveNumber);

            // The info panel sits under the divider that render draws at y 200.
            add(new Text(1020, 200, "ENEMY INFORMATION", "drawDebug"));
            add(new Text(1010, 250, "TYPE: ", "drawDebug"));
            add(new Text(1010, 280, "TIER: ", "drawDebug"));
            add(new Text(1010, 310, "COLOR: ", "drawDebug"));
            add(new Text(1010, 340, "PATH: ", "drawDebug"));
            add(new Text(1010, 370, "LOADOUT: ", "drawDebug"));
            // These value fields are refreshed on every update from currentEntity, or blanked when
            // nothing is selected.
            currentType = new Text(1080, 250, "", "drawDebug");
            add(currentType);
            currentTier = new Text(1080, 280, "", "drawDebug");
            add(currentTier);
            currentColor = new Text(1080, 310, "", "drawDebug");
            add(currentColor);
            currentPath = new Text(1080, 340, "", "drawDebug");
            add(currentPath);
            currentLoadout = new Text(1080, 370, "", "drawDebug");
            add(currentLoadout);
        }

        /// <summary>
        /// All twenty loadout buttons share this handler. It finds which button was clicked by
        /// testing the mouse against each one in turn, and the first hit's index becomes the
        /// loadout. For example, the third button of the second row gives c = 12 and LoadoutPool =
        /// { 12 }.
        /// </summary>
        public void LOADOUT()
        {
            // This reads TypePool[0], so the selected entity must have at least one type entry.
            // The splitter handlers also reset the loadout to 0, and this guard keeps it there.
            if (currentEntity == null || currentEntity.data.TypePool[0] == 8) return; //don't let them modify splitters

            int c = -1;
            // c starts at -1, so the scan covers indices 0 to Count-1. When no button is under the
            // mouse, c ends equal to Count.
            while(++c < loadoutButtons.Count)
                if (loadoutButtons[c].collidePoint(loadoutButtons[c].X, loadoutButtons[c].Y, GameInput.mouseX, GameInput.mouseY))
                    break;
            if (c == loadoutButtons.Count) return;

            // The pool is replaced by a single entry, so the value is always one of 0 to 19.
            currentEntity.data.LoadoutPool = new[] { c };

            // The bonus path runs right to left for loadout 1 and left to right otherwise, so
            // PathPool has to be rebuilt here. update moves spawnX to match on the next frame.
            if (currentEntity.data.TypePool[0] == 11) currentEntity.data.PathPool = getPathFromData(currentEntity.data); //recalculate the bonus path
        }

        /// <summary>
        /// The shown wave is committed first so its entities are kept. An empty wave is then
        /// appended and shown. SubWaveData is set to an empty array, not left unset, because
        /// loadWave loops over it.
        /// </summary>
        public void ADD_WAVE()
        {
            commitData();
            Array.Resize(ref data.Waves, data.Waves.Length + 1);
            data.Waves[data.Waves.Length - 1] = new WaveData();
            data.Waves[data.Waves.Length - 1].SubWaveData = new SubWaveData[0];
            // The index is in range now, so loadWave loads it rather than calling back into
            // ADD_WAVE. That ends the recursion when loadWave created the first wave.
            loadWave(data.Waves.Length - 1);
        }

        /// <summary>
        /// Copies every wave except the current one into a new array. Worked example: with 3 waves
        /// and currentWave 2, d is [w0, w1], the index drops to 1, and wave 1 is shown.
        /// </summary>
        public void REMOVE_WAVE()
        {
            // Returns when no wave is shown or the index is past the end, for example before begin
            // has loaded anything.
            if (currentWave == -1 || data.Waves.Length <= currentWave) return;

            WaveData[] d;
            int newSize = data.Waves.Length - 1;
            if (newSize < 0) newSize = 0;
            d = new WaveData[newSize];

            if (data.Waves.Length > 1)
            {
                // a walks every source index and b counts the waves copied, so only the current
                // wave is left out.
                int a = -1, b = 0;
                while (++a < data.Waves.Length)
                {
                    if (a == currentWave) continue;
                    else d[b++] = data.Waves[a];
                }
            }
            else
            {
                // When the last remaining wave is removed, one empty wave takes its place. The
                // level therefore keeps at least one wave.
                d = new WaveData[1];
                d[0] = new WaveData() { SubWaveData = new SubWaveData[0] };
            }

            data.Waves = d;
            // Pulls the index back inside the shorter array, and never below 0.
            if (currentWave >= data.Waves.Length) currentWave--;
            if (currentWave < 0) currentWave = 0;
            // overwrite is true because the entities on screen belong to the deleted wave.
            // Committing them would write them over the wave now at this index.
            loadWave(currentWave, true);
        }

        /// <summary>
        /// loadWave ignores an index past the end unless there are no waves at all. On the last
        /// wave this does nothing, and new waves come only from ADD_WAVE.
        /// </summary>
        public void NEXT_WAVE()
        {
            loadWave(currentWave + 1);
        }

        public void PREV_WAVE()
        {
            // From wave 0 this asks for -1, which loadWave ignores.
            loadWave(currentWave - 1);
        }

        /// <summary>
        /// Commits the shown wave, then writes the whole level to XML in the working directory. The
        /// file name is the last '/'-separated part of CurrentLevelPath, so "levels/level3" gives
        /// "level3_IN.xml". The converter is then started with that id as its argument, and the
        /// method does not wait for it.
        /// </summary>
        public void SAVE()
        {
            commitData();

            string levelID = GameData.CurrentLevelPath.Split('/').Last();

            // FileMode.Create truncates any earlier file of the same name.
            var fw = File.Open(levelID + "_IN.xml", FileMode.Create);
            XmlSerializer x = new XmlSerializer(typeof(LevelData));
            x.Serialize(fw, data);
            // The stream is closed before the converter starts, so the converter sees the whole
            // serialised file.
            fw.Close();

            Process p = new Process();
            // The converter is looked for first in the working directory and then at a fixed
            // relative path. If neither holds it, the XML stays written but is not converted.
            if (File.Exists(@"EditorConverter.exe")) //if file in the same folder
            {
                p.StartInfo.FileName = "EditorConverter.exe";
            }
            else if (File.Exists("../../../../../EditorConverter\\bin\\Debug\\EditorConverter.exe"))
            {
                p.StartInfo.FileName = "../../../../../EditorConverter\\bin\\Debug\\EditorConverter.exe";
            }
            else
            {
                Debug.WriteLine("CAN'T FIND CONVERTER!");
                return;
            }
                // The working directory is set to the editor's own, so the converter runs where
                // the XML was written.
                p.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
            p.StartInfo.Arguments = levelID;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // ProcessWindowStyle.Hidden only applies when the process is started through the
            // shell. That is the default on .NET Framework but not on .NET Core and later.
            p.Start();
        }



        /// <summary>
        /// Draws the backdrop, panel dividers and time/space grid before base.render, so editor
        /// objects are drawn over it. The y 670 line is time zero.
        /// </summary>
        public override void render()
        {
            GameData.SPRITEBATCH.Draw(pixel, GameData.ACTIVEAREA, null, Color.DimGray, 0, Vector2.Zero, SpriteEffects.None, 1f);
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(1000, 0, 1, 720), Color.Black);
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(1000, 200, 280, 1), Color.Black);
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(0, 670, 1000, 1), Color.Black);

            int a = 670;
            // Horizontal lines go up from y 670 in steps of 1000 / timeCompression pixels, one
            // line per 1000 time units. If that were 4, lines fall at 670, 420 and 170. The cast
            // step must stay positive for the loop to end, which needs timeCompression no larger
            // than 1000.
            while (a > 0)
            {
                GameData.SPRITEBATCH.Draw(pixel, new Rectangle(95, a, (int)(1280f / WaveEntity.spaceCompression) + 10, 2), new Color(0, 0, 0, 40));
                a -= (int)(1000 / WaveEntity.timeCompression);
            }
            // Quarter, half and three-quarter marks across the 1280-wide playfield scaled by
            // spaceCompression. With spaceCompression 2 the edges are at x 100 and 740, and the
            // marks at 260, 420 and 580.
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(100 + (int)(1280f / WaveEntity.spaceCompression / 4), 0, 2, 675), new Color(0, 0, 0, 40));
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(100 + (int)(1280f / WaveEntity.spaceCompression / 2), 0, 2, 675), new Color(0, 0, 0, 40));
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(100 + (int)(1280f * 3f / WaveEntity.spaceCompression / 4), 0, 2, 675), new Color(0, 0, 0, 40));

            // The two solid lines mark the scaled playfield's left edge at x 100 and its right
            // edge.
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(100, 0, 1, 1280), Color.Black);
            GameData.SPRITEBATCH.Draw(pixel, new Rectangle(100 + (int)(1280f / WaveEntity.spaceCompression), 0, 1, 1280), Color.Black);
            base.render();
        }

        /// <summary>
        /// Keys held on the previous frame, used to spot the first frame of a new key press.
        /// </summary>
        Keys[] lastKeys = new Keys[0];
        /// <summary>
        /// Handles keys, then selection clicks, then refreshes the info panel, then runs
        /// base.update. A selection click returns early, so the rest of that frame's update is
        /// skipped.
        /// </summary>
        public override void update()
        {
            KeyboardState keyBoardState = Keyboard.GetState();
            var k = keyBoardState.GetPressedKeys();
            foreach (var key in k)
            {
                switch (key)
                {
                    // Delete is not edge-checked, so it fires on every frame it is held. After the
                    // first call the entity is gone from waveEntities and later calls return at
                    // REMOVE_ENEMY's guard.
                    case Keys.Delete:
                        REMOVE_ENEMY();
                        break;
                    case Keys.Insert:
                        // Insert fires only on the frame it goes down, so holding it adds one
                        // entity.
                        if(!lastKeys.Contains(key))
                        ADD_ENEMY();
                        break;

                    default:
                        break;
                }
            }
            lastKeys = k;

            // The first click on an entity only selects it. A click on the entity already selected
            // sets its dragging flag. Only the first entity hit in list order gets the click.
            foreach (WaveEntity e in waveEntities)
            {
                if (e.collidePoint(e.X, e.Y, GameInput.mouseX, GameInput.mouseY)
                    && GameInput.mouseLeftClick)
                {
                    // Every dragging flag is cleared and every entity dimmed to alpha 50, so at
                    // most one entity drags and only the clicked one shows at full alpha.
                    waveEntities.ForEach(x => x.dragging = false);
                    waveEntities.ForEach(x => x.renderObject.color.A = 50);
                    e.renderObject.color.A = 255;
                    if (currentEntity == e) e.dragging = true;
                    else currentEntity = e;
                    return;
                }
            }

            // Shows the first entry of each pool, or "NOT SET" when that pool is empty.
            if (currentEntity != null)
            {
                currentType.text = currentEntity.data.TypePool.Length > 0 ? currentEntity.data.TypePool[0].ToString() : "NOT SET";
                currentTier.text = currentEntity.data.LevelPool.Length > 0 ? currentEntity.data.LevelPool[0].ToString() : "NOT SET";
                currentColor.text = currentEntity.data.ColorPool.Length > 0 ? currentEntity.data.ColorPool[0].ToString() : "NOT SET";
                currentPath.text = currentEntity.data.PathPool.Length > 0 ? currentEntity.data.PathPool[0].Type.ToString() : "NOT SET";
                currentLoadout.text = currentEntity.data.LoadoutPool.Length > 0 ? currentEntity.data.LoadoutPool[0].ToString() : "NOT SET";

                // This reads TypePool[0] and, for a bonus, LoadoutPool[0] without a length check.
                // Because it runs every frame, a loadout change moves the bonus spawn on the next
                // frame.
                if (currentEntity.data.TypePool[0] == 11) //if loaded bonus, recalc coords
                {
                    // A bonus spawns on the right edge for loadout 1, and on the left edge for any
                    // other loadout, where its path starts.
                    currentEntity.spawnX = currentEntity.data.LoadoutPool[0] == 1 ? GameData.ACTIVEAREA.Right - 1 : GameData.ACTIVEAREA.Left;
                }
            }
            else
            {
                // Blank values stand for no selection.
                currentType.text = "";
                currentTier.text = "";
                currentColor.text = "";
                currentPath.text = "";
                currentLoadout.text = "";
            }

            base.update();
        }





        /// <summary>
        /// Turns an entity's type, TypePool[0], into a one-element path array. Each case sets a
        /// fixed path Type code, a node list and named properties whose values are stored as
        /// strings. Tier is read only for type 1, and there both branches are equal. Loadout is
        /// read only for type 11. Any other type, including 8 set by the splitter buttons and the
        /// boss types 12 to 14, takes the default branch, which matches type 0.
        /// </summary>
        public static PathData[] getPathFromData(SpawnData spawnData) //VERY VERY VERY IMPORTANT STUFF HERE!!! 
        {
            PathData PATH = new PathData();
            // c and e are used only by the kamikaze case.
            Vector2 c, e;

            switch (spawnData.TypePool[0])
            {
                case 0: //STRAIGHT
                    PATH.Type = 2;
                    PATH.Cycle = false;
                    PATH.Dir = 0;
                    PATH.Nodes = new NodeElement[0];
                    PATH.Properties = new[] { new Property { Name = "EY", Value = 800.ToString() } };
                    break;
                case 1: //SINE
                    PATH.Type = 4; //SINE
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    PATH.Nodes = new NodeElement[0];
                    // GetValue(0) returns a boxed element that is cast back to uint, LevelPool's
                    // element type. LevelPool must hold at least one entry, or the call throws.
                    if ((uint)spawnData.LevelPool.GetValue(0) == 0) //T1
                        PATH.Properties = new[]{
                            new Property(){Name="A", Value = 150.ToString()},
                            new Property(){Name="F", Value = 300.ToString()},
                            new Property(){Name="P", Value = 0.ToString()},
                            new Property(){Name="RT", Value = 10.ToString()},
                        };
                    else
                        PATH.Properties = new[]{
                            new Property(){Name="A", Value = 150.ToString()},
                            new Property(){Name="F", Value = 300.ToString()},
                            new Property(){Name="P", Value = 0.ToString()},
                            new Property(){Name="RT", Value = 10.ToString()},
                        }; //SAME FOR NOW
                    break;
                case 2: //BOMBER
                    PATH.Type = 0;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    // A fixed two-node route along y 120, from x 250 to x 1030.
                    PATH.Nodes = new[]{
                        new NodeElement(){ X = 250, Y = 120},
                        new NodeElement(){ X = 1030, Y = 120}
                    };
                    PATH.Properties = new Property[0];
                    break;
                case 3: //KAMIKAZE
                    PATH.Type = 0;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    // Random.Next excludes its upper bound, so both points fall within x 150–1129
                    // and y 100–599. Each call rolls a new route, so pressing a kamikaze button
                    // again changes the path.
                    c = new Vector2(Utils.random.Next(150, 1130), Utils.random.Next(100, 600));
                    e = new Vector2(Utils.random.Next(150, 1130), Utils.random.Next(100, 600));
                    // e is re-rolled until it is at least 300 px from c. The start c stays fixed.
                    while (Vector2.Distance(c, e) < 300f)
                    {
                        e = new Vector2(Utils.random.Next(150, 1130), Utils.random.Next(100, 600));
                    }
                    // The third node keeps e's X and moves Y to 1000, a straight drop from e.
                    PATH.Nodes = new[]{
                        new NodeElement(){ X = c.X, Y = c.Y},
                        new NodeElement(){ X = e.X, Y = e.Y},
                        new NodeElement(){ X = e.X, Y = 1000}
                    };
                    PATH.Properties = new Property[0];
                    break;
                case 4: //NODE
                    PATH.Type = 0;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    // The node type gets no nodes and no properties here.
                    PATH.Nodes = new NodeElement[0];
                    PATH.Properties = new Property[0];
                    break;
                case 5: //SPACE INVADER
                    PATH.Type = 10;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    PATH.Nodes = new NodeElement[0];
                    PATH.Properties = new[]
                    {
                        new Property(){Name="TMin", Value = 100.ToString()},
                        new Property(){Name="TMax", Value = 100.ToString()},
                        new Property(){Name="SMin", Value = 200.ToString()},
                        new Property(){Name="S", Value = 200.ToString()},
                        new Property(){Name="Pad", Value = 50.ToString()},
                    };
                    break;
                case 6: //CARRIER
                    PATH.Type = 0;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    // Same shape as the bomber route but wider, from x 150 to x 1130 along y 120.
                    PATH.Nodes = new[]{
                        new NodeElement(){ X = 150, Y = 120},
                        new NodeElement(){ X = 1130, Y = 120}
                    };
                    PATH.Properties = new Property[0];
                    break;
                case 7: //SPLITTER
                    PATH.Type = 2;
                    PATH.Cycle = false;
                    PATH.Dir = 0;
                    PATH.Nodes = new NodeElement[0];
                    PATH.Properties = new[] { new Property { Name = "EY", Value = 800.ToString() } };
                    break;
                case 11: //BONUS
                    PATH.Type = 0;
                    PATH.Dir = 0;
                    PATH.Cycle = false;
                    // Loadout 1 starts at the active area's last right column and heads for x
                    // -9999. Any other loadout starts at the left edge and heads for x 9999. Both
                    // starts match the spawnX that update and ADD_ENEMY set.
                    switch (spawnData.LoadoutPool[0])
                    {
                        case 1:
                            PATH.Nodes = new[]{
                                new NodeElement(){ X = GameData.ACTIVEAREA.Right - 1, Y = 150},
                                new NodeElement(){ X = -9999, Y = 150}
                            };
                            break;
                        case 0:
                        default:
                            PATH.Nodes = new[]{
                                new NodeElement(){ X = GameData.ACTIVEAREA.Left, Y = 150},
                                new NodeElement(){ X = 9999, Y = 150}
                            };
                            break;
                    }
                    PATH.Properties = new Property[0];
                    break;
                default:
                    PATH.Type = 2;
                    PATH.Cycle = false;
                    PATH.Dir = 0;
                    PATH.Nodes = new NodeElement[0];
                    PATH.Properties = new[] { new Property { Name = "EY", Value = 800.ToString() } };
                    break;
            }

            // The result always holds exactly one path.
            return new[] { PATH };
        }











        /// <summary>
        /// Adds a new entity to the shown wave and selects it. With a selection, the new entity
        /// copies the first entry of each of its pools into new arrays, so repeated Insert presses
        /// make copies of that enemy. With no selection, it starts as type 0, tier 0, loadout 0, no
        /// colour and no path.
        /// </summary>
        public void ADD_ENEMY()
        {
            waveEntities.ForEach(x => x.dragging = false);
            waveEntities.ForEach(x => x.renderObject.color.A = 50);
            WaveEntity e = new WaveEntity();
            e.data = new SpawnData();
            if (currentEntity != null && currentEntity.data != null)
            {
                e.data.ColorPool = currentEntity.data.ColorPool.Length > 0 ? new[] { currentEntity.data.ColorPool[0] } : new int[0];
                e.data.LevelPool = currentEntity.data.LevelPool.Length > 0 ? new[] { currentEntity.data.LevelPool[0] } : new uint[0];
                e.data.LoadoutPool = currentEntity.data.LoadoutPool.Length > 0 ? new[] { currentEntity.data.LoadoutPool[0] } : new int[0];
                e.data.PathPool = currentEntity.data.PathPool.Length > 0 ? new[] { currentEntity.data.PathPool[0] } : new PathData[0];
                e.data.TypePool = currentEntity.data.TypePool.Length > 0 ? new[] { currentEntity.data.TypePool[0] } : new int[0];
            }
            else
            {
                e.data.ColorPool = new int[0];
                e.data.LevelPool = new uint[] { 0 };
                e.data.LoadoutPool = new int[] { 0 };
                e.data.PathPool = new PathData[0];
                e.data.TypePool = new[] { 0 };
            }

            currentEntity = e;
            // These defaults apply before any type-specific change, so a bonus later overrides
            // spawnX.
            currentEntity.time = -1000; //DEFAULT VALUES
            currentEntity.spawnX = 0;
            currentEntity.layer = 0;
            currentEntity.renderObject.useStill(AssetLoader.Load<Texture2D>("editor/waveEntity"));
            // With no colour set the sprite is white, otherwise the ColorRef entry for the index.
            currentEntity.renderObject.color = currentEntity.data.ColorPool.Length > 0 ? GameData.ColorRef[currentEntity.data.ColorPool[0]] : Color.White;
            // Reads TypePool[0] and LevelPool[0], so both pools must hold an entry by this point.
            setVisualsFromData(currentEntity);

            // A copied kamikaze gets a freshly rolled route rather than the one it copied.
            if (e.data.TypePool[0] == 3)
            {
                e.data.PathPool = getPathFromData(e.data);
            }
            else if (e.data.TypePool[0] == 11) //bonus
            {
                // For a bonus, the spawn X is the active area's right edge for loadout 1 and its
                // left edge otherwise, where its path starts. Y is fixed at 150.
                e.data.MinX = e.data.MaxX = e.data.LoadoutPool[0] == 1 ? GameData.ACTIVEAREA.Right - 1 : GameData.ACTIVEAREA.X;
                e.data.MinY = e.data.MaxY = 150;
                // spawnX is kept equal to MinX, because commitData writes spawnX back into MinX
                // and MaxX.
                currentEntity.spawnX = e.data.MinX;
            }

            // The entity goes into both the scene and waveEntities. Only the list is read by
            // commitData.
            this.add(currentEntity);
            waveEntities.Add(currentEntity);
        }

        /// <summary>
        /// Removes the selection from the scene and from the wave list. currentEntity still refers
        /// to it, but commitData no longer saves it.
        /// </summary>
        public void REMOVE_ENEMY()
        {
            if (currentEntity == null || !waveEntities.Contains(currentEntity)) return;
            this.remove(currentEntity);
            waveEntities.Remove(currentEntity);
        }

        /// <summary>
        /// Sets the body sprite from the type and the tier badge from the level. Both pools must be
        /// non-empty.
        /// </summary>
        public void setVisualsFromData(WaveEntity e)
        {
            e.renderObject.useStill(AssetLoader.Load<Texture2D>(getPlaceHolder(e.data.TypePool[0])));
            e.tier.useStill(AssetLoader.Load<Texture2D>(getTier(e.data.LevelPool[0])));
        }
        /// <summary>
        /// Level 1 maps to tier_2 and level 2 to tier_3. Level 0 and any other value map to tier_1.
        /// </summary>
        public string getTier(uint type = 0)
        {
            switch (type)
            {
                case 1:
                    return "editor/tier_2";
                case 2:
                    return "editor/tier_3";
                default:
                    return "editor/tier_1";
            }
        }
        /// <summary>
        /// Types 0, 7, 9, 10 and unlisted values share the plain sprite, and 12 to 14 share the
        /// boss sprite.
        /// </summary>
        public string getPlaceHolder(int type = 0)
        {
            switch (type)
            {
                case 0:
                    return "editor/waveEntity";
                case 1:
                    return "editor/waveEntity_sine";
                case 2:
                    return "editor/waveEntity_bomber";
                case 3:
                    return "editor/waveEntity_kamikaze";
                case 4:
                    return "editor/waveEntity_node";
                case 5:
                    return "editor/waveEntity_invader";
                case 6:
                    return "editor/waveEntity_carrier";
                case 7:
                    return "editor/waveEntity";
                case 8:
                    return "editor/waveEntity_splitter";
                case 9:
                    return "editor/waveEntity";
                case 10:
                    return "editor/waveEntity";
                case 11:
                    return "editor/waveEntity_bonus";
                case 12:
                case 13:
                case 14: 
                    return "editor/waveEntity_boss";
                default:
                    return "editor/waveEntity";
            }
        }

        /// <summary>
        /// The four colour handlers differ only in the index stored. Setting the colour takes the
        /// ColorRef alpha, so the dimmed or highlighted alpha from selection is replaced until the
        /// next click.
        /// </summary>
        public void COLOR_R()
        {
            if (currentEntity == null) return;
            currentEntity.data.ColorPool = new[] { 0 };
            currentEntity.renderObject.color = GameData.ColorRef[currentEntity.data.ColorPool[0]];
        }
        public void COLOR_B()
        {
            if (currentEntity == null) return;
            currentEntity.data.ColorPool = new[] { 1 };
            currentEntity.renderObject.color = GameData.ColorRef[currentEntity.data.ColorPool[0]];
        }
        public void COLOR_G()
        {
            if (currentEntity == null) return;
            currentEntity.data.ColorPool = new[] { 2 };
            currentEntity.renderObject.color = GameData.ColorRef[currentEntity.data.ColorPool[0]];
        }
        public void COLOR_Y()
        {
            if (currentEntity == null) return;
            currentEntity.data.ColorPool = new[] { 3 };
            currentEntity.renderObject.color = GameData.ColorRef[currentEntity.data.ColorPool[0]];
        }

        /// <summary>
        /// Every type/tier handler follows the same order. Type and tier are set first, because
        /// getPathFromData and setVisualsFromData read them. The path is rebuilt next, and the
        /// sprites refreshed last. Loadout and colour are left as they were.
        /// </summary>
        public void BASIC_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 0 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BASIC_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 0 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BASIC_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 0 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SINE_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 1 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SINE_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 1 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SINE_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 1 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPACEINVADER_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 5 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPACEINVADER_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 5 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPACEINVADER_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 5 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void NODE_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 4 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void NODE_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 4 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void NODE_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 4 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void KAMIKAZE_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 3 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void KAMIKAZE_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 3 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void KAMIKAZE_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 3 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BOMBER_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 2 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BOMBER_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 2 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BOMBER_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 2 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void CARRIER_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 6 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void CARRIER_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 6 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void CARRIER_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 6 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPLITTER_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 8 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            // Splitters are reset to loadout 0, and LOADOUT refuses to change it afterwards.
            currentEntity.data.LoadoutPool = new[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPLITTER_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 8 };
            currentEntity.data.LevelPool = new uint[] { 1 };
            currentEntity.data.LoadoutPool = new[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void SPLITTER_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 8 };
            currentEntity.data.LevelPool = new uint[] { 2 };
            currentEntity.data.LoadoutPool = new[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        /// <summary>
        /// Loadout is kept, so the bonus path follows whatever loadout the entity already has.
        /// </summary>
        public void BONUS()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 11 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        /// <summary>
        /// Each boss button sets its own type, 12, 13 or 14, and getPlaceHolder gives all three the
        /// same sprite.
        /// </summary>
        public void BOSS_1()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 12 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BOSS_2()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 13 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        public void BOSS_3()
        {
            if (currentEntity == null) return;
            currentEntity.data.TypePool = new[] { 14 };
            currentEntity.data.LevelPool = new uint[] { 0 };
            currentEntity.data.PathPool = getPathFromData(currentEntity.data);
            setVisualsFromData(currentEntity);
        }
        /// <summary>
        /// Starts an editing session. The mouse is shown, Level.Instance.active is cleared until
        /// end, the level data is fetched and wave 0 is shown. On the first run currentWave is -1,
        /// so loadWave's commit does nothing.
        /// </summary>
        public override void begin()
        {
            base.begin();
            MainGame.instance.IsMouseVisible = true;
            Level.Instance.active = false;
            data = Level.Instance.GetLevelData();
            levelTitle.text = data.LevelTitle;
            loadWave();
        }
        /// <summary>
        /// Reverses begin's mouse and level flags.
        /// </summary>
        public override void end()
        {
            base.end();
            MainGame.instance.IsMouseVisible = false;
            Level.Instance.active = true;
        }

        /// <summary>
        /// An index outside the wave array is ignored, except when there are no waves at all; then
        /// ADD_WAVE creates wave 0 and shows it. For a valid index it commits the shown wave unless
        /// overwrite is set, clears the scene, and builds one entity per SpawnData. Each entity
        /// gets its sub-wave's time and MinX as its spawn X.
        /// </summary>
        public void loadWave(int waveNum = 0, bool overwrite = false)
        {
            if (waveNum >= data.Waves.Length || waveNum < 0)
            {
                if (data.Waves.Length == 0)//IF NO DATA
                    ADD_WAVE();
            }
            else
            {
                // REMOVE_WAVE passes overwrite so the deleted wave's entities are not committed.
                if (!overwrite)
                    commitData();
                clearInfo();
                currentWave = waveNum;


                WaveNumber.text = waveNum.ToString();
                WaveData wave = data.Waves[waveNum];
                foreach (SubWaveData subWave in wave.SubWaveData)
                {
                    var time = subWave.SubWaveTime;
                    foreach (SpawnData spawn in subWave.SpawnData)
                    {
                        var e = new WaveEntity();
                        // The entity takes the wave's SpawnData as its data, so later edits and
                        // commitData work on that object.
                        e.data = spawn;
                        e.time = time;
                        e.spawnX = spawn.MinX;
                        e.layer = 0;
                        e.renderObject.useStill(AssetLoader.Load<Texture2D>("editor/waveEntity"));
                        e.renderObject.color = e.data.ColorPool.Length > 0 ? GameData.ColorRef[e.data.ColorPool[0]] : Color.White;
                        // Every loaded entity starts dimmed, so none looks selected until clicked.
                        e.renderObject.color.A = 50;
                        setVisualsFromData(e);
                        waveEntities.Add(e);
                        add(e);
                    }
                }
            }



        }

        /// <summary>
        /// Rebuilds the current wave from waveEntities alone. Entities with exactly equal times
        /// share a SubWaveData, and the groups are sorted by time. Entities at times 0, 500 and 0
        /// give two sub-waves: time 0 with two spawns, then time 500 with one. The result replaces
        /// data.Waves[currentWave] as a whole.
        /// </summary>
        private void commitData()
        {
            // Nothing is shown before the first loadWave, so there is nothing to commit.
            if (currentWave == -1) return;

            WaveData wave = new WaveData();
            List<SubWaveData> subData = new List<SubWaveData>();

            foreach (WaveEntity e in waveEntities)
            {
                var s = findSubWave(subData, e.time);
                if (s == null)
                {
                    s = new SubWaveData { SubWaveTime = e.time, SpawnData = new SpawnData[0] };
                    subData.Add(s);
                }
                // The spawn array grows by one per entity, and the new last slot receives this
                // entity's data.
                Array.Resize(ref s.SpawnData, s.SpawnData.Length + 1);
                s.SpawnData[s.SpawnData.Length - 1] = e.data;
                // X is pinned to spawnX as both minimum and maximum, so the spawn position is
                // exact rather than a range.
                s.SpawnData[s.SpawnData.Length - 1].MaxX = s.SpawnData[s.SpawnData.Length - 1].MinX = e.spawnX;
                // Every spawn gets Y -100 as both bounds, except a bonus, which gets 150 just
                // below to match its path's Y.
                s.SpawnData[s.SpawnData.Length - 1].MaxY = s.SpawnData[s.SpawnData.Length - 1].MinY = -100;
                if (e.data.TypePool[0] == 11) //IF BONUS
                {
                    s.SpawnData[s.SpawnData.Length - 1].MaxY = s.SpawnData[s.SpawnData.Length - 1].MinY = 150;
                }

            }

            // OrderBy is stable, so sub-waves with equal keys keep list order. Here the keys are
            // already distinct.
            wave.SubWaveData = subData.OrderBy(x => x.SubWaveTime).ToArray();
            // Grows the wave array when currentWave points past its end, so the store below stays
            // in range.
            if (data.Waves.Length <= currentWave) Array.Resize(ref data.Waves, currentWave + 1);
            data.Waves[currentWave] = wave;
        }

        /// <summary>
        /// A linear search by exact double equality that returns null when no sub-wave has the
        /// time. Only times that are bit-for-bit equal end up grouped.
        /// </summary>
        private SubWaveData findSubWave(List<SubWaveData> waveData, double time)
        {
            foreach (SubWaveData subWaveData in waveData)
            {
                if (subWaveData.SubWaveTime == time) //if same subtime wavedata, add to it
                {
                    return subWaveData;
                }
            }
            return null;
        }
        /// <summary>
        /// Takes every shown entity out of the scene, then empties the list.
        /// </summary>
        private void clearInfo()
        {
            foreach (WaveEntity e in waveEntities)
            {
                this.remove(e);
            }
            waveEntities.Clear();
        }

        public void updateWave()
        {
            WaveData wave = new WaveData();
            List<SubWaveData> subData = new List<SubWaveData>();

            foreach (WaveEntity e in waveEntities)
            {
                // y 670, the render baseline, maps to time 0, and each pixel above it adds
                // timeCompression time units.
                double time = WaveEntity.timeCompression * (670f - e.Y); //do the math to get the time
                SubWaveData s = null;
                foreach (SubWaveData sub in subData)
                    if (sub.SubWaveTime == time)
                        s = sub;
                if (s == null)
                    s = new SubWaveData { SubWaveTime = time, SpawnData = new SpawnData[0] };
                SpawnData spawn = new SpawnData();
            }
        }

        public void Preview()
        {

        }
    }
}
