/*
 * Serializable description of one customisation item and its unlock rule: CanUnlock tests whether
 * the rule is met right now, separate from the runtime lockState, and GetDateRequirementString
 * names the holiday for date rules.
 */
using UnityEngine;
using System;

[Serializable]
public class CustomisationAsset
{
	public string assetName;
	public Sprite thumbnail;
	public bool hideIfLocked;
	
	public UnlockCondition unlockCondition;
	public int distance;
	public Themes dateOrSpecial;

	[NonSerialized]
	public LockState lockState;

	// can it be unlocked in theory? (ignore whether or not unlocked)
	public virtual bool CanUnlock()
	{
		switch (unlockCondition)
		{
			case UnlockCondition.Distance:
				// Compares a tenth of ScoreManager.TotalDistance, floored, so a total of 1234
				// gives 123, which meets any distance of 123 or less.
				return Mathf.Floor(ScoreManager.TotalDistance * 0.1f) >= distance;
			case UnlockCondition.Date:
				DateTime date = DateTime.Now.Date;
				if (dateOrSpecial == Themes.Xmas)
				{
					// The window is inclusive: Abs(day - 24) <= 1 accepts days 23 to 25 of month
					// 12.
					return date.Month == 12 && Mathf.Abs(date.Day - 24) <= 1;
				}
				else if (dateOrSpecial == Themes.Xmas2015)
				{
					return date.Month == 12 && date.Day >= 3;
				}
				else if (dateOrSpecial == Themes.AusDay)
				{
					return date.Month == 1 && Mathf.Abs(date.Day - 26) <= 1;
				}
				else if (dateOrSpecial == Themes.ChineseNY)
				{
					return date.Month == 2 && Mathf.Abs(date.Day - 19) <= 1;
				}
				// Any other dateOrSpecial value, or any other condition, ends at the final return
				// false.
				break;

			case UnlockCondition.Special:
				if (dateOrSpecial == Themes.Humble)
				{
					return Settings.HumbleBundle;
				}
				else if (dateOrSpecial == Themes.Steam)
				{
					return false;
				}
				break;
		}

		return false;
	}

	public string GetDateRequirementString()
	{
		if (dateOrSpecial == Themes.Xmas) return "Christmas (classic)";
		if (dateOrSpecial == Themes.Xmas2015) return "Christmas";
		if (dateOrSpecial == Themes.AusDay) return "Australia Day";
		if (dateOrSpecial == Themes.ChineseNY) return "Chinese New Year";
		return "Holiday";
	}
}
