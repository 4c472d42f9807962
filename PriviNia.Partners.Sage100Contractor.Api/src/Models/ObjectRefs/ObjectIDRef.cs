/*
 * Wraps one ObjectID whose getter turns null into an empty string, so XmlSerializer writes an
 * empty ObjectID element instead of omitting it.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs
{
    public class ObjectIDRef
    {
        private string _objectID { get; set; }

        public string ObjectID
        {
            get => _objectID ?? string.Empty;
            set => _objectID = value;
        }

        public ObjectIDRef() { }

        public ObjectIDRef(string objectId)
        {
            _objectID = objectId;
        }
    }
}
