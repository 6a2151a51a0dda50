/// <summary>
/// Trail styles; Random is -1, so Normal is 0, the default Settings loads.
/// </summary>
public enum TrailType
{
	Random = -1,
	Normal,
	Dotted,
	Helix,
	Curve,
	Double,
	Zigzag,
	Wave,
	Pixel,
	Neon
}
