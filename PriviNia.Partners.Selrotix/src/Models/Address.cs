/*
 * Plain holder for a postal address with phone and fax; all fields are unvalidated strings.
 */
namespace PriviNia.Partners.Selrotix.Models
{
	public class Address
	{
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZipCode { get; set; }
		public string Phone { get; set; }
		public string Fax { get; set; }
		public string Country { get; set; }

		public Address() { }
		/// <summary>
		/// Arguments run zip, country, phone, fax, not the property order, so positional callers
		/// must follow this signature.
		/// </summary>
		public Address(string address1, string address2, string city, string state, string zip, string country, string phone, string fax)
		{
			Address1 = address1;
			Address2 = address2;
			City = city;
			State = state;
			ZipCode = zip;
			Country = country;
			Phone = phone;
			Fax = fax;
		}
	}
}
