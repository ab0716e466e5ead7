/*
 * Static front over separate XNA content managers: the game's default manager, plus UI, level and,
 * in the editor only, debug managers built from it. ContentType selects the manager for Load and
 * Unload; the first four kinds have their own and the rest use the default. Because a
 * ContentManager's Unload frees everything it loaded, grouping by manager lets UI or level assets
 * be released together. Load swallows failures and returns the default value. The other helpers
 * list content files and set entity properties from strings via reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

using Microsoft.Xna.Framework;
using DaldeRio.engineCore.objects;
using dataClasses;
using DaldeRio.engineCore.utils;
using System.Globalization;

namespace DaldeRio.engineCore.utils
{
    public class AssetLoader
    {
        public enum ContentType
        {
            Level = 0,
            UI,
            Default,
            Debug,
            // The kinds below are loaded by the default manager.
            Data,
            XML,
            Local,
            Xna,
            Global,
            NoPreMultiplyAlpha,
            INTERNAL,
            XBOX_Resource,
            Misc,
            Engine,
            MENU,
            PlayerSprite,
            DYNAMIC_CONTENT,
            JSON
        };

        /// <summary>
        /// All share the game manager's services and root folder but cache separately, so one asset
        /// loaded through two managers is held twice.
        /// </summary>
        protected static Microsoft.Xna.Framework.Content.ContentManager DEBUG;
        protected static Microsoft.Xna.Framework.Content.ContentManager CM;
        protected static Microsoft.Xna.Framework.Content.ContentManager UICM;
        protected static SharedContentManager levelCM;

        /// <summary>
        /// Must run before any Load or Unload. Outside the editor DEBUG stays null, so Debug loads
        /// fail quietly and return the default value.
        /// </summary>
        public static void startUp(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            Console.WriteLine("ASSETLOADER STARTUP");

            CM = content;
            UICM = new Microsoft.Xna.Framework.Content.ContentManager(CM.ServiceProvider, CM.RootDirectory);
            levelCM = new SharedContentManager(CM.ServiceProvider, CM.RootDirectory);

            // The editor's fonts come through the Debug manager.
            if (GameData.EDITOR)
                DEBUG = new Microsoft.Xna.Framework.Content.ContentManager(CM.ServiceProvider, CM.RootDirectory);
            else
                System.Diagnostics.Debug.WriteLine("ASSETLOADER STARTUP: Debug Content loader NOT initialized. DEBUG == false");
        }

        /// <summary>
        /// Folder the content managers read from, for content that is not built to XNB.
        /// </summary>
        public static string RootDirectory
        {
            get { return CM.RootDirectory; }
        }

        public static void Initialize()
        {
            FontManager.Load();
        }

        /// <summary>
        /// Loading comes only from the side effect of useSpriteSheet on a throwaway entity; each
        /// sheet replaces the last on it, and the entity is then dropped.
        /// </summary>
        public static void Preload(SpriteSheet[] assetList)
        {
            Entity entity = new Entity();
            foreach (SpriteSheet spritesheet in assetList)
                entity.renderObject.useSpriteSheet(spritesheet);
            entity = null;
        }

        /// <summary>
        /// Unloading a manager disposes every asset it loaded. Any kind without its own manager,
        /// except the two below, unloads the whole default manager.
        /// </summary>
        public static void Unload(ContentType contentType)
        {
            switch (contentType)
            {
                case ContentType.Level:
                    levelCM.Unload();
                    break;
                case ContentType.UI:
                    UICM.Unload();
                    break;
                case ContentType.Default:
                    CM.Unload();
                    break;
                case ContentType.Debug:
                    DEBUG.Unload();
                    break;
                // These load through the default manager, which holds everything else as well:
                // unloading them frees nothing of their own.
                case ContentType.MENU:
                case ContentType.DYNAMIC_CONTENT:
                    break;
                default:
                    CM.Unload();
                    break;
            }
        }

        /// <summary>
        /// Any exception, including from a null manager or a missing or mistyped asset, yields
        /// default(T), null for reference types, so callers must check. Failures are logged except
        /// for Debug.
        /// </summary>
        public static T Load<T>(string input, ContentType contentType = ContentType.Default)
        {
            T asset;
            try
            {
                switch (contentType)
                {
                    case ContentType.Level:
                        asset = levelCM.Load<T>(input);
                        break;
                    case ContentType.UI:
                        asset = UICM.Load<T>(input);
                        break;
                    case ContentType.Default:
                        asset = CM.Load<T>(input);
                        break;
                    case ContentType.Debug:
                        asset = DEBUG.Load<T>(input);
                        break;
                    default:
                        asset = CM.Load<T>(input);
                        break;
                }
            }
            catch
            {
                if (!contentType.Equals(ContentType.Debug))
                {
                    Console.WriteLine("Loader failed to load: {0}", input);
                }

                return default(T);
            }

            return asset;
        }

        /// <summary>
        /// Returns names ready for Load. Example: with root Content, "levels" is not found from the
        /// working folder, so Content/levels is listed; a file there named a.xnb loses its
        /// extension and the Content prefix and becomes "levels/a". With neither folder present,
        /// the result is empty.
        /// </summary>
        public static string[] GetContentDirFiles(string dir)
        {
            if (!Directory.Exists(dir))
                dir = CM.RootDirectory + "/" + dir;
            if (!Directory.Exists(dir))
                return new string[] { };

            string[] retVal = Directory.GetFiles(dir);

            for (int i = 0, len = retVal.Length; i < len; i++)
            {
                string str = retVal[i];
                if (str.Contains("."))
                    str = str.Remove(str.IndexOf("."));
                if (str.Contains(CM.RootDirectory))
                    str = str.Remove(0, CM.RootDirectory.Length + 1);

                str = str.Replace("\\", "/");

                retVal[i] = str;
            }
            return retVal;
        }

        /// <summary>
        /// Sets a public property of target's class from text. type names the value's type, e.g.
        /// System.Single, and value is converted with the invariant culture; the property must
        /// exist, be writable and have exactly that type. Each failure writes details to debug
        /// output and returns without a change.
        /// </summary>
        private static void applyProperty(Entity target, string type, string prop, string value)
        {
            Type t = Type.GetType(type);
            if (t == null)
            {
                System.Diagnostics.Debug.WriteLine("AssetManaget APPLY PROPERTY| Target Type | " + target.getClass.Name);
                System.Diagnostics.Debug.WriteLine("                                Property | " + prop);
                System.Diagnostics.Debug.WriteLine("                                   Value | " + value);
                System.Diagnostics.Debug.WriteLine("                            !!BAD TYPE!! | " + type);
                System.Diagnostics.Debug.WriteLine("");

                return;
            }

            PropertyInfo PInfo = target.getClass.GetProperty(prop);
            object data = null;
            // A value that does not parse leaves data null, which is treated as a bad property.
            try { data = Convert.ChangeType(value, t, CultureInfo.InvariantCulture); }
            catch (FormatException) { }
            if (PInfo == null || data == null || !PInfo.CanWrite)
            {
                System.Diagnostics.Debug.WriteLine("AssetManaget APPLY PROPERTY| Target Type | " + target.getClass.Name);
                System.Diagnostics.Debug.WriteLine("                        !!BAD PROPERTY!! | " + prop);
                System.Diagnostics.Debug.WriteLine("                                   Value | " + value);
                System.Diagnostics.Debug.WriteLine("                                    Type | " + type);
                System.Diagnostics.Debug.WriteLine("");

                return;
            }
            else if (PInfo.PropertyType != t)
            {
                System.Diagnostics.Debug.WriteLine("AssetManaget APPLY PROPERTY| Target Type | " + target.getClass.Name);
                System.Diagnostics.Debug.WriteLine("                                Property | " + prop);
                System.Diagnostics.Debug.WriteLine("                                   Value | " + value);
                System.Diagnostics.Debug.WriteLine("                            !!BAD TYPE!! | " + type);
                System.Diagnostics.Debug.WriteLine("");

                return;
            }

            PInfo.SetValue(target, data, null);
        }


        /// <summary>
        /// Example: "[a, b,c]" gives {"a","b","c"}; spaces go and text outside the first bracket
        /// pair is ignored. Without both brackets the result is empty.
        /// </summary>
        private static string[] ParseArray(string data)
        {
            string[] retVal = new string[] { };
            string str = data;

            if (data.Contains("[") && data.Contains("]"))
            {
                int start = data.IndexOf("[") + 1;
                int end = data.IndexOf("]");
                str = str.Substring(start, end - start);
                str = str.Replace(" ", "");
                retVal = str.Split(',');
            }

            return retVal;
        }

        /// <summary>
        /// Example: "3,4.5" sets a Vector2 property to (3, 4.5); extra parts are ignored and fewer
        /// than two do nothing. Convert.ToSingle uses the current culture here, unlike
        /// applyProperty. The property must be exactly Vector2.
        /// </summary>
        private static void ParseVector(Entity target, string prop, string data)
        {
            string[] parsedData = data.Split(',');
            if (parsedData.Length < 2)
                return;
            Vector2 vData = new Vector2(Convert.ToSingle(parsedData[0]), Convert.ToSingle(parsedData[1]));
            PropertyInfo PInfo = target.getClass.GetProperty(prop);
            if (PInfo.PropertyType == new Vector2().GetType())
                PInfo.SetValue(target, vData, null);
        }

        /// <summary>
        /// Same as ParseVector for an integer Point: "2,7" gives (2, 7).
        /// </summary>
        private static void ParsePoint(Entity target, string prop, string data)
        {
            string[] parsedData = data.Split(',');
            if (parsedData.Length < 2)
                return;
            Point pData = new Point(Convert.ToInt32(parsedData[0]), Convert.ToInt32(parsedData[1]));
            PropertyInfo PInfo = target.getClass.GetProperty(prop);
            if (PInfo.PropertyType == new Point().GetType())
                PInfo.SetValue(target, pData, null);
        }
    }
}
