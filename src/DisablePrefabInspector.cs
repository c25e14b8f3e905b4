using System;

/// <summary>
/// Marks a component whose prefab values are not edited in the inspector; only instances are.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class DisablePrefabInspector : Attribute
{
}
