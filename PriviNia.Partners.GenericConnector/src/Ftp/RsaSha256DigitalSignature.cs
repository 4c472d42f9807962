/*
 * Signs and verifies data for SSH.NET with RSA over a SHA-256 digest. The constructor passes the
 * SHA-256 algorithm identifier and an RsaCipher built from the key to CipherDigitalSignature. The
 * base class then digests data through the overridden Hash. The SHA256 instance is created once
 * per object and released by Dispose.
 */
using System;
using System.Security.Cryptography;
using Renci.SshNet.Common;
using Renci.SshNet.Security.Cryptography;
using Renci.SshNet.Security.Cryptography.Ciphers;
using Renci.SshNet.Security;

namespace PriviNia.Partners.GenericConnector.Ftp
{
    public class RsaSha256DigitalSignature : CipherDigitalSignature, IDisposable
    {
        private HashAlgorithm _hash;
        private bool _isDisposed;

        public RsaSha256DigitalSignature(RsaWithSha256SignatureKey rsaKey) :
            base(new ObjectIdentifier(2UL, 16UL, 840UL, 1UL, 101UL, 3UL, 4UL, 2UL, 1UL), new RsaCipher(rsaKey))
        {
            this._hash = SHA256.Create();
        }

        protected override byte[] Hash(byte[] input)
        {
            return this._hash.ComputeHash(input);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The hash is released only on the Dispose path. The finalizer path (disposing false)
        /// touches no managed object and leaves _isDisposed unset.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this._isDisposed)
            {
                return;
            }

            if (disposing)
            {
                var hash = this._hash;
                if (hash != null)
                {
                    hash.Dispose();
                    this._hash = null;
                }

                this._isDisposed = true;
            }
        }

        ~RsaSha256DigitalSignature()
        {
            this.Dispose(false);
        }
    }
}
