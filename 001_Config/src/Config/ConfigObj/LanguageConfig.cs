/*
 * Reads a translation table from XML. Each child element becomes one record holding the same text
 * in many languages, stored under its Key attribute. Parse rebuilds the static table on every
 * call, and Get(string) or Get() then read it; before Parse, both return null.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class LanguageConfig
	{
		public static readonly string urlKey = "LanguageConfig";

		/// <summary>
		/// Replaced rather than cleared on each Parse, so a table obtained earlier through Get()
		/// keeps the old entries.
		/// </summary>
		private static Dictionary<string, LanguageConfig> Dictionary;

		public string Key { get; set; }

		public string Chinese { get; set; }

		public string TChinese { get; set; }

		public string English { get; set; }

		public string French { get; set; }

		public string German { get; set; }

		public string Japanese { get; set; }

		public string Korean { get; set; }

		public string Italian { get; set; }

		public string Russian { get; set; }

		public string Arabic { get; set; }

		public string Portuguese { get; set; }

		public string Thai { get; set; }

		public string Turkish { get; set; }

		public string Spanish { get; set; }

		public string Indonesian { get; set; }

		public string Vietnamese { get; set; }

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<string, LanguageConfig>();
			if (node == null)
			{
				return;
			}
			XmlNodeList childNodes = node.ChildNodes;
			if (childNodes == null || childNodes.Count <= 0)
			{
				return;
			}
			// The foreach casts every child to XmlElement, so a comment or text node among the
			// children throws InvalidCastException.
			foreach (XmlElement item in childNodes)
			{
				LanguageConfig languageConfig = new LanguageConfig();
				// GetAttribute returns an empty string for a missing attribute, so an absent
				// language comes out empty rather than null.
				languageConfig.Key = item.GetAttribute("Key");
				languageConfig.Chinese = item.GetAttribute("Chinese");
				languageConfig.TChinese = item.GetAttribute("TChinese");
				languageConfig.English = item.GetAttribute("English");
				languageConfig.French = item.GetAttribute("French");
				languageConfig.German = item.GetAttribute("German");
				languageConfig.Japanese = item.GetAttribute("Japanese");
				languageConfig.Korean = item.GetAttribute("Korean");
				languageConfig.Italian = item.GetAttribute("Italian");
				languageConfig.Russian = item.GetAttribute("Russian");
				languageConfig.Arabic = item.GetAttribute("Arabic");
				languageConfig.Portuguese = item.GetAttribute("Portuguese");
				languageConfig.Thai = item.GetAttribute("Thai");
				languageConfig.Turkish = item.GetAttribute("Turkish");
				languageConfig.Spanish = item.GetAttribute("Spanish");
				languageConfig.Indonesian = item.GetAttribute("Indonesian");
				languageConfig.Vietnamese = item.GetAttribute("Vietnamese");
				// On a repeated Key, the first record wins and later ones are dropped without
				// error.
				if (!Dictionary.ContainsKey(languageConfig.Key))
				{
					Dictionary.Add(languageConfig.Key, languageConfig);
				}
			}
		}

		public static LanguageConfig Get(string id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id];
			}
			return null;
		}

		/// <summary>
		/// Returns the live table, not a copy, so changes made through it affect every later
		/// lookup.
		/// </summary>
		public static Dictionary<string, LanguageConfig> Get()
		{
			return Dictionary;
		}
	}
}
