/*
 * Holds a year and month for a batch and converts it to and from DateTime and string, always
 * treating the day as the first of the month.
 */
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public struct BatchMonth
    {
        public BatchMonth(int year, int month)
        {
            Year = year;
            Month = month;
        }

        public BatchMonth(DateTime  dateTime)
        {
            Year = dateTime.Year;
            Month = dateTime.Month;
        }

        public int Year { get;}
        public int Month { get;}

        public static implicit operator BatchMonth(DateTime dateTime) => new BatchMonth(dateTime);

        /// <summary>
        /// A default BatchMonth has month 0, so converting it to DateTime throws.
        /// </summary>
        public static implicit operator DateTime(BatchMonth batchMonth) => new DateTime(batchMonth.Year, batchMonth.Month, 1);

        public static implicit operator BatchMonth(string mth) => new BatchMonth(DateTime.Parse(mth));

        public static implicit operator string(BatchMonth batchMonth) => batchMonth.ToString();


        public override string ToString()
        {
            // Produces a sortable timestamp with the month zero-padded to two digits and the day
            // fixed at 01.
            return $"{Year}-{Month.ToString("D2" )}-01T00:00:00";
        }
    }
}
