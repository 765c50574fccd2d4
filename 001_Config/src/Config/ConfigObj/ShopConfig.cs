/*
 * Loads the shop's item and equipment XML into static lookup tables and derives crafting recipes
 * from them. Parse walks the root's child elements: a team chest discount, heart-count ranges,
 * gold mushroom purchase entries, and item entries. Each item entry becomes a ShopConfig indexed
 * by Id, by EquipType and by ColorFollow group. Once all items are loaded, Parse expands the
 * direct Formula of type 6, 7 and 11 items into flattened recipes through recursive getEquip
 * lookups. The query methods (getEquip, getIcon, getDicByType, getHeartCount, GetCanToComposeID)
 * read the shared static tables, so they give meaningful answers only after Parse.
 * GetCanToComposeID also keeps its own sorted cache of type 6 items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using Config;

namespace Config.ConfigObj
{
    /// <summary>
    /// 道具装备数据节点
    /// </summary>
    public class ShopConfig
    {
        public int Id;
        /// <summary>
        /// Default icon name. Parse assigns Icon from the attribute without an empty check, so
        /// "B00" survives only on instances not built by Parse, such as the blank ShopConfig that
        /// getEquip returns for an unknown id.
        /// </summary>
        public string Icon = "B00";
        /// <summary>
        /// Parse sets IconP and IconI to Icon plus a "p" or "i" suffix; for example, Icon "X1"
        /// gives "X1p" and "X1i". getIcon picks between Icon, IconI and bitmap by EquipType.
        /// </summary>
        public string IconP = string.Empty;
        public string IconI = string.Empty;
        public string Name = string.Empty;
        public int Money;
        public int MoneyType;
        public int UseTime;
        public bool CanPresent = false;
        public string ActivityDes = string.Empty;
        public Vector3 Position = Vector3.zero;
        public int EquipType = 0;
        public int RMoney;
        public int RMoneyType;
        public int PurchaseTimes;
        public int PurchaseNum = 1;
        public string Tips = string.Empty;
        public string KeyName = string.Empty;
        public List<int> SourceItem = new List<int>();
        /// <summary>
        /// Running maximum of every parsed ShopLevel; Parse only ever raises it.
        /// </summary>
        public static int MaxShopLevel = 0;
        public static readonly string urlKey = "ShopConfig";
        /// <summary>
        /// Keeps the default 100 unless a TeamChestsDiscount element carries a non-empty Discount
        /// attribute.
        /// </summary>
        public static int TeamChestsDiscount = 100;
        /// <summary>
        /// 装备字典
        /// </summary>
        public static Dictionary<int, ShopConfig> EquipmentDictionary = new Dictionary<int, ShopConfig>();
        public int UseTimesByDay;
        public int Limit;
        public int Quality;
        /// <summary>
        /// These three default to the time the instance is constructed. Parse overwrites each from
        /// five comma-separated integers read as year, month, day, hour and minute, with seconds
        /// fixed at 0.
        /// </summary>
        public DateTime ShowTime=DateTime.Now;
        public DateTime StartTime = DateTime.Now;
        public DateTime EndTime = DateTime.Now;
        public string HowtoGet=string.Empty;

        /// <summary>
        /// 按类型保存的装备字典
        /// </summary>
        public static Dictionary<int, Dictionary<int,ShopConfig>> EquipTypeDictionary = new Dictionary<int, Dictionary<int, ShopConfig>>();
        /// <summary>
        /// Keyed first by Id / 10, then by Id % 10, and filled by handleComposeFormula for type 6
        /// and type 11 items; for example, Id 6053 lands at EquipLevelDic[605][3].
        /// </summary>
        public static Dictionary<int, Dictionary<int, ShopConfig>> EquipLevelDic = new Dictionary<int, Dictionary<int, ShopConfig>>();
        /// <summary>
        /// Groups items by a non-zero ColorFollow value. An item whose ColorFollow equals its own
        /// Id is filed here alongside the items that point to it.
        /// </summary>
        public static Dictionary<int, Dictionary<int, ShopConfig>> ColorTypeDictionary = new Dictionary<int, Dictionary<int, ShopConfig>>();

        /// <summary>
        /// 素材合成的公式
        /// </summary>
        public Dictionary<int, int> BaseFormula = new Dictionary<int, int>();
        /// <summary>
        /// The direct recipe parsed from ComposeItem, mapping ingredient Id to quantity. It is
        /// empty when the item has no ComposeItem, and the recursive formula methods treat such an
        /// item as a base material.
        /// </summary>
        public Dictionary<int, int> Formula = new Dictionary<int, int>();
        /// <summary>
        /// Every ingredient at any depth, from getEquipAllFormula. It is filled only for type 6 and
        /// type 11 items, and GetCanToComposeID searches it.
        /// </summary>
        public Dictionary<int, int> AllFormulaDic = new Dictionary<int, int>();
        /// <summary>
        /// Stays null unless the Premise attribute is present.
        /// </summary>
        public List<int> PremiseList;
        public string bitmap = string.Empty;
        /// <summary>
        /// Ranges read from HeartCount children and scanned in file order by getHeartCount; Parse
        /// appends to this list without clearing it.
        /// </summary>
        static List<HeartConfig> HeartList = new List<HeartConfig>();
        /// <summary>
        /// Set from the last mushroom entry whose Type is 2 (MonthCardInfo) or 3 (YearCardInfo);
        /// stays null if there is none.
        /// </summary>
        public static MushroomConfig MonthCardInfo;
        public static MushroomConfig YearCardInfo;
        /// <summary>
        /// 金色蘑菇购买列表
        /// </summary>
        public static List<MushroomConfig> MushroomList = new List<MushroomConfig>();
        /// <summary>
        /// Keyed by Product_id. Only the first entry with a given Product_id is kept here, while
        /// MushroomList holds every entry.
        /// </summary>
        public static Dictionary<string, MushroomConfig> MushroomDic = new Dictionary<string, MushroomConfig>();
        /// <summary>
        /// 商店等级
        /// </summary>
        public int ShopLevel;
        public int IsVisiable = 0;
        /// <summary>
        /// 获得描述
        /// </summary>
        public string HowToGetDes = string.Empty;
        public int AddShopExp = 0;
        public int ShopLockVisiable = 0;
        /// <summary>
        /// HowToGetJueBan is read from the HowtoGetOP attribute and IsVisiableJueBan from
        /// IsVisiableinShop, so these attribute names differ from the field names.
        /// </summary>
        public string HowToGetJueBan = string.Empty;
        public int IsVisiableJueBan = 0;
        public string Animation = string.Empty;
        public string SeriesName = string.Empty;
        /// <summary>
        /// Left at int.MaxValue when the Lucky attribute is absent.
        /// </summary>
        public int Lucky = int.MaxValue;
        /// <summary>
        /// Zero, or the item's own Id, places the item in EquipTypeDictionary. Any non-zero value
        /// also files it in ColorTypeDictionary under that value.
        /// </summary>
        public int ColorFollow = 0;
        public int FeaturePos = 0;

        /// <summary>
        /// Scratch array reused by Parse for each date attribute it splits.
        /// </summary>
        static string[] temp;
        /// <summary>
        /// Only EquipmentDictionary is replaced at the start; the other static collections keep
        /// what earlier calls added. Child elements are matched by name, and any other name is
        /// skipped. The recipe post-processing after the loop runs even when node is null.
        /// </summary>
        public static void Parse(XmlNode node)
        {
            if (node != null)
            {
                EquipmentDictionary = new Dictionary<int,ShopConfig>();
                XmlNodeList nodeList = node.ChildNodes;
                if (nodeList != null)
                {
                    if (nodeList.Count > 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            if (element.Name == "TeamChestsDiscount")
                            {
                                if (!string.IsNullOrEmpty(element.GetAttribute("Discount")))
                                {
                                    TeamChestsDiscount = int.Parse(element.GetAttribute("Discount"));
                                }
                            }
                            else if (element.Name == "HeartCount")
                            {

                                // Each child gives an inclusive tickets range from min to max,
                                // with multiplier mulcoe and addend extnum. All four attributes
                                // are required, since int.Parse throws on the empty string
                                // GetAttribute returns for a missing attribute.
                                foreach (XmlElement child in element.ChildNodes)
                                {
                                    HeartConfig hc = new HeartConfig();
                                    hc.min = int.Parse(child.GetAttribute("min"));
                                    hc.max = int.Parse(child.GetAttribute("max"));
                                    hc.mulcoe = int.Parse(child.GetAttribute("mulcoe"));
                                    hc.extnum = int.Parse(child.GetAttribute("extnum"));
                                    HeartList.Add(hc);
                                }
                            }
                            else if (element.Name == "GoldMushroomPurchase")
                            {
                                // Each child becomes a MushroomConfig appended to MushroomList.
                                foreach (XmlElement child in element.ChildNodes)
                                {
                                    MushroomConfig sc = new MushroomConfig();
                                    // Price, id and GoldmushroomNum are required. The remaining
                                    // attributes are optional and keep MushroomConfig's defaults
                                    // when empty.
                                    sc.Price = int.Parse(child.GetAttribute("Price"));
                                    sc.Icon = child.GetAttribute("Icon");
                                    sc.id = int.Parse(child.GetAttribute("id"));
                                    sc.GoldmushroomNum = int.Parse(child.GetAttribute("GoldmushroomNum"));
                                    if (!string.IsNullOrEmpty(child.GetAttribute("Product_id")))
                                    {
                                        sc.Product_id = child.GetAttribute("Product_id");
                                    }
                                    if (!string.IsNullOrEmpty(child.GetAttribute("Product_name")))
                                    {
                                        sc.Product_name = child.GetAttribute("Product_name");
                                    }
                                    if (!string.IsNullOrEmpty(child.GetAttribute("Product_Price")))
                                    {
                                        sc.Product_Price = int.Parse(child.GetAttribute("Product_Price"));
                                    }
                                    if (!string.IsNullOrEmpty(child.GetAttribute("Type")))
                                    {
                                        sc.Type = int.Parse(child.GetAttribute("Type"));
                                    }
                                    if (!string.IsNullOrEmpty(child.GetAttribute("MoneyName")))
                                    {
                                        sc.MoneyName = child.GetAttribute("MoneyName");
                                    }
                                    // A later entry with the same Type replaces the earlier card
                                    // info.
                                    if (sc.Type == 2)
                                    {
                                        MonthCardInfo = sc;
                                    }
                                    else if (sc.Type == 3)
                                    {
                                        YearCardInfo = sc;
                                    }
                                    MushroomList.Add(sc);
                                    if (!MushroomDic.ContainsKey(sc.Product_id))
                                    {
                                        MushroomDic.Add(sc.Product_id, sc);
                                    }
                                }
                            }
                            else if (element.Name == "BallEquipment")
                            {
                                if (element.ChildNodes != null)
                                {
                                    foreach (XmlElement childS in element.ChildNodes)
                                    {
                                        ShopConfig sc = new ShopConfig();
                                        // Id is required; int.Parse throws when it is missing.
                                        sc.Id = int.Parse(childS.GetAttribute("Id"));
                                        sc.Icon = childS.GetAttribute("Icon");
                                        sc.IconP = sc.Icon + "p";
                                        sc.IconI = sc.Icon + "i";
                                        sc.Name = childS.GetAttribute("Name");
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Money")))
                                        {
                                            sc.Money = int.Parse(childS.GetAttribute("Money"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("MoneyType")))
                                        {
                                            sc.MoneyType = int.Parse(childS.GetAttribute("MoneyType"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("UseTime")))
                                        {
                                            sc.UseTime = int.Parse(childS.GetAttribute("UseTime"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("CanPresent")))
                                        {
                                            // Any non-zero value enables CanPresent; for example,
                                            // "2" gives true.
                                            sc.CanPresent = int.Parse(childS.GetAttribute("CanPresent")) == 0 ? false : true;
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Position")))
                                        {
                                            // Converted by QQMath.String2Vector3 only when
                                            // present; otherwise Position stays Vector3.zero.
                                            sc.Position = QQMath.String2Vector3(childS.GetAttribute("Position"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("EquipType")))
                                        {
                                            sc.EquipType = int.Parse(childS.GetAttribute("EquipType"));
                                            // For EquipType 11, IconI is rebuilt by removing four
                                            // characters starting at "_LV" and then appending "i";
                                            // for example, "ring_LV2" becomes "ringi". Icon must
                                            // already be set and must contain "_LV", because
                                            // IndexOf returns -1 otherwise and Remove throws.
                                            if (sc.EquipType == 11)
                                            {
                                                sc.IconI = sc.Icon.Remove(sc.Icon.IndexOf("_LV"), 4) + "i";
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("RMoney")))
                                        {
                                            sc.RMoney = int.Parse(childS.GetAttribute("RMoney"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("RMoneyType")))
                                        {
                                            sc.RMoneyType = int.Parse(childS.GetAttribute("RMoneyType"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("PurchaseTimes")))
                                        {
                                            sc.PurchaseTimes = int.Parse(childS.GetAttribute("PurchaseTimes"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("PurchaseNum")))
                                        {
                                            sc.PurchaseNum = int.Parse(childS.GetAttribute("PurchaseNum"));
                                        }
                                        if (!String.IsNullOrEmpty(childS.GetAttribute("ComposeItem")))
                                        {
                                            // ComposeItem holds "id:count" pairs separated by
                                            // commas, which getFormula turns into Formula.
                                            sc.Formula = getFormula(childS.GetAttribute("ComposeItem"));
                                        }
                                        if (!String.IsNullOrEmpty(childS.GetAttribute("Tips")))
                                        {
                                            sc.Tips = childS.GetAttribute("Tips");
                                        }
                                        if (!String.IsNullOrEmpty(childS.GetAttribute("SourceItem")))
                                        {
                                            sc.SourceItem = CommonUtil.StringSpliterInt(childS.GetAttribute("SourceItem"), ',');
                                        }
                                        if (!String.IsNullOrEmpty(childS.GetAttribute("UseTimesByDay")))
                                        {
                                            sc.UseTimesByDay = int.Parse(childS.GetAttribute("UseTimesByDay"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Limit")))
                                        {
                                            sc.Limit = int.Parse(childS.GetAttribute("Limit"));
                                        }
                                        if (!String.IsNullOrEmpty(childS.GetAttribute("KeyName")))
                                        {
                                            sc.KeyName = childS.GetAttribute("KeyName");
                                        }
                                        if(!string.IsNullOrEmpty(childS.GetAttribute("Quality")))
                                        {
                                            sc.Quality = int.Parse(childS.GetAttribute("Quality"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("ShowTime")))
                                        {
                                            temp = childS.GetAttribute("ShowTime").Split(',');
                                            // The split needs at least five parts; any parts after
                                            // the fifth are ignored.
                                            sc.ShowTime = new DateTime(int.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]), int.Parse(temp[3]), int.Parse(temp[4]), 0);
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("StartTime")))
                                        {
                                            temp = childS.GetAttribute("StartTime").Split(',');
                                            sc.StartTime = new DateTime(int.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]), int.Parse(temp[3]), int.Parse(temp[4]), 0);
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("EndTime")))
                                        {
                                            temp = childS.GetAttribute("EndTime").Split(',');
                                            sc.EndTime = new DateTime(int.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]), int.Parse(temp[3]), int.Parse(temp[4]), 0);
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Animation")))
                                        {
                                            sc.Animation = childS.GetAttribute("Animation");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Premise")))
                                        {
                                            // A comma list in which every part must parse as an
                                            // integer.
                                            string[] array = childS.GetAttribute("Premise").Split(',');
                                            sc.PremiseList = new List<int>();
                                            foreach (var item in array)
                                            {
                                                sc.PremiseList.Add(int.Parse(item));
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("ShopLevel")))
                                        {
                                            sc.ShopLevel = int.Parse(childS.GetAttribute("ShopLevel"));
                                            if (MaxShopLevel < sc.ShopLevel)
                                            {
                                                MaxShopLevel = sc.ShopLevel;
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("IsVisiable")))
                                        {
                                            sc.IsVisiable = int.Parse(childS.GetAttribute("IsVisiable"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("IsVisiableinShop")))
                                        {
                                            sc.IsVisiableJueBan = int.Parse(childS.GetAttribute("IsVisiableinShop"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("bitmap")))
                                        {
                                            sc.bitmap = childS.GetAttribute("bitmap");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("AddShopExp")))
                                        {
                                            sc.AddShopExp = int.Parse(childS.GetAttribute("AddShopExp"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("ShopLockVisiable")))
                                        {
                                            sc.ShopLockVisiable = int.Parse(childS.GetAttribute("ShopLockVisiable"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("HowtoGet")))
                                        {
                                            sc.HowtoGet = childS.GetAttribute("HowtoGet");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("HowtoGetDes")))
                                        {
                                            sc.HowToGetDes = childS.GetAttribute("HowtoGetDes");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("HowtoGetOP")))
                                        {
                                            sc.HowToGetJueBan = childS.GetAttribute("HowtoGetOP");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("Lucky")))
                                        {
                                            sc.Lucky = int.Parse(childS.GetAttribute("Lucky"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("ColorFollow")))
                                        {
                                            sc.ColorFollow = int.Parse(childS.GetAttribute("ColorFollow"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("SeriesName")))
                                        {
                                            sc.SeriesName = childS.GetAttribute("SeriesName");
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("FeaturePos")))
                                        {
                                            sc.FeaturePos = int.Parse(childS.GetAttribute("FeaturePos"));
                                        }
                                        if (!string.IsNullOrEmpty(childS.GetAttribute("ActivityDes")))
                                        {
                                            sc.ActivityDes = childS.GetAttribute("ActivityDes");
                                        }
                                        // Add throws on a repeated Id, which aborts the rest of
                                        // Parse.
                                        EquipmentDictionary.Add(sc.Id, sc);
                                        // 自己的id和用户设置的id相同，则将这个ID存入到物品类型列表中。
                                        if (sc.ColorFollow == 0 || sc.ColorFollow == sc.Id)
                                        {
                                            if (!EquipTypeDictionary.ContainsKey(sc.EquipType))
                                            {
                                                EquipTypeDictionary.Add(sc.EquipType, new Dictionary<int, ShopConfig>());
                                            }
                                            EquipTypeDictionary[sc.EquipType].Add(sc.Id, sc);
                                        }

                                        // Example: items 501 and 502, both with ColorFollow 501,
                                        // give ColorTypeDictionary[501] = {501, 502}, while only
                                        // 501 appears in EquipTypeDictionary.
                                        if(sc.ColorFollow != 0)
                                        {
                                            if (!ColorTypeDictionary.ContainsKey(sc.ColorFollow))
                                            {
                                                ColorTypeDictionary.Add(sc.ColorFollow, new Dictionary<int, ShopConfig>());
                                            }
                                            ColorTypeDictionary[sc.ColorFollow].Add(sc.Id, sc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This has to run after every item is in EquipmentDictionary, because the recursive
            // formula methods look up ingredients by Id. Type 6 items get EquipLevelDic entries
            // plus flattened base and full recipes.
            Dictionary<int, ShopConfig> shellComposeFormula = getDicByType(6);
            handleComposeFormula(shellComposeFormula);

            foreach (var info in shellComposeFormula.Values)
            {
                info.BaseFormula = getEquipBaseFormula(info.Id);
                info.AllFormulaDic = getEquipAllFormula(info.Id);
            }
            // Type 7 items get only BaseFormula; their AllFormulaDic stays empty.
            Dictionary<int, ShopConfig> FragmentEquip = getDicByType(7);
            foreach (var info in FragmentEquip.Values)
            {
                info.BaseFormula = getEquipBaseFormula(info.Id);
            }
            // Type 11 items are processed the same way as type 6.
            Dictionary<int, ShopConfig> equipsMix = getDicByType(11);
            handleComposeFormula(equipsMix);
            foreach (var info in equipsMix.Values)
            {
                info.BaseFormula = getEquipBaseFormula(info.Id);
                info.AllFormulaDic = getEquipAllFormula(info.Id);
            }
        }
        /// <summary>
        /// 预处理
        /// </summary>
        /// <param name="dic"></param>
        static void handleComposeFormula(Dictionary<int, ShopConfig> dic)
        {
            // Together, Id / 10 and Id % 10 recover the Id (6053 gives 605 and 3), so distinct
            // items never share a slot within one call.
            foreach (var item in dic.Values)
            {
                int Key = item.Id / 10;
                int KeyID = item.Id % 10;
                if (!EquipLevelDic.ContainsKey(Key))
                {
                    EquipLevelDic.Add(Key, new Dictionary<int, ShopConfig>());
                }
                EquipLevelDic[Key].Add(KeyID, item);
            }
        }


        /// <summary>
        /// Turns "101:2,102:1" into {101: 2, 102: 1}. Each pair needs both parts, and a repeated
        /// ingredient Id makes Add throw.
        /// </summary>
        static Dictionary<int,int> getFormula(string text)
        {
            Dictionary<int, int> dic = new Dictionary<int,int>();
            string[] array = text.Split(',');
            foreach (var item in array)
            {
                string[] arrayItem = item.Split(':');
                dic.Add(int.Parse(arrayItem[0]), int.Parse(arrayItem[1]));
            }
            return dic;
        }

        /// <summary>
        /// Use this to test whether an item exists, since getEquip never returns null.
        /// </summary>
        public static bool ContainsKey(int id)
        {
            return EquipmentDictionary.ContainsKey(id);
        }

        /// <summary>
        /// For an unknown id, getEquip yields a blank ShopConfig whose EquipType 0 falls to the
        /// default branch and returns IconI, an empty string. Type 9 also takes the default branch.
        /// </summary>
        public static string getIcon(int id)
        {
            ShopConfig info = getEquip(id);
            switch (info.EquipType)
            {
                case 1:
                    return info.Icon;
                case 2:
                    return info.IconI;
                case 3:
                    return info.Icon;
                case 4:
                case 5:
                    return info.IconI;
                case 6:
                    return info.bitmap;
                case 7:
                    return info.Icon;
                case 8:
                    return info.Icon;
                case 10:
                    return info.Icon;
                case 11:
                    return info.IconI;
                case 12:
                    return info.Icon;
                case 13:
                    return info.Icon;
                default:
                    return info.IconI;
            }
        }

        /// <summary>
        /// 获取道具或装备数据配置
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>返回读取到的数据，假如数据不存在的话，则返回空。</returns>
        public static ShopConfig getEquip(int id)
        {
            ShopConfig sc = null;
            EquipmentDictionary.TryGetValue(id, out sc);
            if (sc != null)
            {
                return sc;
            }
            // A missing id is logged and a new default instance is returned, never null and never
            // stored. Its Formula is empty, so callers such as the recursive formula methods can
            // read it without checks and treat the id as a leaf.
            Debuger.Log("nit find key:" + id);
            return new ShopConfig();
        }

        /// <summary>
        /// 获取按类型保存的装备列表
        /// </summary>
        /// <param name="type">装备类型</param>
        /// <returns>返回这个类型的装备字典列表</returns>
        public static Dictionary<int, ShopConfig> getDicByType(int type)
        {
            // Returns the live inner dictionary, so changes made by callers alter the shared
            // index. An unknown type gets a new empty dictionary that is not stored.
            if (EquipTypeDictionary.ContainsKey(type))
            {
                return EquipTypeDictionary[type];
            }
            else
            {
                return new Dictionary<int, ShopConfig>();
            }
        }

        public static Dictionary<int, ShopConfig> getColorDicByType(int id)
        {
            // Same lookup over ColorTypeDictionary, keyed by ColorFollow value.
            if (ColorTypeDictionary.ContainsKey(id))
            {
                return ColorTypeDictionary[id];
            }
            else
            {
                return new Dictionary<int, ShopConfig>();
            }
        }

        public static int getHeartCount(int tickets)
        {
            // The first range in file order whose inclusive bounds contain tickets wins. For
            // example, min 10, max 20, mulcoe 4 and extnum 5 with tickets 12 give 12 * 4 + 5 = 53;
            // with no matching range, the fallback is tickets * 3, i.e. 36.
            foreach (var item in HeartList)
            {
                if (tickets >= item.min && tickets <= item.max)
                {
                    return tickets * item.mulcoe + item.extnum;
                }
            }
            return tickets * 3;
        }

        /// <summary>
        /// Direct ingredients are added in Formula order, and after each one its own
        /// sub-ingredients are merged, with the first value for an Id winning. Example: A = {B:2,
        /// C:1} and B = {D:3} give {B:2, D:3, C:1}. An item without a recipe gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<int, int>  getEquipAllFormula(int id)
        {
            //quantity这个数量是不加成倍数的
            Dictionary<int, int> outDic = new Dictionary<int, int>();
            if (getEquip(id).Formula.Count > 0)
            {
                foreach (var item in getEquip(id).Formula)
                {
                    outDic.Add(item.Key, item.Value);
                    // An ingredient missing from EquipmentDictionary comes back from getEquip with
                    // an empty Formula, so it is not expanded.
                    if (getEquip(item.Key).Formula.Count > 0)
                    {
                        Dictionary<int, int> outDicTemp = getEquipAllFormula(item.Key);
                        foreach (var itemT in outDicTemp)
                        {
                            if (!outDic.ContainsKey(itemT.Key))
                            {
                                outDic.Add(itemT.Key, itemT.Value);
                            }
                        }
                    }
                }
            }
            return outDic;
        }
        /// <summary>
        /// 获取装备的素材
        /// </summary>
        /// <param name="id">装备id</param>
        /// <returns>装备素材字典</returns>
        public static Dictionary<int, int> getEquipBaseFormula(int id)
        {
            // Flattens the recipe down to base materials with total quantities. Sub-recipe amounts
            // are multiplied by the parent's quantity and merged by summing. Example: A = {B:2,
            // C:1} and B = {D:3}, with C and D having no recipe, give {D:6, C:1}.
            Dictionary<int, int> outDic = new Dictionary<int, int>();
            if (getEquip(id).Formula.Count > 0)
            {
                foreach (var item in getEquip(id).Formula)
                {
                    if (getEquip(item.Key).Formula.Count > 0)
                    {
                        Dictionary<int, int> outDicTemp = getEquipBaseFormula(item.Key);//递归
                        foreach (var itemT in outDicTemp)
                        {
                            if (!outDic.ContainsKey(itemT.Key))
                            {
                                outDic.Add(itemT.Key, itemT.Value * item.Value);
                            }
                            else
                            {
                                outDic[itemT.Key] += itemT.Value * item.Value;
                            }
                        }
                    }
                    else
                    {
                        if (!outDic.ContainsKey(item.Key))
                        {
                            outDic.Add(item.Key, item.Value);
                        }
                        else
                        {
                            outDic[item.Key] += item.Value;
                        }
                    }
                }
            }
            else
            {
                // Reached only when the requested id itself has no recipe, since recipe-less
                // ingredients are handled inline above; such an item yields {id: 1}.
                outDic.Add(id, 1);
            }
            return outDic;
        }

        /// <summary>
        /// 是否是新的装备[脱层泡钻]
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static bool IsNewShell(int Id)
        {
            // Integer division by 100 drops the last two digits: 6005 gives 60 and returns false,
            // while 6105 gives 61 and returns true.
            if (Id / 100 != 60)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取对应金币，钻石的名字
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sprite"></param>
        public static void GetMoneySpriteName(int type, UISprite sprite)
        {
            // Types 1, 2 and 7 set a sprite name and aspect ratio; any other type leaves both as
            // they were.
            switch (type)
            {
                case 1:
                    sprite.spriteName = "caidou";
                    sprite.aspectRatio = 0.86956f;
                    break;
                case 2:
                    sprite.spriteName = "bbtang";
                    sprite.aspectRatio = 0.86956f;
                    break;
                case 7:
                    sprite.spriteName = "mogu";
                    sprite.aspectRatio = 1f;
                    break;
                default:
                    break;
            }
            // Width follows the sprite's current height and ratio, truncated by the cast: height
            // 46 at 0.86956 gives 39.99976, so the width is 39.
            sprite.width = (int)(sprite.height * sprite.aspectRatio);
        }

        public static void SetQulityInfo(UITexture sprite, UILabel lable, int count)
        {
            // Only the label is written, with count as its text.
            if (lable != null)
            {
                lable.text = count.ToString();
            }
        }
        /// <summary>
        /// Built on the first GetCanToComposeID call that finds type 6 items and reused afterwards,
        /// so a later Parse does not refresh it while it is non-empty.
        /// </summary>
        static List<ShopConfig> ShellList = new List<ShopConfig>();
        /// <summary>
        /// Looks for a recipe item whose AllFormulaDic contains id: first among the sorted type 6
        /// items, then among type 11 items, each time skipping Ids present in
        /// UINetData.Instance.MyWidgetDic. When force is set, the same two searches repeat without
        /// that check. Returns 0 when nothing matches.
        /// </summary>
        public static int GetCanToComposeID(int id,bool force = false)
        {
            if (ShellList.Count == 0)
            {
                Dictionary<int, ShopConfig> dic = getDicByType(6);
                ShellList.AddRange(dic.Values);
                ShellList.Sort((sc1, sc2) => 
                {
                    // The sort key puts the last digit first: Id + (Id % 10) * 1000000. So 6021
                    // (key 1006021) sorts before 6012 (key 2006012), and items with the same last
                    // digit fall back to Id order.
                    return ((sc1.Id + (sc1.Id % 10) * 1000000) - (sc2.Id + (sc2.Id % 10) * 1000000));
                });
            }
            foreach (var item in ShellList)
            {

                if (item.AllFormulaDic.ContainsKey(id) && !UINetData.Instance.MyWidgetDic.ContainsKey(item.Id))
                {
                    return item.Id;
                }
            }
            // Type 11 items are searched in dictionary enumeration order, not sorted.
            Dictionary<int, ShopConfig> dic1 = getDicByType(11);
            foreach (var item in dic1.Values)
            {
                if (item.AllFormulaDic.ContainsKey(id) && !UINetData.Instance.MyWidgetDic.ContainsKey(item.Id))
                {
                    return item.Id;
                }
            }
            if (force)
            {
                foreach (var item in ShellList)
                {

                    if (item.AllFormulaDic.ContainsKey(id))
                    {
                        return item.Id;
                    }
                }
                dic1 = getDicByType(11);
                foreach (var item in dic1.Values)
                {
                    if (item.AllFormulaDic.ContainsKey(id))
                    {
                        return item.Id;
                    }
                }
            }
            return 0;
        }
    }
}
