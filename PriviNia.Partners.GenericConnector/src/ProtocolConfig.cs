/// <summary>
/// Lists the transfer protocols; the handler treats any non-Ftp value as SFTP.
/// </summary>
public enum ProtocolConfig 
{
    Sftp = 0,
    Ftp = 2
}
