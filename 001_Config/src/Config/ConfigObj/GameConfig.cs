/*
 * Loads game switches as Name/Key string pairs into a static table rebuilt on each Parse; Check
 * compares a switch's Key with a given value.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class GameConfig
    {
        public static readonly string urlKey = "GameConfig";
        public string Name;
        public string Key;
        private static Dictionary<string, GameConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            Dictionary = new Dictionary<string, GameConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        GameConfig config = new GameConfig();
                        config.Name = _XmlElement.GetAttribute("Name");
                        config.Key = _XmlElement.GetAttribute("Key");
                        // Keyed by Name; a repeated Name makes Add throw.
                        Dictionary.Add(config.Name, config);
                    }
                }
            }
        }

        /// <summary>
        /// Compares as text, so Check("x", 1) is true only if switch x exists with Key "1". A
        /// missing switch returns false before equals is touched, but a present one with a null
        /// equals throws.
        /// </summary>
        public static bool Check(string Name, object equals)
        {
            return Get(Name) != null && Get(Name).Key == equals.ToString();
        }

        public static GameConfig Get(string id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
        public static Dictionary<string, GameConfig> Get()
        {
            return Dictionary;
        }
    }
}
