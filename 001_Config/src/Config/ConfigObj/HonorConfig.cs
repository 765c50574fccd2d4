/*
 * Reads one XML node whose child sections fill several tables. Honor and Circle rows go into two
 * HonorConfig dictionaries that each Parse rebuilds. Rows under levelexp, followlist and
 * corpgrades are passed one by one to the Add methods of PlayerLevelConfig, PlayerFollowConfig and
 * ZhanDuiGradeConfig. Those three keep their static dictionaries for the life of the program, so
 * they are filled through HonorConfig.Parse and never cleared. Lookups return names, icons, whole
 * rows or counts, with empty, null or default values on a miss.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
   /// <summary>
   /// One player level row, keyed by level number.
   /// </summary>
   public class PlayerLevelConfig
    {
        public int Level;
        public int Exp;
        public string Name=string.Empty;
        public string Des = string.Empty;
        public string Time=string.Empty;
        public string Texture=string.Empty;
        public string SoundName=string.Empty;
        public string Sound = string.Empty;

      
        
        /// <summary>
        /// Initialized once and never cleared, so a second Parse keeps old levels and only adds new
        /// ones.
        /// </summary>
        private static Dictionary<int, PlayerLevelConfig> LevelDic = new Dictionary<int, PlayerLevelConfig>();
        public static void Add(XmlElement xel)
        {
            PlayerLevelConfig config = new PlayerLevelConfig();
            // level and exp must be integers; a missing one yields an empty string and int.Parse
            // throws.
            config.Level = int.Parse(xel.GetAttribute("level"));
            config.Exp = int.Parse(xel.GetAttribute("exp"));
            config.Name = xel.GetAttribute("name");
            config.Des = xel.GetAttribute("Descript");
            config.Time = xel.GetAttribute("time");
            config.Texture = xel.GetAttribute("texture");
            config.SoundName = xel.GetAttribute("soundname");
            config.Sound = xel.GetAttribute("sound");

            // The first row for a level wins; later duplicates are only logged.
            if (!LevelDic.ContainsKey(config.Level))
            {
                LevelDic.Add(config.Level, config);
            }
            else
            {
                Debuger.Log("已存在："+config.Level);
            }
         }

        /// <summary>
        /// Never returns null: an unknown level gives a fresh instance with Level and Exp 0 and
        /// empty strings.
        /// </summary>
        public static PlayerLevelConfig Get(int level)
        {
            if (LevelDic.ContainsKey(level))
            {
                return LevelDic[level];
            }
            return new PlayerLevelConfig();
        }
        /// <summary>
        /// Returns the level's Exp as a float, or 1 when the level is unknown; a level row with exp
        /// 500 gives 500f.
        /// </summary>
        public  static float GetCapacity(int level)
        {
            if (LevelDic.ContainsKey(level))
            {
                return LevelDic[level].Exp;
            }
            return 1;
        }
    }

    /// <summary>
    /// Follower cost row keyed by OldNum, with Num and Money read from the num and money
    /// attributes.
    /// </summary>
    public class PlayerFollowConfig
    {
        public int OldNum;
        public int Num;
        public int Money;
       
        
        private static Dictionary<int, PlayerFollowConfig> FollowDic = new Dictionary<int, PlayerFollowConfig>();
        public static void Add(XmlElement xel)
        {
            PlayerFollowConfig config = new PlayerFollowConfig();
            config.OldNum = int.Parse(xel.GetAttribute("oldnum"));
            config.Num = int.Parse(xel.GetAttribute("num"));
            config.Money = int.Parse(xel.GetAttribute("money"));

            // As with levels, the first row for an OldNum is kept and later ones are logged.
            if (!FollowDic.ContainsKey(config.OldNum))
            {
                FollowDic.Add(config.OldNum, config);
            }
            else
            {
                Debuger.Log("已存在：" + config.OldNum);
            }
        }

        public static PlayerFollowConfig Get(int oldnum)
        {
            if (FollowDic.ContainsKey(oldnum))
            {
                return FollowDic[oldnum];
            }
            // Unlike the level table, a miss returns null, so callers must check.
            return null;
        }
    }


    /// <summary>
    /// Team grade row: Member is read from the num attribute and Cups from cups.
    /// </summary>
    public class ZhanDuiGradeConfig
    {
        public int Grade;
        public int Cups;
        public int Member;
        
 
        private static Dictionary<int, ZhanDuiGradeConfig> GradeDic = new Dictionary<int, ZhanDuiGradeConfig>();
        public static void Add(XmlElement xel)
        {
            ZhanDuiGradeConfig config = new ZhanDuiGradeConfig();
            config.Grade = int.Parse(xel.GetAttribute("grade"));
            config.Cups = int.Parse(xel.GetAttribute("cups"));
            config.Member = int.Parse(xel.GetAttribute("num"));
            
            // Duplicate grades are dropped silently, with no log.
            if (!GradeDic.ContainsKey(config.Grade))
            {
                GradeDic.Add(config.Grade, config);
            }
        }

        public static ZhanDuiGradeConfig Get(int grade)
        {
            if (GradeDic.ContainsKey(grade))
            {
                return GradeDic[grade];
            }

            // A miss gives a blank instance with all fields 0.
            return new ZhanDuiGradeConfig();
        }
        /// <summary>
        /// Counts the distinct grades loaded so far, across all Parse calls.
        /// </summary>
        public static int Count
        {
            get { return GradeDic.Count; }
        }
    }

    public class HonorConfig
    {
        public static readonly string urlKey = "HonorConfig";
        public int Id;
        public  string Icon;
        public string Name;
        public string Descript=string.Empty;
       

        /// <summary>
        /// Both tables are null until Parse runs; HonorDicCount and CircleDicCount read Count
        /// without a null check, so they throw before then.
        /// </summary>
        static  Dictionary<int, HonorConfig> HonorDictionary;
        static Dictionary<int, HonorConfig> CircleDictionary;

        public static void Parse(XmlNode node)
        {
            // Rebuilt before the null check, so Parse(null) leaves both tables empty rather than
            // null.
            HonorDictionary = new Dictionary<int, HonorConfig>();
            CircleDictionary = new Dictionary<int, HonorConfig>();
           
            if (node != null)
            {
            
                XmlNodeList _XmlNodeList = node.ChildNodes;
                if (_XmlNodeList != null && _XmlNodeList.Count > 0)
                {
                    //1.Honor
                    //2.Circle

                    foreach (XmlElement _XmlElement in _XmlNodeList)
                    {
                        // Sections are told apart by element name, which is case-sensitive; a
                        // section with any other name is ignored.
                        if (_XmlElement.Name=="Honor")
                        {
                            // Every child of a section must be an element, or the cast in foreach
                            // throws.
                            foreach (XmlElement xel in _XmlElement)
                            {
                                HonorConfig config = new HonorConfig();
                                config.Id = int.Parse(xel.GetAttribute("Id"));
                                config.Name = xel.GetAttribute("Name");
                                config.Icon = xel.GetAttribute("Icon");
                                if (_XmlElement.GetAttribute("Name") != null)
                                {
                                    config.Name = xel.GetAttribute("Name");
                                }
                                // A repeated Id within Honor makes Add throw and ends the whole
                                // Parse, leaving later sections unread.
                                HonorDictionary.Add(config.Id, config);
                            }
                       }
                        
                        else if (_XmlElement.Name == "Circle")
                        {
                            foreach (XmlElement xel in _XmlElement)
                            {
                                HonorConfig config = new HonorConfig();
                                config.Id = int.Parse(xel.GetAttribute("Id"));
                                config.Name = xel.GetAttribute("Name");
                                config.Icon = xel.GetAttribute("Icon");
                                // Only Circle rows read Descript; Honor rows keep the empty
                                // default.
                                config.Descript = xel.GetAttribute("Descript");
                                if (_XmlElement.GetAttribute("Name") != null)
                                {
                                    config.Name = xel.GetAttribute("Name");
                                }
                                CircleDictionary.Add(config.Id, config);
                            }
                        }
                        else if (_XmlElement.Name == "levelexp")
                        {
                           
                            foreach (XmlElement xel in _XmlElement)
                            {
                              // Each row is handed over as the raw element; PlayerLevelConfig.Add
                              // does its own parsing and duplicate check.
                              PlayerLevelConfig.Add(xel);
                            }
                        }
                        else if (_XmlElement.Name == "followlist")
                        {

                            foreach (XmlElement xel in _XmlElement)
                            {
                                PlayerFollowConfig.Add(xel);
                            }
                        }
                        else if (_XmlElement.Name == "corpgrades")
                        {

                            foreach (XmlElement xel in _XmlElement)
                            {
                                ZhanDuiGradeConfig.Add(xel);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the empty string for an unknown id or before Parse, never null.
        /// </summary>
        public static string GetHonorDicNameByID(int id)
        {
            if (HonorDictionary != null && HonorDictionary.ContainsKey(id))
            {
                return HonorDictionary[id].Name;
            }
            return string.Empty;
        }
        public static string GetHonorIconByID(int id)
        {
            if (HonorDictionary != null && HonorDictionary.ContainsKey(id))
            {
                return HonorDictionary[id].Icon;
            }
            return string.Empty;
        }
        public static int HonorDicCount
        {
            get { return HonorDictionary.Count; }
        }
        public static Dictionary<int, HonorConfig> GetHonorDic()
        {
            return HonorDictionary;
        }
        /// <summary>
        /// Unlike the string getters, a miss here returns null.
        /// </summary>
        public static HonorConfig GetCircleConfigByID(int id)
        {
            if (CircleDictionary != null && CircleDictionary.ContainsKey(id))
            {
                return CircleDictionary[id];
            }
            return null;
        }
        public static string GetCircleIconByID(int id)
        {
            if (CircleDictionary != null && CircleDictionary.ContainsKey(id))
            {
                return CircleDictionary[id].Icon;
            }
            return string.Empty;
        }
        public static int CircleDicCount
        {
            get { return CircleDictionary.Count; }
        }
        /// <summary>
        /// Hands out the live table, so changes made by callers affect every later lookup.
        /// </summary>
        public static Dictionary<int, HonorConfig> GetCircleDic()
        {
            return CircleDictionary;
        }

    }
}
