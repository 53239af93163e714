/*
 * Defines named authentication modes as shared instances. Their Value strings are listed or
 * matched by reflecting over the public static fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace garviNia
{
    public sealed class AuthenticationType
    {
        public AuthenticationType(string value)
        {
            Value = value;
        }

        public static readonly AuthenticationType None = new AuthenticationType("None");
        public static readonly AuthenticationType Basic = new AuthenticationType("Basic");

        public string Value { get; private set; }

        public static ICollection GetValues()
        {
            var atype = typeof(AuthenticationType);
            var fieldInfo = atype.GetFields(BindingFlags.Static | BindingFlags.Public);
            var list = new List<string>();
            foreach (var fi in fieldInfo)
            {
                list.Add(((AuthenticationType)atype.GetField(fi.Name).GetValue(null)).Value);
            }
            return list;
        }

        public static AuthenticationType Parse(string str)
        {
            var atype = typeof(AuthenticationType);
            var fieldInfo = atype.GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (var fi in fieldInfo)
            {
                var ct = (AuthenticationType)atype.GetField(fi.Name).GetValue(null);
                // Parse returns the shared instance for "None" or "Basic", matching
                // case-sensitively, so a reference test such as type == AuthenticationType.Basic
                // holds only for parsed or static values. Any other string, or one built with the
                // public constructor, gives a fresh instance that matches neither.
                if (ct.Value == str) return ct;
            }
            return new AuthenticationType(str);
        }
    }
}
