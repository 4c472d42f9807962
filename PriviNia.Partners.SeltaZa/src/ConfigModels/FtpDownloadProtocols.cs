/*
 * Lists three FTP transfer variants for downloads, valued 0, 1 and 2 in declared order.
 */
namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public enum FtpDownloadProtocols
    {
        Ftp,
        SshFtp,
        SslFtp
    }
}
