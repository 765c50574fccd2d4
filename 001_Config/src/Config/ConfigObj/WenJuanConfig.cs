/*
 * Loads the survey: each row is a question (Id, question text, answers "|"-separated) and option
 * 0 for a single choice or 1 for several.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// Dictionary stays null until Parse runs, so Get returns null before the first load. Each
    /// Parse builds a new map instead of clearing the old one, so a map taken earlier from Get
    /// keeps its old rows.
    /// </summary>
    public class WenJuanConfig
    {
        public static readonly string urlKey = "WenJuanConfig";
        public int Id;
        public string question = string.Empty;
        public string answer = string.Empty;
        public int option;
        private static Dictionary<int, WenJuanConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            Dictionary = new Dictionary<int, WenJuanConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    // Every child of the node must be an element, because the foreach casts each
                    // one to XmlElement.
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        WenJuanConfig config = new WenJuanConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.question = _XmlElement.GetAttribute("question");
                        config.answer = _XmlElement.GetAttribute("answer");
                        config.option = int.Parse(_XmlElement.GetAttribute("option"));
                        // A missing or non-numeric Id or option makes int.Parse throw, and a
                        // repeated Id makes Add throw. Either way parsing stops, and the new map
                        // keeps only the rows read before that row.
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live map, so a caller that changes it changes the loaded survey for
        /// everyone.
        /// </summary>
        public static Dictionary<int, WenJuanConfig> Get()
        {
            return Dictionary;
        }
    }
}
