/*
 * Loads records keyed by their Type attribute, each with two name keys, into a static table that
 * Parse rebuilds and Get reads. An unknown key gives null.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class NameConfig
	{
		public static readonly string urlKey = "NameConfig";

		public string Type;

		public string NameKey1;

		public string NameKey2;

		private static Dictionary<string, NameConfig> Dictionary;

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<string, NameConfig>();
			if (node == null)
			{
				return;
			}
			XmlNodeList childNodes = node.ChildNodes;
			if (childNodes == null || childNodes.Count <= 0)
			{
				return;
			}
			foreach (XmlElement item in childNodes)
			{
				NameConfig nameConfig = new NameConfig();
				nameConfig.Type = item.GetAttribute("Type");
				nameConfig.NameKey1 = item.GetAttribute("NameKey1");
				nameConfig.NameKey2 = item.GetAttribute("NameKey2");
				// A repeated Type makes Add throw ArgumentException, which ends the parse with the
				// table only partly filled.
				Dictionary.Add(nameConfig.Type, nameConfig);
			}
		}

		public static NameConfig Get(string id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id];
			}
			return null;
		}

		/// <summary>
		/// Returns the live table, or null before Parse.
		/// </summary>
		public static Dictionary<string, NameConfig> Get()
		{
			return Dictionary;
		}
	}
}
