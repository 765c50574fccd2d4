/*
 * Same loader pattern for the champion table: each XML child's Id and Content go into a static
 * dictionary that every Parse rebuilds and Get reads.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class ChampinConfig
    {
        public static readonly string urlKey = "ChampinConfig";
        public int Id;
        public string Content;
        private static Dictionary<int, ChampinConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            Dictionary = new Dictionary<int, ChampinConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        ChampinConfig config = new ChampinConfig();
                        // A missing Id attribute yields an empty string, which int.Parse rejects
                        // with an exception.
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Content = _XmlElement.GetAttribute("Content");
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        public static ChampinConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            // An unknown id, or a call before Parse, returns null rather than throwing.
            return null;
        }

        public static Dictionary<int, ChampinConfig> Get()
        {
            // Returns the live dictionary, so callers that modify it change the shared table.
            return Dictionary;
        }
    }
}
