/*
 * Loads sound entries from XML into a static table mapping an integer Id to a resource name, and
 * answers lookups from it. Parse must run first; until then both Get overloads return null.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// 音效配置项
    /// </summary>
    public class SoundConfig
    {
        /// <summary>
        /// id_要配这个音效的按键的控件名称
        /// </summary>
        public int Id;
        /// <summary>
        /// 资源文件名
        /// </summary>
        public string Res;

        /// <summary>
        /// 字典
        /// </summary>
        static Dictionary<int, SoundConfig> Dictionary;
        /// <summary>
        /// 键值
        /// </summary>
        public static readonly string urlKey = "SoundConfig";

        #region 静态方法

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="node">读取的节点</param>
        public static void Parse(XmlNode node)
        {
            // The table is replaced before the null check, so Parse(null) leaves an empty table
            // rather than the previous one.
            Dictionary = new Dictionary<int, SoundConfig>();
            if (node != null)
            {
                XmlNodeList nodeList = node.ChildNodes;
                if (nodeList != null)
                {
                    if (nodeList.Count > 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            SoundConfig vc = new SoundConfig();
                            vc.Id = int.Parse(element.GetAttribute("Id"));
                            vc.Res = element.GetAttribute("Res");
                            

                            // A repeated Id makes Add throw, which ends the parse with the entries
                            // read so far.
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
        public static SoundConfig Get(int id)
        {
            // Returns null for unknown ids and before any Parse.
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }

        public static Dictionary<int, SoundConfig> Get()
        {
            // Returns the shared table itself, or null if Parse has never run.
            return Dictionary;
        }
        #endregion
    }
}
