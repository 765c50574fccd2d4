/*
 * Loads error messages keyed by numeric Id, each with a Pop text and a Debug text, and returns one
 * by id.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class ErrMsgConfig
    {
        public static readonly string urlKey = "ErrMsgConfig";
        public int Id;
        public string Pop=string.Empty;
        public string Debug=string.Empty;
        private static Dictionary<int, ErrMsgConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            // A fresh table on each Parse; with a null node or no children it stays empty, so
            // every Get returns null.
            Dictionary = new Dictionary<int, ErrMsgConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    // Every child must be an element with a numeric Id; other node kinds fail the
                    // XmlElement cast in this loop.
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        ErrMsgConfig config = new ErrMsgConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Pop = _XmlElement.GetAttribute("Pop");
                        config.Debug = _XmlElement.GetAttribute("Debug");
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        public static ErrMsgConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
    }
}
