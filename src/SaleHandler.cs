/*
 * Reports how many seconds remain of a 30-minute sale whose start time is kept as a string in
 * PlayerPrefs, and forgets that start time once the sale has ended.
 */
using UnityEngine;
using System;

public class SaleHandler
{
	public static string PREF_LAST_SALE_VERSION = "ss flag";
	public static string PREF_LAST_SALE_START_TIME = "ss time";
	public const int SALE_DURATION_MIN = 30;

	public SaleHandler() {

	}

	public int getSaleTimeLeft()
	{
		// -1 means no sale: either no start time is stored or it has expired.
		int timeLeftSec = -1;

		if(PlayerPrefs.HasKey(PREF_LAST_SALE_START_TIME)) {
			string saleStartTime = PlayerPrefs.GetString(PREF_LAST_SALE_START_TIME);
			DateTime stDate = Convert.ToDateTime(saleStartTime);
			DateTime enDate = stDate.AddMinutes(SALE_DURATION_MIN);
			if(DateTime.Compare(enDate, DateTime.Now) >= 0) {
				// With 10 minutes left this returns 600; fractions of a second are truncated.
				timeLeftSec = (int)enDate.Subtract(DateTime.Now).TotalSeconds;
			} else {
				//discard timer
				PlayerPrefs.DeleteKey(PREF_LAST_SALE_START_TIME);
			}
		}

		return timeLeftSec;
	}

}
