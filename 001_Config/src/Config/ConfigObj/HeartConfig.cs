/*
 * Plain holder of four integer settings, with no parsing or lookup logic.
 */
namespace Config.ConfigObj
{
	public class HeartConfig
	{
		public int min;
		public int max;
		public int mulcoe;
		public int extnum;
	}
}
