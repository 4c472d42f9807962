namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// What App Network reported for the records sent to it: created, updated and deleted,
    /// successful and failed, and unchanged. Add merges in the summary of another batch.
    /// </summary>
    internal class AppNetworkActionsSummary
    {
        public int CreateSuccessful { get; private set; }
        public int UpdateSuccessful { get; private set; }
        public int DeleteSuccessful { get; private set; }
        public int CreateFailed { get; private set; }
        public int UpdateFailed { get; private set; }
        public int DeleteFailed { get; private set; }
        public int Unchanged { get; private set; }

        public void AddCreatedSuccessful() => CreateSuccessful++;
        public void AddUpdatedSuccessful() => UpdateSuccessful++;
        public void AddDeletedSuccessful() => DeleteSuccessful++;
        public void AddCreatedFailed() => CreateFailed++;
        public void AddUpdatedFailed() => UpdateFailed++;
        public void AddDeletedFailed() => DeleteFailed++;
        public void AddUnchanged() => Unchanged++;

        public void Add(AppNetworkActionsSummary other)
        {
            CreateSuccessful += other.CreateSuccessful;
            UpdateSuccessful += other.UpdateSuccessful;
            DeleteSuccessful += other.DeleteSuccessful;
            CreateFailed += other.CreateFailed;
            UpdateFailed += other.UpdateFailed;
            DeleteFailed += other.DeleteFailed;
            Unchanged += other.Unchanged;
        }
    }

    /// <summary>
    /// What the change detector found: records to create, update and delete, and unchanged ones.
    /// </summary>
    internal class DiffyCacheActionsSummary
    {
        public int Create { get; private set; }
        public int Update { get; private set; }
        public int Delete { get; private set; }
        public int Unchange { get; private set; }

        public void AddCreated() => Create++;
        public void AddUpdated() => Update++;
        public void AddDeleted() => Delete++;
        public void AddUnchanged() => Unchange++;
        public void AddDeleted(int count) => Delete += count;

        public void Add(DiffyCacheActionsSummary other)
        {
            Create += other.Create;
            Update += other.Update;
            Delete += other.Delete;
            Unchange += other.Unchange;
        }
    }
}
