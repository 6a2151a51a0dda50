using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Layer constants and LayerMask helpers. A layer is a bit index from 0 to 31.
/// </summary>
public static class Layers
{
	// Stock layers
	public const int Default = 0;
	public const int TransparentFX = 1;
	public const int IgnoreRaycast = 2;
	public const int Water = 4;
	public const int UI = 5;
	
	// Mission specific layers
	public const int Moon = 8;
	public const int Gravity = 9;
	public const int Planet = 12;
	public const int Wall = 13;
	public const int Moonshard = 15;
	public const int Collectable = 20;
	public const int Touch = 25;
	public const int Background = 30;
	
	// Example Layer
	public const int Example = 0;

	/// <summary>
	/// Converts a series of layer values into a valid layer mask representation.
	/// </summary>
	public static int GetMultipleLayers (params int[] layers)
	{
		int layerMask = 0;
		for (int i = 0; i < layers.Length; i++)
		{
			// The & 31 keeps the shift within an int, so layer 33 maps to bit 1. C# masks int
			// shift counts this way anyway.
			layerMask |= 1 << (layers[i] & 31);
		}
		return layerMask;
	}
	
	/// <summary>
	/// Converts a series of layer values into a valid LayerMask.
	/// </summary>
	public static LayerMask ToLayerMask (params int[] layers)
	{
		LayerMask mask = (LayerMask)0;
		for (int i = 0; i < layers.Length; i++)
		{
			mask.value |= 1 << (layers[i] & 31);
		}
		return mask;
	}

	/// <summary>
	/// Converts a layer value into a valid LayerMask.
	/// </summary>
	public static LayerMask ToLayerMask (int layer)
	{
		// C# masks the shift count to 5 bits, so this matches the & 31 used in the other helpers.
		LayerMask mask = 1 << layer;
		return mask;
	}

	/// <summary>
	/// Adds a specified value to the LayerMask.
	/// </summary>
	public static void AddLayerToMask (ref LayerMask mask, int layer)
	{
		mask.value |= 1 << (layer & 31);
	}

	/// <summary>
	/// Adds a series of layer values to the LayerMask.
	/// </summary>
	public static void AddLayerToMask (ref LayerMask mask, params int[] layers)
	{
		for (int i = 0; i < layers.Length; i++)
		{
			mask.value |= 1 << (layers[i] & 31);
		}
	}

	/// <summary>
	/// Removes a specified value from the LayerMask.
	/// </summary>
	public static void RemoveLayerFromMask (ref LayerMask mask, int layer)
	{
		mask.value &= ~(1 << (layer & 31));
	}

	/// <summary>
	/// Removes a series of layer values from the LayerMask.
	/// </summary>
	public static void RemoveLayerFromMask (ref LayerMask mask, params int[] layers)
	{
		for (int i = 0; i < layers.Length; i++)
		{
			mask.value &= ~(1 << (layers[i] & 31));
		}
	}

	/// <summary>
	/// Checks if this LayerMask contains no layers.
	/// </summary>
	public static bool ContainsNothing (this LayerMask mask)
	{
		return mask.value == 0;
	}

	/// <summary>
	/// Checks if this LayerMask contains a specified layer.
	/// </summary>
	public static bool Contains (this LayerMask mask, int layer)
	{
		return ((mask.value & 1 << layer) != 0);
	}

	/// <summary>
	/// Checks if this LayerMask contains any value from a series of layers.
	/// </summary>
	public static bool ContainsAny (this LayerMask mask, params int[] layers)
	{
		for (int i = 0; i < layers.Length; i++)
		{
			// An empty array returns false.
			if ((mask.value & 1 << layers[i]) != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks if this LayerMask contains all values from a series of layers.
	/// </summary>
	public static bool ContainsAll (this LayerMask mask, params int[] layers)
	{
		for (int i = 0; i < layers.Length; i++)
		{
			// An empty array returns true.
			if ((mask.value & 1 << layers[i]) == 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Checks if this LayerMask handles only a specified layer.
	/// </summary>
	public static bool ContainsOnly (this LayerMask mask, int layer)
	{
		// True only when the mask equals exactly this one bit, so an empty mask returns false.
		return (mask.value ^ 1 << (layer & 31)) == 0;
	}

	/// <summary>
	/// Checks if this LayerMask handles only a series of layer values.
	/// </summary>
	public static bool ContainsOnly (this LayerMask mask, params int[] layers)
	{
		int check = 0;
		for (int i = 0; i < layers.Length; i++)
		{
			// Duplicate layers set the same bit. An empty array matches only an empty mask.
			check |= 1 << (layers[i] & 31);
		}
		return (check ^ mask.value) == 0;
	}

	/// <summary>
	/// Converts every layer in a LayerMask to its text equivalent in the form of a string array.
	/// </summary>
	public static string[] ValueToNames (this LayerMask mask)
	{
		List<string> names = new List<string>();
		for (int i = 0; i < 32; i++)
		{
			// Checks each of the 32 bits in order, so names come out from the lowest layer up.
			if (mask.ContainsAny(i))
			{
				names.Add(LayerMask.LayerToName(i));
			}
		}
		if (names.Count == 0)
		{
			// An empty mask yields a single "Nothing" entry instead of an empty array.
			names.Add("Nothing");
		}
		return names.ToArray();
	}
	

}
