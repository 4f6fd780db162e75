using UnityEngine;

/// <summary>
/// Annotate a property with this attribute to prevent it from being 
/// edited in the inspector.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
	/// <summary>
	/// Takes no arguments; it only tags the field for an inspector drawer.
	/// </summary>
	public ReadOnlyAttribute()
	{}
}
