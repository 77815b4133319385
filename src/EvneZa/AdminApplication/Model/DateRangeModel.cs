/*
 * Holds a start and end date, as filled by DataCommon.GetDate.
 */
using System;

namespace EvneZa.AdminApplication.Model
{
    public class DateRangeModel
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
