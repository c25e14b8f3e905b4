/// <summary>
/// Internal choice of save-data compression: none, CZF, or BZIP2.
/// </summary>
internal enum SaveCompressionType
{
    None,
    CZF,
    BZIP2
}
