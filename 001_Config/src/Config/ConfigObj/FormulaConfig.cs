/*
 * Loads crafting recipes. Each row has an Id, Icon, Name and up to four material/count pairs,
 * collected into a per-recipe map of material id to count. The rows are stored in a shared static
 * table keyed by recipe Id.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class FormulaConfig
    {
        public static readonly string urlKey = "FormulaConfig";

        public int Id;
        /// <summary>
        /// During Parse this default is replaced by whatever GetAttribute returns, even when the
        /// attribute is absent.
        /// </summary>
        public string Icon = "B00";
        public string Name = string.Empty;
        /// <summary>
        /// Maps material id to required count; holds zero to four entries.
        /// </summary>
        public Dictionary<int, int> FormulaDic = new Dictionary<int, int>();

        /// <summary>
        /// Created once and never cleared, so repeated Parse calls merge rows, and a later row with
        /// the same Id overwrites the earlier one.
        /// </summary>
        public static Dictionary<int, FormulaConfig> FormulaConfigDic = new Dictionary<int, FormulaConfig>();
        public static void Parse(XmlNode node)
        {
            if (node != null)
            {
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        FormulaConfig config = new FormulaConfig();
                        config.Id = int.Parse(_XmlElement.GetAttribute("Id"));
                        config.Icon = _XmlElement.GetAttribute("Icon");
                        config.Name = _XmlElement.GetAttribute("Name");

                        // A pair is used only when both MatN and NumN are non-empty. For example,
                        // Mat1=7 with Num1=3 adds material 7 with count 3, while a Mat2 without a
                        // Num2 is skipped.
                        if (!string.IsNullOrEmpty(_XmlElement.GetAttribute("Mat1")) && !string.IsNullOrEmpty(_XmlElement.GetAttribute("Num1")))
                        {
                            int Mat1 = int.Parse(_XmlElement.GetAttribute("Mat1"));
                            int Num1 = int.Parse(_XmlElement.GetAttribute("Num1"));
                            // Two slots naming the same material make Add throw.
                            config.FormulaDic.Add(Mat1, Num1);
                        }
                        if (!string.IsNullOrEmpty(_XmlElement.GetAttribute("Mat2")) && !string.IsNullOrEmpty(_XmlElement.GetAttribute("Num2")))
                        {
                            int Mat2 = int.Parse(_XmlElement.GetAttribute("Mat2"));
                            int Num2 = int.Parse(_XmlElement.GetAttribute("Num2"));
                            config.FormulaDic.Add(Mat2, Num2);
                        }
                        if (!string.IsNullOrEmpty(_XmlElement.GetAttribute("Mat3")) && !string.IsNullOrEmpty(_XmlElement.GetAttribute("Num3")))
                        {
                            int Mat3 = int.Parse(_XmlElement.GetAttribute("Mat3"));
                            int num3 = int.Parse(_XmlElement.GetAttribute("Num3"));
                            config.FormulaDic.Add(Mat3, num3);
                        }
                        if (!string.IsNullOrEmpty(_XmlElement.GetAttribute("Mat4")) && !string.IsNullOrEmpty(_XmlElement.GetAttribute("Num4")))
                        {
                            int Mat4 = int.Parse(_XmlElement.GetAttribute("Mat4"));
                            int Num4 = int.Parse(_XmlElement.GetAttribute("Num4"));
                            config.FormulaDic.Add(Mat4, Num4);
                        }
                        // Unlike Add, the indexer tolerates duplicate recipe Ids.
                        FormulaConfigDic[config.Id] = config;
                    }
                }
            }
        }
    }
}
