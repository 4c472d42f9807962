/*
 * Rounds to two places with midpoints away from zero: 2.345 gives 2.35, and -2.345 gives -2.35.
 */
using System;

#nullable disable
namespace Velrilin.Attachments.Sage100.Extensions
{
    public static class DecimalExtensions
    {
        public static decimal RoundTwoScaleAwayFromZero(this decimal val)
        {
            return Math.Round(val, 2, MidpointRounding.AwayFromZero);
        }
    }
}
