/*
 * Holds a file name and a byte array, both set once by the constructor; the array reference is
 * stored as passed, not copied.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class UploadedFile
    {
        public string FileName { get; }
        public byte[] Bytes { get; }

        public UploadedFile(string fileName, byte[] bytes)
        {
            FileName = fileName;
            Bytes = bytes;
        }
    }
}
