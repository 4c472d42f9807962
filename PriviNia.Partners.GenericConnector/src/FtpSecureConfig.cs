/// <summary>
/// Lists the FTP security modes, Implicit and Explicit, with fixed numeric values.
/// </summary>
public enum FtpSecureConfig
{
    Implicit = 1,
    Explicit = 3
}
