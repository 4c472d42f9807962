/*
 * Lets code read or set the ObjectID string of any implementing model.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
	public interface IObjectId
	{
		string ObjectID { get; set; }
	}
}
