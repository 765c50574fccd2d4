/*
 * Loads trend entries from XML into a static table mapping an integer Id to a Content string, and
 * answers lookups by Id. Parse must run first; Get returns null before that and for unknown ids.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// 宠物动态
    /// </summary>
    public class TrendsConfig
    {
        public int Id;
        /// <summary>
        /// 文本ID
        /// </summary>
        public string Content;

        /// <summary>
        /// 字典
        /// </summary>
        static Dictionary<int, TrendsConfig> Dictionary;
        /// <summary>
        /// 键值
        /// </summary>
        public static readonly string urlKey = "TrendsConfig";

        #region 静态方法

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="node">读取的节点</param>
        public static void Parse(XmlNode node)
        {
            // Replaced before the null check, so Parse(null) leaves an empty table.
            Dictionary = new Dictionary<int, TrendsConfig>();
            if (node != null)
            {
                XmlNodeList nodeList = node.ChildNodes;
                if (nodeList != null)
                {
                    if (nodeList.Count > 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            TrendsConfig vc = new TrendsConfig();
                            vc.Id = int.Parse(element.GetAttribute("Id"));
                            vc.Content = element.GetAttribute("Content");

                            // A repeated Id makes Add throw and stops the parse.
                            Dictionary.Add(vc.Id, vc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据编号获取配置(如果没有该编号的数据返回null)
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>返回读取到的数据</returns>
        public static TrendsConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, TrendsConfig> Get()
        {
            // Returns the shared table itself, or null before the first Parse.
            return Dictionary;
        }
        #endregion
    }
}
