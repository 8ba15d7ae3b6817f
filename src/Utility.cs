/// <summary>
/// Separators shared by the string table and the tag tables.
/// </summary>
public static class Utility
{
    public static char[] PipeSplit = "|".ToCharArray();
    public static char[] CommaSplit = ",".ToCharArray();
    public static char[] EqualsSplit = "=".ToCharArray();
}
