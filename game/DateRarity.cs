/*
 * Checks whether a date falls strictly inside a configured start and end date, for a rarity tied
 * to that window.
 */
using System;
using UnityEngine;

[Serializable]
public class DateRarity
{
    public Rarity rarity;

    private const string DEFAULT_DATE = "YYYY/MM/DD";
    public string startDate = DEFAULT_DATE;
    public string endDate = DEFAULT_DATE;

    public bool DateApplies(DateTime date)
    {
        // A date still left at the placeholder makes the window never apply.
        if (startDate != DEFAULT_DATE && endDate != DEFAULT_DATE)
        {
            var start = DateTime.Parse(startDate);
            var end = DateTime.Parse(endDate);

            // end comes before start :: aka ==> it spans the new year 
            if (end < start)
            {
                // Example: start Dec 20, end Jan 5. Dec 25 moves the end to the next year's Jan 5,
                // and Jan 2 moves the start back to the previous Dec 20.
                if (date > start)
                {
                    end = end.AddYears(1);
                }
                else
                {
                    start = start.AddYears(-1);
                }
            }

            // Both bounds are exclusive.
            if (start < date && date < end)
            {
                return true;
            }
        }

        return false;
    }
}
