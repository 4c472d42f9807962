/*
 * Encrypts and decrypts strings with a key that is read from the database on first use and cached
 * on the instance. Each Encrypt or Decrypt call first runs CheckEncryptionKey. If no key is
 * cached, it queries the account database. If that yields nothing, it runs the same query against
 * the conformed database with the USE statement removed. A key that is still blank is looked up
 * again on the next call, and the cached key is passed to StaticEncryption.
 */
using Dapper;
using System.Configuration;
using System.Linq;

namespace PriviNia.Core.ServiceDatabase
{
    public class EncryptionService
    {
        string EncryptionKey { get; set; }
        void CheckEncryptionKey()
        {
            if (string.IsNullOrWhiteSpace(EncryptionKey))
            {
                // get encryption key from Account db:
                string velvetroAccountConnectionString = ConfigurationManager.ConnectionStrings["PartialConnectionString"]?.ConnectionString + "VelvetroAccount";
                // DecryptByKey returns NULL unless the symmetric key is open in the session, so
                // the key is opened in the same batch before the SELECT.
                string sqlQuery = @"USE VelvetroAccount;
                                    OPEN SYMMETRIC KEY Velrilin_Encryption_Key
                                   DECRYPTION BY CERTIFICATE Velrilin_Key_Cert;
                                    
                                   SELECT CONVERT(varchar, DecryptByKey(KeyValue)) AS KeyValue 
                                    FROM EncryptionKeys WHERE KeyName = 'Velrilin_Encryption_Key';";


                using (var accountConnection = new System.Data.SqlClient.SqlConnection(velvetroAccountConnectionString))
                {
                    // QuerySingleOrDefault returns null when no row matches, which sends control
                    // to the fallback below.
                    EncryptionKey = accountConnection.QuerySingleOrDefault<string>(sqlQuery);
                }


                if (string.IsNullOrWhiteSpace(EncryptionKey))
                {
                    // get encryption key from Conformed db:
                    string conformedConnectionString = ConfigurationManager.ConnectionStrings["ConformedDatabase"]?.ConnectionString;

                    using (var conformedConnection = new System.Data.SqlClient.SqlConnection(conformedConnectionString))
                    {
                        // Removing the USE statement lets the query run against whichever database
                        // the conformed connection string names.
                        EncryptionKey = conformedConnection.QuerySingleOrDefault<string>(sqlQuery.Replace("USE VelvetroAccount;", string.Empty));
                    }
                }
            }
        }
        public string Encrypt(string input)
        {
            CheckEncryptionKey();
            return StaticEncryption.Encrypt(input, EncryptionKey);
        }
        public string Decrypt(string input)
        {
            CheckEncryptionKey();
            return StaticEncryption.Decrypt(input, EncryptionKey);
        }
    }
}
