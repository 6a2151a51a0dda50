using System;
using UnityEngine;

public static class Colors
{
	/// <summary>
	/// The colors used for the emitters in the gameplay.
	/// </summary>
	public static Color[] EntityColors = null;
	
	private static int lastIndex;

	public static Color Xmas2015Text = new Color(0.992f, 0.031f, 0.294f, 1f);
	public static Color Xmas2015TextDark = new Color(0.784f, 0.031f, 0f, 1f);

	public static void InitColors()
	{
		CheckForHoliday();
		
		if (EntityColors == null || EntityColors.Length == 0)
		{
			EntityColors = new Color[]
			{
				new Color(0.996f, 0.796f, 0f, 1f),
				new Color(0.196f, 0.796f, 0.992f, 1f),
				new Color(0.996f, 0.2f, 0.6f, 1f),
				new Color(0.49f, 0.69f, 0.157f, 1f),
				new Color(0.62f, 0.251f, 0.996f, 1f),
			};
		}
		
		lastIndex = UnityEngine.Random.Range(0, EntityColors.Length);
	}

	/// <summary>
	/// Switches to the holiday colors, given it is the 25.12.
	/// </summary>
	private static void CheckForHoliday()
	{
		var today = DateTime.Now;
		
		if (today.Day == 25 && today.Month == 12)
		{
			EntityColors = new Color[]
			{
				new Color(0.4f, 0.796f, 0.4f, 1f),
				new Color(0.285f, 0.569f, 0.287f, 1f),
				new Color(0.992f, 0.031f, 0.294f, 1f),
				new Color(0.784f, 0.031f, 0f, 1f),
				new Color(0.784f, 0.784f, 0.784f, 1f),
			};
			
		}
	}
	
	/// <summary>
	/// Gets the color based on the last index and the length of the array.
	/// </summary>
	/// <returns>The color.</returns>
	public static Color GetNext()
	{
		lastIndex = (lastIndex + 1) % EntityColors.Length;
		return EntityColors[lastIndex];
	}
	
	/// <summary>
	/// Gets the array element based on a random number.
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="notSameTwice">If set to <c>true</c> not same twice.</param>
	public static Color GetRandom(bool notSameTwice)
	{
		int newIndex;
		if (notSameTwice)
		{
			newIndex = (lastIndex + UnityEngine.Random.Range(1, EntityColors.Length)) % EntityColors.Length;
		}
		else
		{
			newIndex = UnityEngine.Random.Range(0, EntityColors.Length);
		}
		
		lastIndex = newIndex;
		return EntityColors[newIndex];
	}
	
	public static Color GetSteppedRandom(int minStep, int maxStep)
	{
		lastIndex = (lastIndex + UnityEngine.Random.Range(minStep, maxStep)) % EntityColors.Length;
		
		return EntityColors[lastIndex];
	}
		
}
