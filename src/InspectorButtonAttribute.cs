using System;

/// <summary>
/// Shows a button in the inspector that calls the marked parameterless method.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class InspectorButtonAttribute : Attribute
{
}
