/*
 * Converts boxed values read from SQL Server columns or parameters into .NET types, turning DBNull
 * into null for the nullable variants and into zero for the plain numeric ones. Each method
 * unboxes with a direct cast, so the boxed value must already be the exact CLR type the method
 * expects; a different boxed type throws InvalidCastException.
 */
using System;
using PriviNia.Partners.Selrotix.Extensions;

namespace PriviNia.Partners.Selrotix.SqlHelper
{
    public static class DBConv
    {
        public static string FromDBString(object o)
        {
            if (o is string && o == DBNull.Value)
            {
                return null;
            }

            // DBNull.Value also ends up as null here, because its ToString returns an empty
            // string, which the whitespace test maps to null.
            var s = o.ToString();

            // Blank or whitespace-only text such as "   " becomes null; any other text is returned
            // untrimmed.
            return string.IsNullOrWhiteSpace(s) ? null : s;
        }

        public static int? FromDBNullInt(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return (int)o;
        }

        public static int FromDBInt(object o)
        {
            if (o == DBNull.Value)
            {
                return 0;
            }

            return (int)o;
        }

        /// <summary>
        /// The smallint arrives boxed as short and is widened to int; DBNull gives 0, so a stored
        /// zero and a missing value look the same.
        /// </summary>
        public static int FromDBSmallInt(object o)
        {
            if (o == DBNull.Value)
            {
                return 0;
            }

            return (short)o;
        }

        public static DateTime? FromDBNullDateTime(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return (DateTime)o;
        }

        public static string FromDBChar(object o)
        {
            return o.ToString();
        }

        public static string FromDBNullChar(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return o.ToString();
        }

        public static int? FromDBNullTinyInt(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return (byte)o;
        }

        /// <summary>
        /// Unlike the nullable variant, DBNull is not handled here, so unboxing it as byte throws.
        /// </summary>
        public static int FromDBTinyInt(object o)
        {
            return (byte)o;
        }

        public static decimal FromDBNumeric(object o)
        {
            if (o == DBNull.Value)
            {
                return 0.00M;
            }

            return (decimal)o;
        }

        public static decimal? FromDBNullNumeric(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return (decimal)o;
        }

        /// <summary>
        /// True only for exactly "Y"; "y", "N" or any other text gives false, and a non-string
        /// value such as DBNull makes the cast throw.
        /// </summary>
        public static bool FromDBYN(object o)
        {
            return (string)o == "Y";
        }

        public static DateTime FromDBDateTime(object o)
        {
            return (DateTime)o;
        }

        public static int? FromDBNullSmallInt(object o)
        {
            if (o == DBNull.Value)
            {
                return null;
            }

            return (short)o;
        }

        public static long FromDBBigInt(object o)
        {
            return (long)o;
        }

        public static long? FromDBNullBigInt(object o)
        {
            // A C# null is accepted as well as DBNull, and both give null.
            if (o == null || o == DBNull.Value)
            {
                return null;
            }

            return (long)o;
        }
    }
}
