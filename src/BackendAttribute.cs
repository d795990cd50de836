using System;

/// <summary>
/// Names a backend (by a marker type such as Client or ClientAuth) whose answers a class carries;
/// a class may name several.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
public sealed class BackendAttribute : Attribute
{
	public Type Backend { get; private set; }

	public BackendAttribute(Type backend)
	{
		Backend = backend;
	}
}
