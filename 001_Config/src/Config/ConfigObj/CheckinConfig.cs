/*
 * Reads the daily check-in table and stores it by year. The root attributes set a cost and a
 * currency type. Each year element holds month elements, and each month's three bundle lists and
 * its per-day normal and VIP rewards are parsed into nested objects. Every reward is written as
 * ID:Value text.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    /// <summary>
    /// One ID:Value pair taken from the reward text.
    /// </summary>
    public class IDValue
    {
        public int ID;
        public int Value;
    }
    public class CheckinMonth
    {
        public int Month;
        /// <summary>
        /// Days7, Days14 and Days28 come from the days7, days14 and days28 attributes, each a
        /// comma-separated list of pairs.
        /// </summary>
        public List<IDValue> Days7;
        public List<IDValue> Days14;
        public List<IDValue> Days28;
        public List<CheckinDay> Days;
    }
    public class CheckinDay
    {
        public int Day;
        public IDValue Normal;
        public IDValue Vip;
    }

    //签到
    public class CheckinConfig
    {
        public static Dictionary<int, List<CheckinMonth>> CheckinYearDic;
        /// <summary>
        /// These defaults stay until Parse reads mnum and mtype; a null node leaves them untouched.
        /// </summary>
        public static int Money = 100;
        public static int MoneyType = 2;

        public static readonly string urlKey = "CheckinConfig";
        public static void Parse(XmlNode node)
        {
            if (node != null)
            {
                Money = int.Parse(node.Attributes["mnum"].Value);
                // Only the last decimal digit of mtype is kept, so mtype 12 gives MoneyType 2.
                MoneyType = int.Parse(node.Attributes["mtype"].Value) % 10;
                
                XmlNodeList _XmlNodeList = node.ChildNodes;
                // Rebuilt only when the node is present; a duplicate year makes Add throw.
                CheckinYearDic = new Dictionary<int, List<CheckinMonth>>();
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        int year = int.Parse(_XmlElement.Attributes["year"].Value);
                        List<CheckinMonth> ConfigMonths = new List<CheckinMonth>();
                        foreach (XmlElement _XmlElementTemp in _XmlElement)
                        {
                            CheckinMonth config = new CheckinMonth();
                            config.Month = int.Parse(_XmlElementTemp.Attributes["month"].Value);
                            config.Days7 = get(_XmlElementTemp.Attributes["days7"].Value);
                            config.Days14 = get(_XmlElementTemp.Attributes["days14"].Value);
                            config.Days28 = get(_XmlElementTemp.Attributes["days28"].Value);

                            config.Days = new List<CheckinDay>();
                            // Each day element becomes one CheckinDay in document order; Day is
                            // not checked against the month.
                            foreach (XmlElement _temp in _XmlElementTemp)
                            {
                                CheckinDay temp = new CheckinDay();
                                temp.Day = int.Parse(_temp.Attributes["day"].Value);
                                // The attribute is split on ':' into ID and Value; text without a
                                // colon makes index [1] throw.
                                temp.Normal = new IDValue()
                                {
                                    ID = int.Parse(_temp.Attributes["normalrewards"].Value.Split(':')[0]),
                                    Value = int.Parse(_temp.Attributes["normalrewards"].Value.Split(':')[1])
                                };
                                temp.Vip = new IDValue()
                                {
                                    ID = int.Parse(_temp.Attributes["viprewards"].Value.Split(':')[0]),
                                    Value = int.Parse(_temp.Attributes["viprewards"].Value.Split(':')[1])
                                };
                                config.Days.Add(temp);
                            }
                            ConfigMonths.Add(config);

                        }
                        CheckinYearDic.Add(year, ConfigMonths);

                    }
                }
            }
        }

        /// <summary>
        /// Turns text such as "3:100,5:2" into two pairs, (3,100) and (5,2); an empty string fails
        /// int.Parse.
        /// </summary>
        static List<IDValue> get(string text)
        {
            List<IDValue> temp = new List<IDValue>();
            string[] _s = text.Split(',');
            foreach (string t in _s)
            {
                temp.Add(new IDValue() { ID = int.Parse(t.Split(':')[0]), Value = int.Parse(t.Split(':')[1]) });
            }
            return temp;
        }
    }
}
