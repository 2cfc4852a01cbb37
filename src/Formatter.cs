using System.Globalization;

public static class Formatter
{
    /// <summary>
    /// Groups thousands with commas: 1250 gives "1,250".
    /// </summary>
    public static string commaSep(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
