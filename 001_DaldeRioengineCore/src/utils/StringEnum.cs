using System;
using System.Reflection;
 
namespace DaldeRio.engineCore.utils
{
    /// <summary>
    /// Looks up strings attached to enum members through the nested StringValue attribute.
    /// </summary>
    public static class StringEnum
    {
        /// <summary>
        /// Associate string values with an enum, by applying this attribute
        /// </summary>
        public class StringValue : System.Attribute
        {
            private string _value;
            public StringValue(string value)
            {
                _value = value;
            }
 
            public string Value
            {
                get { return _value; }
            }
        }
 
        /// <summary>
        /// Will get the string value for a given enums value, this will
        /// only work if you assign the StringValue attribute to
        /// the items in your enum.
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            string output = null;
            Type type = value.GetType();
 
            // The field is found by the member name, so a value with no named member (such as a
            // combined flag) gives a null field here.
            FieldInfo fi = type.GetField(value.ToString());
            StringValue[] attrs = fi.GetCustomAttributes(
                typeof(StringValue), false) as StringValue[];
            // Members without the attribute yield null rather than their name.
            if (attrs.Length > 0)
                output = attrs[0].Value;
 
            return output;
        }
    }
}
