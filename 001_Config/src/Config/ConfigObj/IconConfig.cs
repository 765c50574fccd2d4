/*
 * Loads name-keyword icons: each row has an Id, the lower-case keywords (Key, "|"-separated) that
 * give a ball name this icon, and the shop equipment ids (ShopIDList, ","-separated) tied to it.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// One icon row, stored in a static table keyed by Id that Parse rebuilds.
    /// </summary>
    public class IconConfig
    {
        public static readonly string urlKey = "IconConfig";
        public int Id;
        public string Key = string.Empty;
        public List<int> ShopIDList = new List<int>();
        private static Dictionary<int, IconConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            // Each call builds a fresh table, so a second Parse drops earlier rows; a null node
            // leaves the table empty.
            Dictionary = new Dictionary<int, IconConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    // Every child node must be an element, and a missing or non-numeric Id makes
                    // int.Parse throw.
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        IconConfig config = new IconConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Key = _XmlElement.GetAttribute("Key");
                        string shopIds = _XmlElement.GetAttribute("ShopIDList");
                        if (!string.IsNullOrEmpty(shopIds))
                        {
                            foreach (string id in shopIds.Split(','))
                            {
                                // Each part must be an integer: "3,5" gives 3 and 5, while a
                                // trailing comma leaves an empty part that int.Parse rejects.
                                config.ShopIDList.Add(int.Parse(id));
                            }
                        }
                        // A repeated Id throws from Dictionary.Add.
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        public static IconConfig Get(int id)
        {
            // Returns null for an unknown id, or before any Parse.
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, IconConfig> Get()
        {
            // Returns the live table itself, which is null before the first Parse.
            return Dictionary;
        }
    }
}
