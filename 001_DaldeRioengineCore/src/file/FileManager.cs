using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace DaldeRio.engineCore.file
{
    /// <summary>
    /// Keeps the save file: the game's serializable save type (GameData.Get) written as XML to a
    /// per-user folder named by the container title. Load is asked for and done on the next
    /// Update, which applies the file through GameData.Set, or the defaults when there is no valid
    /// file.
    /// </summary>
    public static class FileManager
    {
        /// <summary>True from a Load request until the save has been applied.</summary>
        public static bool loading = false;
        /// <summary>The player whose storage holds the save.</summary>
        public static PlayerIndex playerIndex = PlayerIndex.One;

        private static string _file;
        private static string _container;
        private static Type _serializeType;

        public static void InitializeFileManager(string file, string container, Type serializeType)
        {
            _file = file;
            _container = container;
            _serializeType = serializeType;
        }

        /// <summary>
        /// Full path of the save file, in the user's application data.
        /// </summary>
        public static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), _container, _file);
            }
        }

        public static void Load()
        {
            loading = true;
        }

        public static void Update()
        {
            if (!loading)
                return;

            object data = ReadFile();
            // A missing, unreadable or incomplete file is not applied; the defaults are.
            if (data == null || !GameData.Check(data))
                data = GameData.Get();
            GameData.Set(data);
            loading = false;
        }

        public static void Save()
        {
            if (_serializeType == null)
                return;

            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
                new XmlSerializer(_serializeType).Serialize(stream, GameData.Get());
        }

        private static object ReadFile()
        {
            if (_serializeType == null || !File.Exists(FilePath))
                return null;
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                    return new XmlSerializer(_serializeType).Deserialize(stream);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
