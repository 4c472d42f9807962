/*
 * Tallies planned cache actions as counts of creates, updates, deletes and unchanged records;
 * setters are internal, so code in this assembly can also set them directly.
 */
namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache
{
    internal class DiffyCacheActionsSummary
    {
        public int Create { get; internal set; }
        public int Update { get; internal set; }
        public int Delete { get; internal set; }
        public int Unchange { get; internal set; }

        public void AddCreated()
        {
            Create++;
        }

        public void AddUpdated()
        {
            Update++;
        }

        public void AddDeleted()
        {
            Delete++;
        }

        public void AddUnchanged()
        {
            Unchange++;
        }

        /// <summary>
        /// Adds many deletes at once, so 5 added to 2 gives 7.
        /// </summary>
        public void AddDeleted(int count)
        {
            Delete += count;
        }

        /// <summary>
        /// Merges another summary field by field into this one.
        /// </summary>
        internal void Add(DiffyCacheActionsSummary other)
        {
            Create += other.Create;
            Update += other.Update;
            Delete += other.Delete;
            Unchange += other.Unchange;
        }
    }
}
