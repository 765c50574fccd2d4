/*
 * Builds a chest setting from one comma-separated line; mtype picks whether the line holds only
 * item ids or a start time, an end time and then ids.
 */
using System;
using System.Collections.Generic;

namespace Config.ConfigObj
{
    public class ChestsConfig
    {
        public int type;
        public string startTime;
        public string finishTime;
        public List<int> idlist;

        public ChestsConfig(int mtype, string text)
        {
            // Set before the switch so that an mtype other than 0 or 1 leaves an empty list rather
            // than null, with both times left null.
            idlist = new List<int>();
            type = mtype;
            switch (mtype)
            {
                case 0:
                    idlist = CommonUtil.StringSpliterInt(text, ',');
                    break;
                case 1:
                    string[] array = text.Split(',');
                    // Mode 1 example: "a,b,5,7" gives startTime a, finishTime b and ids 5 and 7; a
                    // non-numeric id makes int.Parse throw.
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (i == 0)
                        {
                            startTime = array[0];
                        }
                        else if (i == 1)
                        {
                            finishTime = array[1];
                        }
                        else
                        {
                            idlist.Add(int.Parse(array[i]));
                        }
                    }
                    break;
            }
        }
    }
}
