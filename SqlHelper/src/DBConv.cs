/*
 * Converts raw values read from database rows, typed as object and possibly DBNull.Value, into
 * .NET types. The nullable variants map DBNull to null, and FromDBInt, FromDBSmallInt and
 * FromDBNumeric map it to 0 or 0.00M. FromDBTinyInt, FromDBDateTime, FromDBBigInt and FromDBYN
 * cast directly, so a DBNull passed to them throws InvalidCastException. Each cast is an unboxing,
 * so the boxed type must match exactly.
 */
using System;

namespace SqlHelper
{
    public static class DBConv
    {
        public static string FromDBString(object o)
        {
            if (o is string && o == DBNull.Value)
            {
                return null;
            }

            else
            {
                // Any value that reaches this branch is rendered with ToString, so a CLR null
                // throws NullReferenceException here.
                string result = o.ToString();
                // Blank or whitespace-only text, such as "   ", collapses to null.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return null;
                }
                return result;
            }
        }

        public static int? FromDBNullInt(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            // Unboxing needs an exact boxed int, so a boxed short or long throws here.
            return (int)o;
        }

        public static int FromDBInt(System.Object o)
        {
            if (o == DBNull.Value)
                return 0;

            return (int)o;
        }

        public static int FromDBSmallInt(System.Object o)
        {
            if (o == DBNull.Value)
                return 0;

            // A smallint column arrives boxed as short. It is unboxed as short and then widened,
            // so 42s returns 42.
            return (short)o;
        }

        public static DateTime? FromDBNullDateTime(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            return (DateTime)o;
        }

        public static string FromDBChar(System.Object o)
        {
            // There is no DBNull check, so DBNull.Value.ToString() gives an empty string rather
            // than null.
            return o.ToString();
        }

        public static string FromDBNullChar(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            return o.ToString();
        }

        public static int? FromDBNullTinyInt(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            // A tinyint column arrives as a boxed byte, and its range 0 to 255 widens to int
            // unchanged.
            return (byte)o;
        }

        public static int FromDBTinyInt(System.Object o)
        {
            return (byte)o;
        }

        public static decimal FromDBNumeric(System.Object o)
        {
            if (o == DBNull.Value)
                return 0.00M;

            return (decimal)o;
        }

        public static decimal? FromDBNullNumeric(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            return (decimal)o;
        }

        public static bool FromDBYN(System.Object o)
        {
            // Only an exact uppercase "Y" gives true, while "y", "N" and null give false. DBNull
            // or a non-string value throws on the cast.
            return (string)o == "Y";
        }

        public static DateTime FromDBDateTime(System.Object o)
        {
            return (DateTime)o;  //this function can not handle null values
        }

        public static int? FromDBNullSmallInt(System.Object o)
        {
            if (o == DBNull.Value)
                return null;

            return (short)o;
        }

        public static long FromDBBigInt(System.Object o)
        {
            return (long)o;
        }

        public static long? FromDBNullBigInt(System.Object o)
        {
            // This converter also treats a CLR null as a missing value.
            return o == null || o == DBNull.Value ? (long?)null : (long)o;
        }
    }

}
