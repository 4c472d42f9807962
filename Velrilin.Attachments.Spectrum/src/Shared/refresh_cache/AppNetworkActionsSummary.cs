/*
 * Tallies cache write results by kind (create, update and delete, each successful or failed) plus
 * unchanged records. Setters are private, so counts only change by one through the Add methods or
 * by merging another summary.
 */
namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache
{
    internal class AppNetworkActionsSummary
    {
        public int CreateSuccessful { get; private set; }
        public int UpdateSuccessful { get; private set; }
        public int DeleteSuccessful { get; private set; }
        public int CreateFailed { get; private set; }
        public int UpdateFailed { get; private set; }
        public int DeleteFailed { get; private set; }
        public int Unchanged { get; private set; }

        public void AddCreatedSuccessful()
        {
            CreateSuccessful++;
        }

        public void AddUpdatedSuccessful()
        {
            UpdateSuccessful++;
        }

        public void AddDeletedSuccessful()
        {
            DeleteSuccessful++;
        }

        public void AddCreatedFailed()
        {
            CreateFailed++;
        }

        public void AddUpdatedFailed()
        {
            UpdateFailed++;
        }

        public void AddDeletedFailed()
        {
            DeleteFailed++;
        }

        public void AddUnchanged()
        {
            Unchanged++;
        }

        /// <summary>
        /// Merges another summary field by field, for example 3 successful creates plus 2 gives 5,
        /// and leaves the other summary unchanged.
        /// </summary>
        internal void Add(AppNetworkActionsSummary other)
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
}
