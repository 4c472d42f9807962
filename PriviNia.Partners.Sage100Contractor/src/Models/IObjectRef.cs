/*
 * Gives implementing types a readable and writable string reference named ObjectRef.
 */
using Newtonsoft.Json;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public interface IObjectRef
    {
        string ObjectRef
        {
            get;
            set;
        }
    }
}
