/*
 * Loads cities by Id into a static lookup and packs a Location value for each one from its Id and
 * from whether it carries a Country attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class CityConfig
    {
        public static readonly string urlKey = "CityConfig";
        public int Id;
        public string Name;
        public uint Location;
        private static Dictionary<int, CityConfig> Dictionary;

        public static void Parse(XmlNode node)
        {
            Dictionary = new Dictionary<int, CityConfig>();
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        CityConfig config = new CityConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Name = _XmlElement.GetAttribute("Name");

                        // Id 0 skips packing, leaving Location at 0.
                        if (config.Id != 0)
                        {
                            if (!string.IsNullOrEmpty(_XmlElement.GetAttribute("Country")))
                            {
                                // With a Country attribute the Id moves into the upper 16 bits: Id
                                // 5 gives 5 << 16 = 327680.
                                config.Location = (uint)(config.Id << 16);
                            }
                            else
                            {
                                // Otherwise 156 fills the upper 16 bits and the Id the lower ones,
                                // so Id 5 gives (156 << 16) + 5.
                                config.Location = (uint)((156 << 16) + config.Id);
                            }
                        }

                        // A repeated Id throws from Add.
                        Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for unknown ids or before Parse.
        /// </summary>
        public static CityConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, CityConfig> Get()
        {
            return Dictionary;
        }
    }
}
