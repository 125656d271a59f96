namespace Helpers
{
    public static class StringHelper
    {
        public static bool ToBool(this string value, bool defaultValue)
        {
            bool result;
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        public static int ToInt(this string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        public static long ToLong(object value, long defaultValue)
        {
            long result;
            return value != null && long.TryParse(value.ToString(), out result) ? result : defaultValue;
        }
    }
}
