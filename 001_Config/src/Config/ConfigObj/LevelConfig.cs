/*
 * Loads rank records by Id, each with a name, tips and a Content string. Its lookups answer with
 * fallbacks when an id is unknown.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Config.ConfigObj
{
	public class LevelConfig
	{
		public static readonly string urlKey = "LevelConfig";

		public int Id;

		public string Name = "735";

		public string Tips = "735";

		public string Content;

		private static Dictionary<int, LevelConfig> Dictionary;

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<int, LevelConfig>();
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
				LevelConfig levelConfig = new LevelConfig();
				levelConfig.Id = int.Parse(item.GetAttribute("Id"));
				levelConfig.Content = item.GetAttribute("Content");
				if (item.HasAttribute("Name"))
				{
					levelConfig.Name = item.GetAttribute("Name");
				}
				if (item.HasAttribute("Tips"))
				{
					levelConfig.Tips = item.GetAttribute("Tips");
				}
				Dictionary.Add(levelConfig.Id, levelConfig);
			}
		}

		/// <summary>
		/// Content is parsed as an integer on every call; a non-numeric value throws
		/// FormatException, and an unknown id gives 0.
		/// </summary>
		public static int GetCountByID(int id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return int.Parse(Dictionary[id].Content);
			}
			return 0;
		}

		/// <summary>
		/// An unknown positive id falls back to language key 4468 with the score's tier when score
		/// is 0 or more, and to key 1645 otherwise. An id of 0 or below gives an empty string.
		/// </summary>
		public static string GetNameByID(int id, int score = -1)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id].Name;
			}
			if (id > 0)
			{
				if (score >= 0)
				{
					return LanguageManager.GetLanguage(4468, GetShenDuan(score));
				}
				return LanguageManager.GetLanguage(1645);
			}
			return string.Empty;
		}

		/// <summary>
		/// Adds 100, divides by 100 with integer division, then clamps to 1 through 10. Score 0
		/// gives 1, 250 gives 3, and 950 or more gives 10; -150 gives 0, which is clamped up to 1.
		/// </summary>
		public static int GetShenDuan(int score)
		{
			return Mathf.Clamp((score + 100) / 100, 1, 10);
		}

		/// <summary>
		/// Unknown ids of 0 or below fall back to record 1's Tips.
		/// </summary>
		public static string GetTipsByID(int id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id].Tips;
			}
			if (id > 0)
			{
				return "1671";
			}
			return Dictionary[1].Tips;
		}

		public static int Count
		{
			get
			{
				return Dictionary.Count;
			}
		}

		public static Dictionary<int, LevelConfig> Get()
		{
			return Dictionary;
		}
	}
}
