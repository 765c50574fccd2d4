/*
 * Parses reward previews from two XML sections into one shared table of titled id groups:
 * ChestsReward entries are keyed by chest id and ShopUnlock entries by level. Chests may also
 * carry an optional force-show list. Each PreviewList attribute is split into groups by
 * getTitleIDList. The getters return the stored lists themselves, or null when absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class TitleIDList{
		public int TitleID = 0;
		public List<int> IDList = new List<int>();
	}
	public class PreviewConfig
	{
		/// <summary>
		/// Chest ids and shop levels share this table, so a level equal to a chest id makes Add
		/// throw. Parse never clears the table, so a second parse throws on the first repeated key.
		/// </summary>
		public static Dictionary<int, List<TitleIDList>>PreviewDic = new Dictionary<int, List<TitleIDList>>();
		public static Dictionary<int, List<int>>ForceShowDic = new Dictionary<int, List<int>>();
		public static readonly string urlKey = "PreviewConfig";

		public static void Parse(XmlNode node)
		{
			if (node == null)
			{
				return;
			}
			XmlNodeList childNodes = node.ChildNodes;
            if (childNodes == null || childNodes.Count <= 0)
            {
                return;
            }
			XmlElement item;
			XmlNodeList childArr;
			for(int i = 0; i < childNodes.Count; i++){
				item = childNodes[i] as XmlElement;
				if(item == null) continue;
				childArr = item.ChildNodes;
				// Sections named anything other than ChestsReward or ShopUnlock are skipped.
				if(item.Name == "ChestsReward"){
					foreach (XmlElement chest in childArr){
						int id = int.Parse(chest.Attributes["id"].Value);
						string[] temp = chest.Attributes["PreviewList"].Value.Split(';');
						if(chest.Attributes["ForceShow"] != null){
							// ForceShow is a comma-separated list of integers; for example, 4,9
							// becomes [4, 9].
							string[] temp1 = chest.Attributes["ForceShow"].Value.Split(',');
							List<int> tempList = new List<int>();
							foreach(string t in temp1){
								tempList.Add(int.Parse(t));
							}
							ForceShowDic.Add(id, tempList);
						}
						List<TitleIDList> l = new List<TitleIDList>();
						foreach(string s in temp){
							l.Add(getTitleIDList(s));
						}
						PreviewDic.Add(id, l);
					}
				}
				else if(item.Name == "ShopUnlock"){
					foreach (XmlElement shop in childArr){
						int level = int.Parse(shop.Attributes["level"].Value);
						string[] temp = shop.Attributes["PreviewList"].Value.Split(';');
						List<TitleIDList> l = new List<TitleIDList>();
						foreach(string s in temp){
							l.Add(getTitleIDList(s));
						}
						PreviewDic.Add(level, l);
					}
				}
			}
		}

		/// <summary>
		/// Splits one group of the form title:id,id. For example, 3:101,102 gives TitleID 3 and
		/// IDList [101, 102]. A group without a colon throws IndexOutOfRangeException, and an empty
		/// or non-numeric part throws FormatException.
		/// </summary>
		private static TitleIDList getTitleIDList(string value){
			string[] temp = value.Split(':');
			TitleIDList l = new TitleIDList();
			l.TitleID = int.Parse(temp[0]);
			string[] temp1 = temp[1].Split(',');
			foreach(string s in temp1){
				l.IDList.Add(int.Parse(s));
			}
			return l;
		}

		public static List<TitleIDList> GetTitleIDList(int id){
			if(PreviewDic.ContainsKey(id)){
				return PreviewDic[id];
			}
			return null;
		}

		public static List<int> GetForceShowList(int id){
			if(ForceShowDic.ContainsKey(id)){
				return ForceShowDic[id];
			}
			return null;
		}
	}
}
