/*
 * Holds persisted settings as public fields and moves them to and from a separate data object by
 * matching field names through reflection. Get builds a data object from EmptyData and copies
 * every field into it as text, and it returns null unless EmptyData is overridden. Set reads the
 * same-named fields back and parses the text into uint, int, float or bool. Check tells whether a
 * data object has every field with a non-null value. SetProperty and GetProperty reach one field
 * by name and log to the console when that field is absent.
 */
using System;
using System.Reflection;

namespace DaldeRio.engineCore.file
{
    public class SaveData
    {
        /// <summary>
        /// Every public instance field, including any added by a subclass, takes part in ToString,
        /// Check, Set and Get.
        /// </summary>
        public bool NewGame = true;
        public string AchievementProgress = "";
        public float MusicVolume = 1f;
        public float SoundVolume = 1f;

        public override string ToString()
        {
            string s = "";

            FieldInfo[] fields = this.GetType().GetFields();

            foreach (FieldInfo field in fields)
            {
                s += field.Name + ": " + field.GetValue(this) + " | "; 
            }
            // Drops the final three-character " | " separator, so the text ends as
            // "...MusicVolume: 1 | SoundVolume: 1" with nothing after it.
            s = s.Substring(0, s.Length - 3);

            return s;
        }

        public bool SetProperty(string name, object value)
        {
            System.Reflection.FieldInfo field = this.GetType().GetField(name);

            if (field == null)
            {
                System.Console.WriteLine("Data Property " + name + " Not found!");
                return false;
            }

            // Reflection does not convert types here, so value must already match the field's
            // type; for example, MusicVolume needs a float, not a double.
            field.SetValue(this, value);
            return true;
        }

        public object GetProperty(string name)
        {
            System.Reflection.FieldInfo field = this.GetType().GetField(name);

            if (field == null)
            {
                System.Console.WriteLine("Data Property " + name + " Not found!");
                return null;
            }

            return field.GetValue(this);
        }

        public bool Check(object data)
        {
            FieldInfo[] fields = this.GetType().GetFields();
            FieldInfo field;

            for (int i = 0; i < fields.Length; i++)
            {
                field = fields[i];

                // A data object that lacks any field, or holds null in it, fails the check. Extra
                // fields on the data object are ignored.
                if (data.GetType().GetField(field.Name) == null)
                {
                    return false;
                }

                if (data.GetType().GetField(field.Name).GetValue(data) == null)
                {
                    return false;
                }
            }

            return true;
        }

        public void Set(object data)
        {
            FieldInfo[] fields = this.GetType().GetFields();
            FieldInfo field;

            string dataString;

            for (int i = 0; i < fields.Length; i++)
            {
                field = fields[i];

                if (data.GetType().GetField(field.Name) == null)
                {
                    throw new Exception("Property Missing! " + field.Name);
                }

                // Every source value is read through ToString, so the data object may hold strings
                // or typed values. A null value throws here, and Check screens out nulls.
                dataString = data.GetType().GetField(field.Name).GetValue(data).ToString();

                // A field whose type is not one of these five is left unchanged.
                if (field.FieldType.Equals(typeof(uint)))
                {
                    field.SetValue(this, GetUInt(dataString));
                }
                else if (field.FieldType.Equals(typeof(int)))
                {
                    field.SetValue(this, GetInt(dataString));
                }
                else if (field.FieldType.Equals(typeof(float)))
                {
                    field.SetValue(this, GetFloat(dataString));
                }
                else if (field.FieldType.Equals(typeof(bool)))
                {
                    field.SetValue(this, GetBool(dataString));
                }
                else if (field.FieldType.Equals(typeof(string)))
                {
                    field.SetValue(this, dataString);
                }
            }
        }

        public object Get()
        {
            object settings = EmptyData();

            if (settings == null)
                return settings;
            
            FieldInfo[] fields = this.GetType().GetFields();
            FieldInfo field;

            string fieldVal;

            for (int i = 0; i < fields.Length; i++)
            {
                field = fields[i];
                fieldVal = field.GetValue(this).ToString();

                if (settings.GetType().GetField(field.Name) != null)
                {
                    // Each value is stored as its ToString text, so the object from EmptyData
                    // needs string fields to receive it. For example, NewGame arrives as "True".
                    settings.GetType().GetField(field.Name).SetValue(settings, fieldVal);
                }
                else
                {
                    throw new Exception("Property Mismatch! " + field.Name);
                }
            }

            return settings;
        }

        /// <summary>
        /// The base version returns null, which makes Get return null.
        /// </summary>
        protected virtual object EmptyData()
        {
            return null;
        }

        protected uint GetUInt(string input)
        {
            uint s;

            // A failed parse leaves s at 0, so unreadable text loads as zero.
            uint.TryParse(input, out s);

            return s;
        }

        protected int GetInt(string input)
        {
            int s;

            int.TryParse(input, out s);

            return s;
        }
        
        protected float GetFloat(string input)
        {
            float s;

            float.TryParse(input, out s);

            return s;
        }

        protected bool GetBool(string input)
        {
            input = input.ToLower();

            // The comparison ignores case, so "True", "TRUE" and "1" give true. Any other text,
            // such as "yes", gives false.
            if (input == "1" || input == "true")
                return true;

            return false;
        }
    }
}
