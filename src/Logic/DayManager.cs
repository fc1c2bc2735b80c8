/*
 * Keeps the start of the current business day in configuration under CurrentDayStartTime. When
 * that value is missing or can't be parsed, it starts a new day at the current local time and
 * saves it.
 */
using System;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public static class DayManager
    {
        public static DateTime GetCurrentDayStartTime(IConfigurationRepository config)
        {
            string startTimeStr = config.GetConfigValue("CurrentDayStartTime");

            if (!string.IsNullOrEmpty(startTimeStr))
            {
                try
                {
                    // SetCurrentDayStartTime saves the value in round-trip "o" format. A value
                    // that fails to parse falls through and resets the day to now.
                    return DateTime.Parse(startTimeStr);
                }
                catch { }
            }

            // First time or no valid config found, start the day now
            DateTime now = DateTime.Now;
            SetCurrentDayStartTime(now, config);
            return now;
        }


        public static void SetCurrentDayStartTime(DateTime startTime, IConfigurationRepository config)
        {
            config.SetConfigValue("CurrentDayStartTime", startTime.ToString("o"));
        }
    }
}
