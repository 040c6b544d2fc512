/*
 * Keeps a count, per weekday and per hour, of when games were played, and turns those counts into
 * a time for the next notification. ReportGame splits a game by weekday and passes each part to
 * PlaysInDay.ReportPlay, which raises one counter for each hour the game touched. The notification
 * methods find the busiest hour of the next weekday that has any plays and build a date from it. A
 * weekend-aware variant falls back to about a day ahead when that date is far off. All state lives
 * in the nested Plays collections, which every method shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.BrareNia.Slam.PlayerPlayAnalyser
{
    public class PlayerPlayManager
    {
        public PlayerPlayManager()
        {
            // There is one entry per weekday, so the Plays[day] lookups below find a key for any
            // DayOfWeek, as long as the dictionary is not replaced through the setter.
            Plays = new Dictionary<DayOfWeek, PlaysInDay>()
            {
                {DayOfWeek.Monday, new PlaysInDay(){DayOfWeek = DayOfWeek.Monday} },
                {DayOfWeek.Tuesday, new PlaysInDay(){DayOfWeek = DayOfWeek.Tuesday} },
                {DayOfWeek.Wednesday, new PlaysInDay(){DayOfWeek = DayOfWeek.Wednesday} },
                {DayOfWeek.Thursday, new PlaysInDay(){DayOfWeek = DayOfWeek.Thursday} },
                {DayOfWeek.Friday, new PlaysInDay(){DayOfWeek = DayOfWeek.Friday} },
                {DayOfWeek.Saturday, new PlaysInDay(){DayOfWeek = DayOfWeek.Saturday} },
                {DayOfWeek.Sunday, new PlaysInDay(){DayOfWeek = DayOfWeek.Sunday} },
            };
        }

        public Dictionary<DayOfWeek, PlaysInDay> Plays { get; set; }

        public void ReportGame(DateTime start, DateTime end)
        {
            // A game over midnight counts the start day's hours to its end and the end day's from its start.
            Plays[start.DayOfWeek].ReportPlay(start, start.DayOfWeek != end.DayOfWeek ? start.Date.AddHours(23) : end);
            // Only the start and end weekdays are touched. For a game from 22:30 Monday to 01:10
            // Tuesday, Monday gets hours 22 and 23 and Tuesday gets hours 0 and 1.
            if (start.DayOfWeek != end.DayOfWeek)
            {
                Plays[end.DayOfWeek].ReportPlay(end.Date, end);
            }
        }

        public bool GetTomorrowNotificationDate(out DateTime d)
        {
            return GetNextDayNotificationDate(DateTime.Now, out d);
        }

        public bool GetNextDayNotificationDate(DateTime today, out DateTime d)
        {
            // Callers get default(DateTime) whenever false is returned.
            d = new DateTime();
            var testTime = today.AddDays(1);
            // Only the weekday of the following day matters, because the counts do not tell one
            // week from another.
            var maxPlay = Plays[testTime.DayOfWeek].GetMostPlayedHour();
            if (maxPlay == null)
            {
                return false;
            }
            // If today is a Wednesday and Thursday's counts peak at hour 20, the result is
            // Thursday 20:00 with zero minutes and seconds.
            d = testTime.Date.AddHours(maxPlay.StartHour);
            return true;
        }

        /// <summary>
        /// Gets the most played hour of the first of the next 7 days on which the player has played
        /// </summary>
        public DateTime GetNextNotificationDate()
        {
            var testDate = DateTime.Now;
            var nextPossitiveDate = DateTime.Now;
            // Seven tries cover tomorrow and the six days after, so every weekday is checked once.
            // All seven fail only when no game has been reported at all.
            for (int i = 0; i < 7; i++)
            {
                if(GetNextDayNotificationDate(testDate, out nextPossitiveDate))
                {
                    return nextPossitiveDate;
                }
                testDate = testDate.AddDays(1);
            }
            // When nothing is recorded, the result is exactly 24 hours from now, keeping the
            // current time of day.
            return DateTime.Now.AddDays(1);
        }

        /// <summary>
        /// Get next notification date, but avoids weekends
        /// </summary>
        public DateTime GetNextNotificationDateConsideringWeekend()
        {
            var calculatedNotificationTime = GetNextNotificationDate();
            var today = DateTime.Now;
            // This subtracts the current moment from the notification's midnight. A date five days
            // ahead, seen from 15:00 today, gives 4 days 9 hours, so Days is 4 and the fallback
            // applies.
            if (calculatedNotificationTime.Date.Subtract(today).Days > 3)
            {
                var tomorrow = today.AddDays(1);
                if (tomorrow.DayOfWeek == DayOfWeek.Saturday)
                {
                    //return next monday
                    return today.AddDays(3);
                }
                else if (tomorrow.DayOfWeek == DayOfWeek.Sunday)
                {
                    //return next monday
                    return today.AddDays(2);
                }
                // Every fallback branch keeps the current time of day rather than a played hour.
                return today.AddDays(1);
            }
            return calculatedNotificationTime;
        }
    }

    public class PlaysInDay
    {
        public PlaysInDay()
        {
            // Index i is the hour of day, and EndHour wraps so that hour 23 ends at 0.
            Plays = new PlaysInterval[24];
            for (int i = 0; i < Plays.Length; i++)
            {
                Plays[i] = new PlaysInterval()
                {
                    StartHour = i,
                    EndHour = (i + 1) % 24,
                    Plays = 0
                };
            }
        }

        public DayOfWeek DayOfWeek { get; set; }

        public PlaysInterval[] Plays { get; set; }

        public void ReportPlay(DateTime start, DateTime end)
        {
            // Starting one below the start hour lets the do-while count the start hour first. For
            // hour 0, the -1 becomes 0 after the first step.
            var h = start.Hour - 1;
            do
            {
                // Hours wrap past 23 and the end hour is counted inclusively. Start 22 with end 1
                // counts 22, 23, 0 and 1; equal hours count once.
                h = (h + 1) % 24;
                Plays[h].Plays++;
            }
            while (h != end.Hour);
        }

        public PlaysInterval GetMostPlayedHour()
        {
            // Zero counts are excluded, so a day with no plays gives null. OrderByDescending is
            // stable, so among equal counts the earliest hour wins.
            return Plays.Where(p => p.Plays != 0).OrderByDescending(p => p.Plays).FirstOrDefault();
        }
    }

    /// <summary>
    /// One hour slot of a day; Plays counts the reported games that touched it.
    /// </summary>
    public class PlaysInterval
    {
        public int StartHour { get; set; }
        public int EndHour { get; set; }
        public int Plays { get; set; }
    }
}
