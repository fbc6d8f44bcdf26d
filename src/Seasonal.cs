/*
 * Decides whether a holiday is in season by comparing today's month and day with fixed start and
 * end bounds, and shows or hides its own GameObject. IsSeason maps a SeasonHoliday value to one of
 * the per-holiday checks, and each check calls CheckDate, which ignores the year unless asked not
 * to. Show always activates the object, while Hide returns early if it is already inactive.
 */
using UnityEngine;

public class Seasonal : MonoBehaviour
{
    /// <summary>
    /// These bounds take the current year once, when the class is first initialized; only CheckDate
    /// with checkYear true looks at the year.
    /// </summary>
    public static readonly System.DateTime ChristmasStart = new System.DateTime(System.DateTime.Now.Year, 12, 1);
    public static readonly System.DateTime ChristmasEnd = new System.DateTime(System.DateTime.Now.Year, 12, 31);

    public static readonly System.DateTime AustraliaDayStart = new System.DateTime(System.DateTime.Now.Year, 1, 26);
    public static readonly System.DateTime AustraliaDayEnd = new System.DateTime(System.DateTime.Now.Year, 2, 2);

    public static readonly System.DateTime ValentinesDayStart = new System.DateTime(System.DateTime.Now.Year, 2, 14);
    public static readonly System.DateTime ValentinesDayEnd = new System.DateTime(System.DateTime.Now.Year, 2, 23);

    public static readonly System.DateTime EasterStart = new System.DateTime(System.DateTime.Now.Year, 3, 18);
    public static readonly System.DateTime EasterEnd = new System.DateTime(System.DateTime.Now.Year, 4, 30);

    /// <summary>
    /// The only range with a fixed year, and the only one checked with checkYear true, so it
    /// matches in that year alone.
    /// </summary>
    public static readonly System.DateTime KickstarterStart = new System.DateTime(2014, 10, 15);
    public static readonly System.DateTime KickstarterEnd = new System.DateTime(2014, 11, 17);

    public static readonly System.DateTime HalloweenStart = new System.DateTime(System.DateTime.Now.Year, 10, 20);
    public static readonly System.DateTime HalloweenEnd = new System.DateTime(System.DateTime.Now.Year, 11, 4);

    [SerializeField]
    private SeasonHoliday _seasonHoliday = SeasonHoliday.Christmas;

    #region Validation

    /// <summary>
    /// This overload ignores the year entirely.
    /// </summary>
    private static bool CheckDate(System.DateTime startTime, System.DateTime endTime)
    {
        return CheckDate(startTime, endTime, false);
    }

    private static bool CheckDate(System.DateTime startTime, System.DateTime endTime, bool checkYear)
    {
        // Now is read once so every comparison below uses the same moment.
        System.DateTime now = System.DateTime.Now; //Cache it because of the api trace.
        if(checkYear && (now.Year < startTime.Year || now.Year > endTime.Year))
            return false;


        //Check month ranges.
        if(now.Month >= startTime.Month && now.Month <= endTime.Month)
        {
            //Same month, we need to check days.
            if(now.Month == endTime.Month && now.Month == startTime.Month)
            {
                // When start and end share a month, both day bounds apply. In the start month only
                // the start day is checked, in the end month only the end day, and a month
                // strictly between them passes.
                return now.Day >= startTime.Day && now.Day <= endTime.Day;
            }
            else if(now.Month == startTime.Month)
            {
                return now.Day >= startTime.Day;
            }
            else if(now.Month == endTime.Month)
            {
                return now.Day <= endTime.Day;
            }
            else if(now.Month > startTime.Month && now.Month < endTime.Month)
            {
                return true;
            }
        }

        //All checks failed.
        return false;
    }

    public static bool isChristmas
    {
        get { return CheckDate(ChristmasStart, ChristmasEnd); }
    }

    public static bool isAustraliaDay
    {
        get { return CheckDate(AustraliaDayStart, AustraliaDayEnd); }
    }

    public static bool isValentinesDay
    {
        get { return CheckDate(ValentinesDayStart, ValentinesDayEnd); }
    }

    public static bool isEaster
    {
        get { return CheckDate(EasterStart, EasterEnd); }
    }

    public static bool isKickstarter
    {
        get { return CheckDate(KickstarterStart, KickstarterEnd, true); }
    }

    public static bool isHalloween
    {
        // Passing false explicitly is the same as the two-argument overload.
        get { return CheckDate(HalloweenStart, HalloweenEnd, false); }
    }

    public static bool IsSeason(SeasonHoliday holiday)
    {
        switch(holiday)
        {
            case SeasonHoliday.Christmas: return isChristmas;
            case SeasonHoliday.AustraliaDay: return isAustraliaDay;
            case SeasonHoliday.ValentinesDay: return isValentinesDay;
            case SeasonHoliday.Easter: return isEaster;
            case SeasonHoliday.Kickstarter: return isKickstarter;
            case SeasonHoliday.Halloween: return isHalloween;
        }
        // A holiday value with no case above is never in season.
        return false;
    }
    #endregion

    public SeasonHoliday holiday
    {
        get { return _seasonHoliday; }
    }

    /// <summary>
    /// Shows this Seasonal.
    /// </summary>
    public void Show()
    {
        Debug.Log("Show Seasonal: " + _seasonHoliday.ToString());
        // Logs the holiday and activates the object even when it is already active.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides this Seasonal.
    /// </summary>
    public void Hide()
    {
        //Skip if we are already hidden.
        if(!gameObject.activeSelf)
            return;
        
        gameObject.SetActive(false);
    }
}
