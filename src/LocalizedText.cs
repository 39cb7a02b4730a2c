// Stand-in for the program's hidden string table: its strings are not here to be had, so each
// id comes back as its decimal text (GetString(557) is "557").
using System.Globalization;

namespace Bootstrap
{
    public static class LocalizedText
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
