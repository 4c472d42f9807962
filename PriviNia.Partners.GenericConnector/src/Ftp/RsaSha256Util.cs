using System;
using System.Linq;
using System.Reflection;
using Renci.SshNet;
using Renci.SshNet.Security;

namespace PriviNia.Partners.GenericConnector.Ftp
{
    /// <summary>
    /// Switches an SSH.NET key and connection from "ssh-rsa" (SHA-1) to "rsa-sha2-256", for servers
    /// that no longer accept SHA-1 signatures. SSH.NET 2020 knows only ssh-rsa.
    /// </summary>
    public static class RsaSha256Util
    {
        private const string RsaSha256 = "rsa-sha2-256";

        /// <summary>
        /// Replaces the file's RSA key with the same key signing with SHA-256, offered under the
        /// name rsa-sha2-256. Only RSA keys can be converted.
        /// </summary>
        public static void ConvertToKeyWithSha256Signature(this PrivateKeyFile keyFile)
        {
            if (!(keyFile.HostKey is KeyHostAlgorithm hostKey) || !(hostKey.Key is RsaKey rsaKey))
            {
                throw new NotSupportedException("Only RSA keys can sign with rsa-sha2-256.");
            }

            var sha256Key = new RsaWithSha256SignatureKey(rsaKey.Modulus, rsaKey.Exponent, rsaKey.D, rsaKey.P, rsaKey.Q, rsaKey.InverseQ);
            var hostKeyProperty = typeof(PrivateKeyFile).GetProperty(nameof(PrivateKeyFile.HostKey));
            if (hostKeyProperty.GetSetMethod(true) != null)
            {
                hostKeyProperty.SetValue(keyFile, new KeyHostAlgorithm(RsaSha256, sha256Key));
            }
            else
            {
                typeof(PrivateKeyFile).GetField("<HostKey>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(keyFile, new KeyHostAlgorithm(RsaSha256, sha256Key));
            }
        }

        /// <summary>
        /// Puts rsa-sha2-256 first among the host key algorithms the connection offers, verified
        /// with a SHA-256 RSA key.
        /// </summary>
        public static void OverrideRsaShaAlgorithm(this ConnectionInfo connectionInfo)
        {
            var algorithms = connectionInfo.HostKeyAlgorithms.Where(a => a.Key != RsaSha256).ToList();
            connectionInfo.HostKeyAlgorithms.Clear();
            connectionInfo.HostKeyAlgorithms.Add(RsaSha256, data => new KeyHostAlgorithm(RsaSha256, new RsaWithSha256SignatureKey(), data));
            foreach (var algorithm in algorithms)
            {
                connectionInfo.HostKeyAlgorithms.Add(algorithm.Key, algorithm.Value);
            }
        }
    }
}
