/*
 * Loads named sets of server endpoints from XML, one record per child element keyed by its Key
 * attribute. Each set holds addresses for resources, downloads, uploads, accounts, social, game,
 * backup and payment. Parse rebuilds the static table; Get(string) returns one set or null, and
 * Get() returns the whole table.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class ServerConfig
	{
		public static readonly string urlKey = "ServerConfig";

		public string Key;

		public string res;

		public string download;

		public string tempdownload;

		public string upload;

		public string tempupload;

		public string account;

		public string sns;

		public string game;

		public string backup;

		/// <summary>
		/// Stays empty unless the pay attribute is present and non-empty. The other fields take
		/// GetAttribute's empty string when their attribute is missing.
		/// </summary>
		public string pay = string.Empty;

		private static Dictionary<string, ServerConfig> Dictionary;

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<string, ServerConfig>();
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
				ServerConfig serverConfig = new ServerConfig();
				serverConfig.Key = item.GetAttribute("Key");
				serverConfig.res = item.GetAttribute("res");
				serverConfig.download = item.GetAttribute("download");
				serverConfig.upload = item.GetAttribute("upload");
				serverConfig.tempdownload = item.GetAttribute("tempdownload");
				serverConfig.tempupload = item.GetAttribute("tempupload");
				serverConfig.account = item.GetAttribute("account");
				serverConfig.sns = item.GetAttribute("sns");
				serverConfig.game = item.GetAttribute("game");
				serverConfig.backup = item.GetAttribute("backup");
				if (!string.IsNullOrEmpty(item.GetAttribute("pay")))
				{
					serverConfig.pay = item.GetAttribute("pay");
				}
				// A repeated Key makes Add throw, leaving the earlier records in place.
				Dictionary.Add(serverConfig.Key, serverConfig);
			}
		}

		public static ServerConfig Get(string id)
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
		public static Dictionary<string, ServerConfig> Get()
		{
			return Dictionary;
		}
	}
}
