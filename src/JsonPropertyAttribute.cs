using System;

/// <summary>
/// The JSON key that a field or property is read from and written to.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class JsonPropertyAttribute : Attribute
{
	public string PropertyName { get; private set; }

	public JsonPropertyAttribute(string propertyName)
	{
		PropertyName = propertyName;
	}
}
