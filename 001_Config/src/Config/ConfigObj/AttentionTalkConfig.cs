/*
 * Loads chat-line rows of Id and Content from an XML node into a static lookup keyed by Id, then
 * serves single rows or the whole table. Parse must run before either Get returns data.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class AttentionTalkConfig
    {
        public static readonly string urlKey = "AttentionTalkConfig";
        public int Id;
        public string Content;
        private static Dictionary<int, AttentionTalkConfig> Dictionary;


        public static void Parse(XmlNode node)
        {
            // Replaced on every call, so a second Parse discards earlier rows, and a null node
            // leaves an empty table.
            Dictionary = new Dictionary<int, AttentionTalkConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        AttentionTalkConfig config = new AttentionTalkConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Content = _XmlElement.GetAttribute("Content");
                        // A repeated Id makes Add throw and stops the load partway.
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        public static AttentionTalkConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, AttentionTalkConfig> Get()
        {
            return Dictionary;
        }
    }
}
