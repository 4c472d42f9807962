namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Marks a record class of the partner's remote database.
    /// </summary>
    public interface IRemoteDatabaseRecord
    {
    }
}
