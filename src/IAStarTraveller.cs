using UnityEngine;

/// <summary>
/// The mask of layers this traveller can move through.
/// </summary>
public interface IAStarTraveller {
	// using an int mask rather than a LayerMask because, although LayerMask has a builtin implicit conversion to int, implicit conversions do not work between interfaces and other types
	int travelLayers { get; set; }
}
