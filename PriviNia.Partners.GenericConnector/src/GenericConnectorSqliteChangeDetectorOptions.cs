/*
 * Sets up a SQLite-backed change detector for one organization and one object type. It chooses a
 * database folder for each organization and type, and passes two callbacks to the base options.
 * One callback turns a row's configured key columns into a fixed-length MD5 identifier, so a row
 * keeps the same identifier when only its other columns change. The other callback folds all
 * column values into an integer hash, so a changed row gives a different number. Both callbacks
 * expect each row as a string-keyed dictionary, such as an ExpandoObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ChangeAndDeletionTooling;

namespace PriviNia.Partners.GenericConnector
{
	internal class GenericConnectorSqliteChangeDetectorOptions : SqliteChangeDetectorOptions
	{
        /// <summary>
        /// The folder is the SqliteDbLocation environment variable if it is set, and otherwise the
        /// machine's common application data folder. A subpath holding the organization id and type
        /// name is added, so each object type of each organization gets its own store. For example,
        /// organization 12 and type Customers end in 12\Customers.
        /// </summary>
        internal GenericConnectorSqliteChangeDetectorOptions(int organizationId, string typeName, string[] keys) :
            base(
                System.IO.Path.Combine(
                    Environment.GetEnvironmentVariable("SqliteDbLocation") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    $"Velrilin\\Generic\\{organizationId}\\{typeName}"),
                typeName,
                GenericUploaderHashGenerator,
                obj => ResolveUniqueValueForObject(obj, keys))
        {
        }

        /// <summary>
        /// Key names match column names without regard to case. A key with no matching column adds
        /// an empty value, because FirstOrDefault returns a default pair whose Value is null. For
        /// example, keys A and B on a row holding only a=1 give "A=1///B=".
        /// </summary>
        internal static string ResolveUniqueValueForObject(object arg, string[] keys)
        {
            if (arg == null)
                throw new ArgumentNullException(nameof(arg));
            // With no keys, every row would map to one identifier, so null or empty key lists are
            // rejected.
            if (keys?.Any() != true)
                throw new ArgumentException("You must specify at least one key.", nameof(keys));

            IDictionary<string, object?> expando;
            if (!(arg is IDictionary<string, object?> e))
            {
                throw new ArgumentException("Object is not an ExpandoObject.");
            }
            else
            {
                expando = e;
            }
            // Only the listed keys take part, so a change to another column keeps the same
            // identifier. For example, keys A=1 and B=x give the input "A=1///B=x".
            var keyValues = keys.Select(k => $"{k}={expando.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value}").ToArray();
            return CalculateMD5Hash(string.Join(GenericConnectorUploaderBase.UniqueIdentifierSeparator, keyValues));
        }


        #region Private Methods

        /// <summary>
        /// Returns 32 uppercase hex characters of the input's UTF-8 bytes.
        /// </summary>
        private static string CalculateMD5Hash(string input)
        {
            using var md5 = MD5.Create();
            var inputBytes = Encoding.UTF8.GetBytes(input);
            var hash = md5.ComputeHash(inputBytes);
            var sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each column value is folded in the dictionary's enumeration order with hash = hash * 397
        /// XOR value hash, and overflow wraps inside unchecked. Null and DBNull count as 0, and a
        /// null or empty row returns 0. For example, values with hash codes 5 and 7 give (0*397)^5
        /// = 5, then (5*397)^7 = 1985^7 = 1990.
        /// </summary>
        private static int GenericUploaderHashGenerator(object? obj)
        {
            if (obj is null)
            {
                return 0;
            }

            IDictionary<string, object?> expando;
            if (!(obj is IDictionary<string, object?> e))
            {
                throw new ArgumentException("Object is not an ExpandoObject.");
            }
            else
            {
                expando = e;
            }
            var properties = expando.Select(p => p.Value).ToArray();
            if (!properties.Any())
            {
                return 0;
            }

            unchecked
            {
                var hash = 0;
                foreach (var item in properties)
                {
                    hash = (hash * 397) ^ (item == null || item == DBNull.Value
                                ? 0
                                : item.GetHashCode());
                }
                return hash;
            }
        }
        #endregion
    }
}
