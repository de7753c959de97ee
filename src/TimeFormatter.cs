/*
 * Formats a game time as mm:ss, or h:mm:ss from one hour on.
 */
namespace Renrevel
{
    public static class TimeFormatter
    {
        public static string FormatTime(float seconds)
        {
            var total = seconds > 0f ? (int)seconds : 0;
            return total >= 3600
                ? string.Format("{0}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60)
                : string.Format("{0:00}:{1:00}", total / 60, total % 60);
        }
    }
}
