/*
 * DbAttachment fixes a file name, raw bytes, two int record numbers and an AncillaryData, and
 * AncillaryData fixes four strings. All are get-only properties set once in the constructors.
 * Arguments are stored as passed, without null checks, and the byte array is kept by reference, so
 * the caller can still change its contents.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class DbAttachment
    {
        public string FileName { get; }
        public byte[] Bytes { get; }
        public int ObjectRecnum { get; }
        public int ParentRecnum { get; }
        public AncillaryData AncillaryData { get; }

        public DbAttachment(string fileName, byte[] bytes, int objectRecnum, int parentRecnum, AncillaryData ancillaryData)
        {
            FileName = fileName;
            Bytes = bytes;
            ObjectRecnum = objectRecnum;
            ParentRecnum = parentRecnum;
            AncillaryData = ancillaryData;
        }
    }

    public class AncillaryData
    {
        public string PrimaryTable { get; }
        public string SecondaryTable { get; }
        public string CategoryPath { get; }
        public string ObjectPath { get; }

        public AncillaryData(string primaryTable, string secondaryTable, string categoryPath, string objectPath)
        {
            PrimaryTable = primaryTable;
            SecondaryTable = secondaryTable;
            CategoryPath = categoryPath;
            ObjectPath = objectPath;
        }
    }
}
