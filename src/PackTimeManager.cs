/*
 * Tracks the rotating shop offers and the time left until the next daily and weekly offer,
 * starting from the time given by GlobalDateTime.GetOnlineDateTime in the constructor. Every
 * time-reading method advances currentTime by the real seconds elapsed since its last update, so
 * the clock keeps moving without new reads. The constructor fixes the current daily, weekly and
 * monthly offer indices once. CalculateNextOffers then sets nextDaily, nextWeekly and the restar
 * flag, which stay fixed until it is called again; the getters measure against them. Offer times
 * fall at 17:00:00.
 */
using System;
using UnityEngine;

public class PackTimeManager
{
    /// <summary>
    /// currentTimeLastUpdate holds the realtimeSinceStartup reading that this value was last
    /// advanced to.
    /// </summary>
    private DateTime currentTime;
    private DateTime referenceDate;

    private DateTime nextDaily;
    private DateTime nextWeekly;

    private DayOfWeek dailyOfferDay1;
    private DayOfWeek dailyOfferDay2;

    /// <summary>
    /// Sizes of each offer rotation; the current indices are taken modulo these.
    /// </summary>
    private const short TotalDailyOffers = 3;
    private const short TotalWeeklyOffers = 2;
    private const short TotalMonthlyOffers = 2;

    private int _currentDailyOffer;
    private int _currentWeeklyOffer;
    private int _currentMonthlyOffer;

    private float currentTimeLastUpdate;

    private const float secondsOnDay = 86400f;
    private const float secondsOnWeek = 604800f;

    private const int hour   = 17;
    private const int minute = 0;
    private const int second = 0;

    /// <summary>
    /// Set when one of the first two day tests matched before 17:00:00. nextDaily then points to
    /// 17:00 on the previous day, and the getters add one day back to reach today's 17:00.
    /// </summary>
    bool restar;

    public PackTimeManager()
    {
        currentTime = GlobalDateTime.GetOnlineDateTime();
        currentTimeLastUpdate = Time.realtimeSinceStartup;

        referenceDate = new DateTime(2018, 1, 1, 0, 0, 0, 0);

        //Miércoles y Domingos
        dailyOfferDay1 = DayOfWeek.Wednesday;
        dailyOfferDay2 = DayOfWeek.Sunday;

        SetCurrentOffers();
        CalculateNextOffers();
    }

    public void CalculateNextOffers()
    {
        restar = false;
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;

        int diasDif;

        // The day number minus one is compared, so this branch matches Thursday (4 - 1 = 3) and
        // the next one matches Monday (1 - 1 = 0). On Sunday, -1 % 7 stays -1 in C# and matches
        // neither.
        if (((int)currentTime.DayOfWeek - 1) % 7 == (int)dailyOfferDay1)
        {
            if (currentTime.Hour == hour)
            {
                if (currentTime.Minute < minute)
                {
                    restar = true;
                    diasDif = -1;
                }
                else if (currentTime.Minute == minute)
                {
                    if (currentTime.Second < second)
                    {
                        restar = true;
                        diasDif = -1;
                    }
                    else
                    {
                        diasDif = ((int)dailyOfferDay2 - (int)currentTime.DayOfWeek);
                    }
                }
                else
                {
                    diasDif = ((int)dailyOfferDay2 - (int)currentTime.DayOfWeek);
                }
            }
            else if (currentTime.Hour < hour)
            {
                restar = true;
                diasDif = -1;
            }
            else
            {
                // Example: Thursday 18:00 gives 0 - 4 = -4, wrapped below to 3 days, so the next
                // daily time is Sunday 17:00.
                diasDif = ((int)dailyOfferDay2 - (int)currentTime.DayOfWeek);
            }
        }

        else if (((int)currentTime.DayOfWeek - 1) % 7 == (int)dailyOfferDay2)
        {
            if (currentTime.Hour == hour)
            {
                if (currentTime.Minute < minute)
                {
                    restar = true;
                    diasDif = -1;
                }
                else if (currentTime.Minute == minute)
                {
                    if (currentTime.Second < second)
                    {
                        restar = true;
                        diasDif = -1;
                    }
                    else
                    {
                        diasDif = ((int)dailyOfferDay1 - (int)currentTime.DayOfWeek);
                    }
                }
                else
                {
                    diasDif = ((int)dailyOfferDay1 - (int)currentTime.DayOfWeek);
                }
            }
            else if (currentTime.Hour < hour)
            {
                restar = true;
                diasDif = -1;
            }
            else
            {
                // Example: Monday 18:00 gives 3 - 1 = 2 days, so Wednesday 17:00.
                diasDif = ((int)dailyOfferDay1 - (int)currentTime.DayOfWeek);
            }
        }

        // Sunday, an offer day, falls to the last branch: 0 days, its own 17:00.
        else if (currentTime.DayOfWeek > dailyOfferDay2 && currentTime.DayOfWeek <= dailyOfferDay1)
        {
            // Only Tuesday and Wednesday reach this branch, giving 1 and 0 days to Wednesday.
            diasDif = ((int)dailyOfferDay1 - (int)currentTime.DayOfWeek);
        }
        else
        {
            diasDif = ((int)dailyOfferDay2 - (int)currentTime.DayOfWeek);
        }

        if (diasDif < 0)
        {
            // Wraps to next week. Example: Friday (5) to Sunday (0) gives -5 + 7 = 2 days.
            diasDif += 7;
        }

        if (!restar)
        {
            nextDaily = currentTime.AddDays(diasDif);
        }
        else
        {
            // The base here is the previous day; the three lines below then set its time to
            // 17:00:00.
            nextDaily = currentTime.AddDays(-1);
        }

        // Each part moves by its difference to 17:00:00, e.g. Friday 10:30:15 plus 2 days is
        // Sunday 10:30:15, then +7 h, -30 min and -15 s give Sunday 17:00:00.
        nextDaily = nextDaily.AddHours(hour - currentTime.Hour);
        nextDaily = nextDaily.AddMinutes(minute - currentTime.Minute);
        nextDaily = nextDaily.AddSeconds(second - currentTime.Second);

        // Days until the next Sunday. On Sunday itself this is 0 before 17:00 and 7 after it.
        nextWeekly = currentTime.AddDays(currentTime.DayOfWeek == DayOfWeek.Sunday && currentTime.Hour < hour ? 0 : Mathf.Abs(7 - (int)currentTime.DayOfWeek));
        nextWeekly = nextWeekly.AddHours(hour - currentTime.Hour);
        nextWeekly = nextWeekly.AddMinutes(minute - currentTime.Minute);
        nextWeekly = nextWeekly.AddSeconds(second - currentTime.Second);
    }

    private void SetCurrentOffers()
    {
        // Whole days since referenceDate, truncated. The weekly index flips every 7 days, and the
        // monthly one alternates with the month, e.g. month 3 gives (3 + 1) % 2 = 0.
        int actualDay = (int)(currentTime - referenceDate).TotalDays;

        _currentWeeklyOffer = (actualDay / 7) % TotalWeeklyOffers;
        _currentMonthlyOffer = (currentTime.Month + 1) % TotalMonthlyOffers;

        // Two daily offers per week, plus one for each offer day already reached this week (the
        // week starts on Monday, so Sunday is its last day). The total is taken modulo 3.
        int currOfferDailyIndx = ((actualDay / 7) * 2);
        if (currentTime.DayOfWeek >= dailyOfferDay1 || currentTime.DayOfWeek == dailyOfferDay2)
        {
            currOfferDailyIndx += 1;
        }
        if (currentTime.DayOfWeek == dailyOfferDay2)
        {
            currOfferDailyIndx += 1;
        }

        // Example: actualDay 15 is week 2, giving 4; on a Wednesday the first test adds 1 and 5 %
        // 3 = 2, while on a Sunday both tests add 1.
        _currentDailyOffer = currOfferDailyIndx % TotalDailyOffers;
    }

    internal double GetSecondsToNextDailyOffer()
    {
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;
        // With restar set, the result is currentTime minus today's 17:00, negative until 17:00;
        // otherwise it stays positive until nextDaily passes, then turns negative.
        if (!restar)
        {
            return (nextDaily - currentTime).TotalSeconds;
        }
        else
        {
            return (currentTime - nextDaily.AddDays(1)).TotalSeconds;
        }
    }

    internal double GetSecondsToNextWeeklyOffer()
    {
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;
        return (nextWeekly - currentTime).TotalSeconds;
    }

    internal float GetPercentageToNextDailyOffer()
    {
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;
        var seconds = (nextDaily - currentTime).TotalSeconds;
        // Fraction of a day, e.g. 43200 seconds left gives 0.5; it exceeds 1 when the next offer
        // is more than a day away and is negative once nextDaily is past.
        return (float)seconds / secondsOnDay;
    }
    internal float GetPercentageLeftOfDailyOffer()
    {
        return (float)GetSecondsLeftForDailyOffer() / secondsOnDay;
    }

    internal float GetPercentageToNextWeeklyOffer()
    {
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;
        var seconds = (nextWeekly - currentTime).TotalSeconds;
        // Fraction of a week, e.g. 302400 seconds left gives 0.5.
        return (float)seconds / secondsOnWeek;
    }

    internal double GetSecondsLeftForDailyOffer()
    {
        // Stays -1 when IsDailyOfferDay is false.
        var secondsLeft = -1d;

        if (IsDailyOfferDay())
        {
            currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
            currentTimeLastUpdate = Time.realtimeSinceStartup;
            var nextOff = currentTime.AddHours(hour - currentTime.Hour);
            nextOff = nextOff.AddMinutes(minute - currentTime.Minute);
            nextOff = nextOff.AddSeconds(second - currentTime.Second);
            // The time is moved to today's 17:00:00. Without restar one day is added, so the
            // target is tomorrow's 17:00; with restar at 09:00, 8 hours (28800 seconds) are left.
            if (!restar)
            {
                nextOff = nextOff.AddDays(1);
                secondsLeft = (nextOff - currentTime).TotalSeconds;
            }
            else
            {
                secondsLeft = (nextOff - currentTime).TotalSeconds;
            }
            
        }
        return secondsLeft;
    }

    internal bool IsDailyOfferDay()
    {
        // Negative seconds mean either restar before today's 17:00 or a nextDaily that has already
        // passed.
        return GetSecondsToNextDailyOffer() < 0;
    }

    internal int GetCurrentDailyOffer()
    {
        return _currentDailyOffer;
    }

    internal int GetCurrentWeeklyOffer()
    {
        return _currentWeeklyOffer;
    }

    internal int GetCurrentMonthlyOffer()
    {
        return _currentMonthlyOffer;
    }

    public override string ToString()
    {
        string nextDay;
        // Builds a multi-line debug summary, with both countdowns formatted by
        // Utils.SecondsToHHMMSS.
        Utils.SecondsToHHMMSS(GetSecondsToNextDailyOffer(), out nextDay);
        string nextWeek;
        Utils.SecondsToHHMMSS(GetSecondsToNextWeeklyOffer(), out nextWeek);
        var tx = string.Empty;
        tx += "Is Daily Offer Day?: " + IsDailyOfferDay();
        tx += "\nCurrent Daily Offer: " + _currentDailyOffer.ToString();
        tx += "\nCurrent Weekly offer:" + _currentWeeklyOffer.ToString();
        tx += "\nCurrent Monthly Offer: " + _currentMonthlyOffer.ToString();
        tx += "\nNext daily offer in: " + nextDay;
        tx += "\nNext weekly offer in: " + nextWeek;

        return tx;
    }

    internal DateTime GetCurrentDate()
    {
        // Advances the clock the same way as the other getters before returning it.
        currentTime = currentTime.AddSeconds(Time.realtimeSinceStartup - currentTimeLastUpdate);
        currentTimeLastUpdate = Time.realtimeSinceStartup;

        return currentTime;
    }
}
