using UnityEngine;

/// <summary>
/// Data shared by entity definitions.
/// </summary>
public class EntityDefinition
{
	/// <summary>
	/// Define the entity ocupation on the HUD depending on the device resolution
	/// </summary>
	public float size;
}
