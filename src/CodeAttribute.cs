using System;

/// <summary>
/// The code (message name) under which a backend sends a class, e.g. "clientAuthResponse".
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
public sealed class CodeAttribute : Attribute
{
	public string Code { get; private set; }

	public CodeAttribute(string code)
	{
		Code = code;
	}
}
