/*
 * Loads sharing texts by integer Id, each with a way, a condition, a title and content. They go
 * into a static table that Parse rebuilds on every call, and Get returns one record or null.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class ShareConfig
	{
		public static readonly string urlKey = "ShareConfig";

		public int Id;

		public string Way;

		public string Condition;

		public string Title;

		public string Content;

		private static Dictionary<int, ShareConfig> Dictionary;

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<int, ShareConfig>();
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
				ShareConfig shareConfig = new ShareConfig();
				// int.Parse throws FormatException on a missing or non-numeric Id, and a repeated
				// Id makes Add throw; either stops the parse midway.
				shareConfig.Id = int.Parse(item.GetAttribute("Id"));
				shareConfig.Way = item.GetAttribute("Way");
				shareConfig.Condition = item.GetAttribute("Condition");
				shareConfig.Title = item.GetAttribute("Title");
				shareConfig.Content = item.GetAttribute("Content");
				Dictionary.Add(shareConfig.Id, shareConfig);
			}
		}

		public static ShareConfig Get(int id)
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
		public static Dictionary<int, ShareConfig> Get()
		{
			return Dictionary;
		}
	}
}
