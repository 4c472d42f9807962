/*
 * String extensions that convert between UTF-8 text and Base64. Decoding input that is not valid
 * Base64 throws FormatException.
 */
using System;
using System.Text;

namespace PriviNia.Core.ConnectorService.Common
{
    public static class Extensions
    {
        public static string Base64Encode(this string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        public static string Base64Decode(this string base64EncodedData)
        {
            byte[] base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
