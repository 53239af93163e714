/*
 * Attribute that stores one Name string; with no AttributeUsage it fits any target, once per
 * member.
 */
using System;

namespace CyvaRix.Config
{
	public class ConfigName : Attribute
	{
		public string Name { get; set; }
		public ConfigName(string name) { this.Name = name; }
	}
}
