/*
 * Turns a raw XML string into an ordered list of notices, each with a name, text, image and
 * show-time flag. This loader parses the text itself under the Config root. Its getters look
 * notices up by list position, not by the Id attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class NoticeConfig
	{
		/// <summary>
		/// Stays 1 when the Id attribute is missing or empty.
		/// </summary>
		public int Id = 1;

		public string Name = string.Empty;

		public string Text = string.Empty;

		public string Img = string.Empty;

		public bool ShowTime;

		public static List<NoticeConfig> TextList;

		public static void Parse(string xml)
		{
			// The list is replaced before loading, so malformed XML, which makes LoadXml throw,
			// leaves an empty list behind.
			TextList = new List<NoticeConfig>();
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xml);
			XmlNode xmlNode = xmlDocument.SelectSingleNode("Config");
			if (xmlNode == null)
			{
				return;
			}
			XmlNodeList childNodes = xmlNode.ChildNodes;
			if (childNodes == null || childNodes.Count <= 0)
			{
				return;
			}
			foreach (XmlElement item in childNodes)
			{
				NoticeConfig noticeConfig = new NoticeConfig();
				noticeConfig.Name = item.GetAttribute("Name");
				noticeConfig.Text = item.GetAttribute("Text");
				if (!string.IsNullOrEmpty(item.GetAttribute("ShowTime")))
				{
					// Only the exact text 1 sets the flag; any other value leaves it false.
					noticeConfig.ShowTime = item.GetAttribute("ShowTime").Equals("1");
				}
				if (!string.IsNullOrEmpty(item.GetAttribute("Img")))
				{
					noticeConfig.Img = item.GetAttribute("Img");
				}
				if (!string.IsNullOrEmpty(item.GetAttribute("Id")))
				{
					noticeConfig.Id = int.Parse(item.GetAttribute("Id"));
				}
				TextList.Add(noticeConfig);
			}
		}

		/// <summary>
		/// id is a zero-based position in file order, so GetText(0) reads the first notice whatever
		/// its Id attribute holds.
		/// </summary>
		public static string GetText(int id)
		{
			if (TextList != null && id < TextList.Count)
			{
				return TextList[id].Text;
			}
			return string.Empty;
		}

		public static string GetName(int id)
		{
			if (TextList != null && id < TextList.Count)
			{
				return TextList[id].Name;
			}
			return string.Empty;
		}

		public static string GetImg(int id)
		{
			if (TextList != null && id < TextList.Count)
			{
				return TextList[id].Img;
			}
			return string.Empty;
		}

		public static bool isShowTime(int id)
		{
			if (TextList != null && id < TextList.Count)
			{
				return TextList[id].ShowTime;
			}
			return false;
		}
	}
}
