namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// Cuts the value to at most maxLength characters; null, empty and shorter values come back
        /// unchanged.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (!string.IsNullOrEmpty(value) && value.Length > maxLength)
                return value.Substring(0, maxLength);
            return value;
        }
    }
}
