/*
 * Static helpers for platform paths, conversion between DateTime and millisecond timestamps
 * counted from a local-time 1970 epoch, whole-number formatting, and counting calendar days
 * between two moments.
 */
using UnityEngine;
using System;

public class Util 
{
    //模拟环境变量
    public static bool simulationMobile = true;

    //存储可读写路径
    public static string DataPath
    {get{
            return Application.persistentDataPath;
        }}

    //安卓streamingassets 解压路径
    public static string StreamingAssetPath
    { 
        get {
            return "jar:file://" + Application.dataPath + "!/assets";
        }
    }
		
		public static DateTime CovertIntDateTime(double unixTime)
			{
				DateTime start = DateTime.MinValue;
				start = TimeZone.CurrentTimeZone.ToLocalTime( new DateTime(1970,1,1, 0, 0 , 0, 0) ).AddMilliseconds(unixTime);
			return start; 
				
			}
			
			public static long CovertDateTimeInt(System.DateTime time)
			{
				DateTime start = TimeZone.CurrentTimeZone.ToLocalTime( new DateTime(1970,1,1, 0, 0 , 0, 0) );
				// A tick is 100 nanoseconds, so dividing by 10000 gives milliseconds, the same
				// unit CovertIntDateTime takes.
				long t = (time.Ticks - start.Ticks) /10000;
				return t;
			}
			
			
			
			public static string TranslateNumber(double number)
			{
				// The format rounds to a whole number with no decimal point, so 3.6 gives "4".
				return string.Format("{0:0.}",number);
			}
			
			
			public static int DateDiffOfDay( long dateStart,long dateEnd)
			{
				 return DateDiffOfDay( CovertIntDateTime(dateStart), CovertIntDateTime(dateEnd));
			}
			
			
			public static int DateDiffOfDay(DateTime dateStart, DateTime dateEnd) {
				// Reparsing the short date drops the time of day, so 23:00 to 01:00 the next day
				// counts as 1 day.
				DateTime start = Convert.ToDateTime(dateStart.ToShortDateString());
				DateTime end = Convert.ToDateTime(dateEnd.ToShortDateString());
				
				System.TimeSpan sp = end.Subtract(start);
				return sp.Days;
			}
}
