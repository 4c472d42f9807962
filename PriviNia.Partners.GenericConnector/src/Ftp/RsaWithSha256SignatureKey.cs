/*
 * An SSH.NET RSA key that signs with an RSA SHA-256 signature and reports its algorithm name as
 * rsa-sha2-256.
 */
using Renci.SshNet.Common;
using Renci.SshNet.Security;

namespace PriviNia.Partners.GenericConnector.Ftp;

public class RsaWithSha256SignatureKey : RsaKey
{
    private RsaSha256DigitalSignature _digitalSignature;

    public RsaWithSha256SignatureKey()
    {
    }

    public RsaWithSha256SignatureKey(BigInteger modulus, BigInteger exponent, BigInteger d, BigInteger p, BigInteger q, BigInteger inverseQ)
        : base(modulus, exponent, d, p, q, inverseQ)
    {
    }

    protected override Renci.SshNet.Security.Cryptography.DigitalSignature DigitalSignature
    {
        get
        {
            // Built once, on first access, and then reused for each later signature.
            if (_digitalSignature == null)
                _digitalSignature = new RsaSha256DigitalSignature(this);
            return _digitalSignature;
        }
    }

    /// <summary>
    /// The algorithm name is returned here.
    /// </summary>
    public override string ToString()
    {
        return "rsa-sha2-256";
    }
}
