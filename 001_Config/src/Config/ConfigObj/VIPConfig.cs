/*
 * Loads the VIP tables. Root attributes: openlevel (the shop level that opens the merchant) and
 * getextratimes (stone purchases that earn the extra chest). Sections by element name:
 * VIPLevel rows (level, maxexp: experience that fills the level), VIPCard rows (id 1 month card,
 * 2 year card: daynum, sign, ticket, addexp) and ChestPurchase rows (from shop level `level` on,
 * the merchant's diamond and treasure chest ids).
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class VIPConfig
    {
        public class VIPLevelConfig
        {
            public float maxexp;
        }

        public class VIPCardConfig
        {
            public int daynum;
            public int sign;
            public int ticket;
            public int addexp;
        }

        public class ChestPurchaseConfig
        {
            public int diamondchest;
            public int treasurechest;
        }

        public static readonly string urlKey = "VIPConfig";
        public static int openlevel;
        public static int getextratimes;
        private static SortedDictionary<uint, VIPLevelConfig> Levels = new SortedDictionary<uint, VIPLevelConfig>();
        private static Dictionary<int, VIPCardConfig> Cards = new Dictionary<int, VIPCardConfig>();
        private static SortedDictionary<uint, ChestPurchaseConfig> Chests = new SortedDictionary<uint, ChestPurchaseConfig>();

        public static void Parse(XmlNode node)
        {
            Levels = new SortedDictionary<uint, VIPLevelConfig>();
            Cards = new Dictionary<int, VIPCardConfig>();
            Chests = new SortedDictionary<uint, ChestPurchaseConfig>();
            if (node == null)
            {
                return;
            }
            XmlElement root = (XmlElement)node;
            openlevel = int.Parse(root.GetAttribute("openlevel"));
            getextratimes = int.Parse(root.GetAttribute("getextratimes"));
            foreach (XmlElement element in node.ChildNodes)
            {
                foreach (XmlElement child in element.ChildNodes)
                {
                    if (element.Name == "VIPLevel")
                    {
                        VIPLevelConfig level = new VIPLevelConfig();
                        level.maxexp = float.Parse(child.GetAttribute("maxexp"));
                        Levels.Add(uint.Parse(child.GetAttribute("level")), level);
                    }
                    else if (element.Name == "VIPCard")
                    {
                        VIPCardConfig card = new VIPCardConfig();
                        card.daynum = int.Parse(child.GetAttribute("daynum"));
                        card.sign = int.Parse(child.GetAttribute("sign"));
                        card.ticket = int.Parse(child.GetAttribute("ticket"));
                        card.addexp = int.Parse(child.GetAttribute("addexp"));
                        Cards.Add(int.Parse(child.GetAttribute("id")), card);
                    }
                    else if (element.Name == "ChestPurchase")
                    {
                        ChestPurchaseConfig chest = new ChestPurchaseConfig();
                        chest.diamondchest = int.Parse(child.GetAttribute("diamondchest"));
                        chest.treasurechest = int.Parse(child.GetAttribute("treasurechest"));
                        Chests.Add(uint.Parse(child.GetAttribute("level")), chest);
                    }
                }
            }
        }

        public static VIPLevelConfig GetVIPLevel(uint level)
        {
            VIPLevelConfig config;
            return Levels.TryGetValue(level, out config) ? config : null;
        }

        public static VIPCardConfig GetVIPCard(int id)
        {
            VIPCardConfig config;
            return Cards.TryGetValue(id, out config) ? config : null;
        }

        public static uint GetVIPMaxLevel()
        {
            uint max = 0;
            foreach (uint level in Levels.Keys)
            {
                max = level;
            }
            return max;
        }

        /// <summary>
        /// The level reached from level with exp when addexp more is earned: each full maxexp
        /// moves one level up, to the highest level at most.
        /// </summary>
        public static uint GetNextLevel(uint level, int exp, int addexp)
        {
            float left = exp + addexp;
            VIPLevelConfig config;
            while (Levels.TryGetValue(level, out config) && level < GetVIPMaxLevel() && left >= config.maxexp)
            {
                left -= config.maxexp;
                level++;
            }
            return level;
        }

        /// <summary>
        /// The merchant row of the highest level not above the shop level, or null below the first.
        /// </summary>
        public static ChestPurchaseConfig GetChestPurchase(uint shopLevel)
        {
            ChestPurchaseConfig found = null;
            foreach (KeyValuePair<uint, ChestPurchaseConfig> row in Chests)
            {
                if (row.Key <= shopLevel)
                {
                    found = row.Value;
                }
            }
            return found;
        }
    }
}
