/// <summary>
/// Target platforms, with Unknown as the first and default value.
/// </summary>
public enum Platform
{
    Unknown,
    Windows,
    Mac,
    Linux,
    PS4,
    XboxOne
}
