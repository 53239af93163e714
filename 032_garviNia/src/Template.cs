/*
 * Template acts as an enumeration backed by strings. Its known values are public static readonly
 * fields, read through reflection so that GetValues lists their strings and Parse maps a string
 * back to the matching shared instance. SerializeType is a separate enumeration with two output
 * formats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace garviNia
{
    public enum SerializeType
    {
        XML,
        AMPERSAND
    }

    public sealed class Template
    {
        public string Value { get; private set; }

        public Template(string value)
        {
            Value = value;
        }
        
        public static readonly Template None = new Template("None");
        public static readonly Template InfoBlast = new Template("InfoBlast");

        public static ICollection GetValues()
        {
            Type type = typeof(Template);
            // The loop casts every public static field to Template, so any public static field of
            // another type added here would make the cast throw.
            System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public);
            List<string> list = new List<string>();

            foreach (var field in fields)
            {
                list.Add(((Template)type.GetField(field.Name).GetValue(null)).Value);
            }

            return list;
        }

        public static Template Parse(string str)
        {
            Type type = typeof(Template);
            System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);


            foreach (var field in fields)
            {
                Template obj = (Template)type.GetField(field.Name).GetValue(null);
                // The comparison is ordinal and case-sensitive, so "infoblast" does not match
                // InfoBlast.
                if (obj.Value == str)
                {
                    return obj;
                }
            }

            // A string that matches no field produces a new instance. It is never reference-equal
            // to None or InfoBlast.
            return new Template(str);
        }
    }
}
