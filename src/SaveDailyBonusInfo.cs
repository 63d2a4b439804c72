/*
 * Holds one date; the dated constructor keeps only midnight of that day.
 */
using System;

public class SaveDailyBonusInfo
{
	public DateTime getRewardDate;

	public SaveDailyBonusInfo(){}

	public SaveDailyBonusInfo(DateTime nowDate)
	{
		this.getRewardDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, 0, 0, 0);
	}
}
