/*
 * Loads countries by Id, with their name and Icon, into a static dictionary that each Parse
 * replaces, and looks them up by id or as a whole.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class CountryConfig
    {
        public static readonly string urlKey = "CountryConfig";
        public int Id;
        /// <summary>
        /// These empty-string defaults are overwritten by GetAttribute during Parse, which returns
        /// an empty string rather than null for a missing attribute.
        /// </summary>
        public string name=string.Empty;
        public string Icon=string.Empty;
        private static Dictionary<int, CountryConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            Dictionary = new Dictionary<int, CountryConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        CountryConfig config = new CountryConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.name = _XmlElement.GetAttribute("name");
                        config.Icon = _XmlElement.GetAttribute("Icon");
                        
                        // A duplicate Id makes Add throw, and rows added before the duplicate stay
                        // in the new table.
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        public static CountryConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, CountryConfig> Get()
        {
            // Null until Parse has run.
            return Dictionary;
        }
    }
}
