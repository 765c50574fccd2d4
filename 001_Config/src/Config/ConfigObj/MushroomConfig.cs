/*
 * Plain purchase item record with price, icon, count and product fields. Type defaults to 1 and
 * the text fields to empty strings.
 */
using System;

namespace Config.ConfigObj
{
	public class MushroomConfig
	{
		public int id;
		
		public int Price;
		
		public string Icon;
		
		public int GoldmushroomNum;
		
		public int Type = 1;
		
		public string Product_id = string.Empty;
		
		public int Product_Price;
		
		public string MoneyName = string.Empty;
		
		public string Product_name = string.Empty;
	}
}
