/*
 * Loads help topics from XML: each Question element becomes one SystemHelperConfig keyed by its
 * Type, holding its child items keyed by id. Every value, including Name, Title, Question and
 * Answer, is parsed as an integer. The Get overloads look up by type, by type and item id, or
 * return the whole table, and give null on misses or before Parse.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// 系统帮助表格
    /// </summary>
    public class SystemHelperConfig
    {
        public int Type;
        public int Name;
        /// <summary>
        /// Assigned only inside this class, by Parse, and keyed by each item's id.
        /// </summary>
        public Dictionary<int, SysQuestionItem> QusetionDictionary { get; private set; }
        /// <summary>
        /// 字典
        /// </summary>
        static Dictionary<int, SystemHelperConfig> Dictionary;
        /// <summary>
        /// 键值
        /// </summary>
        public static readonly string urlKey = "SystemHelperConfig";

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="node">读取的节点</param>
        public static void Parse(XmlNode node)
        {
            // Replaced before the null check, so Parse(null) leaves an empty table.
            Dictionary = new Dictionary<int, SystemHelperConfig>();
            if (node != null)
            {
                XmlNodeList nodeList = node.ChildNodes;
                if (nodeList != null)
                {
                    if (nodeList.Count > 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            // Elements with any other name are skipped.
                            if (element.Name == "Question")
                            {
                                SystemHelperConfig vc = new SystemHelperConfig();
                                vc.Type = int.Parse(element.GetAttribute("Type"));
                                vc.Name = int.Parse(element.GetAttribute("Name"));
                                vc.QusetionDictionary = new Dictionary<int, SysQuestionItem>();
                                // Every child of a Question must carry all four integer
                                // attributes, because int.Parse throws on a missing one. A
                                // repeated id within one Question makes Add throw.
                                foreach (XmlElement childele in element.ChildNodes)
                                {
                                    SysQuestionItem sqi = new SysQuestionItem();
                                    sqi.id = int.Parse(childele.GetAttribute("id"));
                                    sqi.Title = int.Parse(childele.GetAttribute("Title"));
                                    sqi.Question = int.Parse(childele.GetAttribute("Question"));
                                    sqi.Answer = int.Parse(childele.GetAttribute("Answer"));
                                    vc.QusetionDictionary.Add(sqi.id, sqi);
                                }
                                // A repeated Type makes Add throw, which stops the parse.
                                Dictionary.Add(vc.Type, vc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据编号获取配置(如果没有该编号的数据返回null)
        /// </summary>
        /// <param name="type">编号</param>
        /// <returns>返回读取到的数据</returns>
        public static SystemHelperConfig Get(int type)
        {
            if (Dictionary != null && Dictionary.ContainsKey(type))
            {
                return Dictionary[type];
            }
            return null;
        }

        public static SysQuestionItem Get(int type, int id)
        {
            // The type is checked before the item, so a miss at either level returns null instead
            // of throwing.
            if (Dictionary != null && Dictionary.ContainsKey(type) && Dictionary[type].QusetionDictionary.ContainsKey(id))
            {
                return Dictionary[type].QusetionDictionary[id];
            }
            return null;
        }
        public static Dictionary<int, SystemHelperConfig> Get()
        {
            // Returns the shared table itself, or null before the first Parse.
            return Dictionary;
        }

        public class SysQuestionItem
        {
            public int id;
            public int Title;
            public int Question;
            public int Answer;
        }
    }
}
