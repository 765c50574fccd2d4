/*
 * Loads ladder steps per season from XML and, while loading, computes and caches each step's
 * vertical height. Parse resets both static tables and passes every step it adds straight to
 * GetHight, so heights are cached in file order. GetStep then turns a height back into a step.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
	public class LadderConfig
	{
		public const float unitX = 5.5f;

		public const float unitY = 2.1f;

		public const float hightY = 1.9f;

		public static readonly string urlKey = "LadderConfig";

		public int Id;

		public int Stars;

		public int Type;

		public int ObjID;

		/// <summary>
		/// Keyed by season, then by step id; a repeated id within one season makes Add throw.
		/// </summary>
		private static Dictionary<int, Dictionary<int, LadderConfig>> Dictionary;

		private static Dictionary<int, Dictionary<int, float>> HightDictionary;

		public static void Parse(XmlNode node)
		{
			Dictionary = new Dictionary<int, Dictionary<int, LadderConfig>>();
			HightDictionary = new Dictionary<int, Dictionary<int, float>>();
			if (node == null)
			{
				return;
			}
			XmlNodeList childNodes = node.ChildNodes;
			if (childNodes == null || childNodes.Count <= 0)
			{
				return;
			}
			foreach (XmlElement item in childNodes)
			{
				int key = int.Parse(item.GetAttribute("season"));
				if (!Dictionary.ContainsKey(key))
				{
					Dictionary.Add(key, new Dictionary<int, LadderConfig>());
				}
				foreach (XmlElement childNode in item.ChildNodes)
				{
					LadderConfig ladderConfig = new LadderConfig();
					ladderConfig.Id = int.Parse(childNode.GetAttribute("id"));
					ladderConfig.Stars = int.Parse(childNode.GetAttribute("stars"));
					ladderConfig.Type = int.Parse(childNode.GetAttribute("type"));
					ladderConfig.ObjID = int.Parse(childNode.GetAttribute("objid"));
					Dictionary[key].Add(ladderConfig.Id, ladderConfig);
					GetHight(key, ladderConfig.Id);
				}
			}
		}

		public static LadderConfig Get(int season, int id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(season) && Dictionary[season].ContainsKey(id))
			{
				return Dictionary[season][id];
			}
			// A missing season or step comes back as a fresh object with Type 0.
			return new LadderConfig();
		}

		public static LadderConfig GetReward(int id)
		{
			if (Dictionary != null)
			{
				// The id is shifted by baseFloor before the lookup in the current season. For
				// example, with a baseFloor of 100, id 105 reads step 5.
				int curSeason = AccumulationManager.curSeason;
				id -= AccumulationManager.baseFloor;
				if (Dictionary.ContainsKey(curSeason) && Dictionary[curSeason].ContainsKey(id))
				{
					return Dictionary[curSeason][id];
				}
			}
			return new LadderConfig();
		}

		/// <summary>
		/// A Type 0 step rises 2.1 above the step below, or 3.99 if that step has a Type above 0.
		/// Any nonzero Type always rises 3.99. Steps absent from the table count as Type 0, because
		/// Get returns an empty record.
		/// </summary>
		public static float GetHight(int season, int step)
		{
			LadderConfig ladderConfig;
			int belowType = 0;
			float height = 0f;
			if (!HightDictionary.ContainsKey(season))
			{
				HightDictionary.Add(season, new Dictionary<int, float>());
			}
			if (HightDictionary[season].ContainsKey(step))
			{
				height = HightDictionary[season][step];
			}
			else
			{
				// If the step below is already cached, only this step's rise is added to it.
				int belowStep = step - 1;
				if (HightDictionary[season].ContainsKey(belowStep))
				{
					height = HightDictionary[season][belowStep];
					ladderConfig = Get(season, step);
					if (ContainsKey(season, belowStep))
					{
						belowType = Get(season, belowStep).Type;
					}
					else
					{
						belowType = 0;
					}
					if (ladderConfig.Type == 0)
					{
						height += ((belowType > 0) ? 3.99f : 2.1f);
					}
					else
					{
						height += 3.99f;
					}
				}
				else
				{
					// Otherwise the rises are summed from step 1, then 2.1 is dropped so that a
					// Type 0 step 1 sits at 0. Types 0, 1, 0 give running sums 2.1, 6.09 and
					// 10.08, so the heights are 0, 3.99 and 7.98.
					for (int i = 1; i <= step; i++)
					{
						ladderConfig = Get(season, i);
						if (ContainsKey(season, i - 1))
						{
							belowType = Get(season, i - 1).Type;
						}
						else
						{
							belowType = 0;
						}
						if (ladderConfig.Type == 0)
						{
							height += ((belowType > 0) ? 3.99f : 2.1f);
						}
						else
						{
							height += 3.99f;
						}
					}
					height -= 2.1f;
				}
				HightDictionary[season][step] = height;
			}
			return height;
		}

		/// <summary>
		/// Returns the first enumerated cached step whose height exceeds hight, or 1 if none does.
		/// With heights 0, 3.99 and 7.98, a height of 5 gives step 3. The indexer throws
		/// KeyNotFoundException for a season GetHight never saw.
		/// </summary>
		public static int GetStep(int season, float hight)
		{
			int result = 1;
			foreach (KeyValuePair<int, float> item in HightDictionary[season])
			{
				if (hight < item.Value)
				{
					result = item.Key;
					break;
				}
			}
			return result;
		}

		public static bool ContainsKey(int season, int id)
		{
			if (Dictionary.ContainsKey(season) && Dictionary[season].ContainsKey(id))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts seasons, not steps.
		/// </summary>
		public static int Count
		{
			get
			{
				if (Dictionary == null)
				{
					return 0;
				}
				return Dictionary.Count;
			}
		}
	}
}
