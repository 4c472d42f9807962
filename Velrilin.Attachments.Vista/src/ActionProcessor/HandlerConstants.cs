/*
 * String keys and operation names shared by action handlers. KeyId ("KeyID") and DataObjectKeyId
 * ("keyid") differ only in case, and C# string equality is case-sensitive, so the two are not
 * interchangeable; the four operation names are all lowercase.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public static class HandlerConstants
    {
        public const string Message = "Message";
        public const string KeyId = "KeyID";
        public const string Creates = "Creates";
        public const string Updates = "Updates";
        public const string Errors = "Errors";

        public const string TimeEntry = "TimeEntry";

        public const string Insert = "insert";
        public const string Update = "update";
        public const string Upsert = "upsert";
        public const string Delete = "delete";

        public const string Operation = "operation";
        public const string Data = "data";
        public const string Id = "id";
        public const string Key = "key";
        public const string DataObjectKeyId = "keyid";
        public const string NaturalKeyIdentifier = "natural";
    }
}
