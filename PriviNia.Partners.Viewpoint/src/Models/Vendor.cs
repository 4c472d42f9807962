/*
 * Turns a row of the APVM vendor table into a Vendor, and supplies the SELECT that produces such
 * rows. The DataRow constructor reads columns by name, so every column it reads must be in the
 * list that QueryString selects. With the default argument, QueryString ends in an unfinished
 * VendorGroup filter whose {0} the caller fills in by string formatting before running the query.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using PriviNia.Partners.Viewpoint.ConfigModels;
using SqlHelper;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Viewpoint.Models {
    public class Vendor : BusinessBuddy {
        public int? ParentVendorCode { get; set; }
        public int GLCompany { get; set; }
        public string GLAccountCode { get; set; }

        /// <summary>
        /// Type is a single character stored in a char column and is marked required by the
        /// annotations.
        /// </summary>
        [MaxLength(1), Column(TypeName = "char"), Required]
        public string Type { get; set; }
        public bool IsActive { get; set; }
        public string VendorNotes { get; set; }
        public Vendor() {
        }

        //map the core fields from a data row with predefined column names
        public Vendor(DataRow dr, int organizationId) {
            OrganizationId = organizationId;
            // VendorGroup and Vendor map onto the inherited Company and Code, which together
            // identify the vendor.
            Company = DBConv.FromDBTinyInt(dr["VendorGroup"]);
            Code = DBConv.FromDBInt(dr["Vendor"]);
            Name = DBConv.FromDBString(dr["Name"]);
            ContactName = DBConv.FromDBString(dr["Contact"]);
            BillingAddress = new Address(
                    DBConv.FromDBString(dr["Address"]),
                    DBConv.FromDBString(dr["Address2"]),
                    DBConv.FromDBString(dr["City"]),
                    DBConv.FromDBString(dr["State"]),
                    DBConv.FromDBString(dr["Zip"]),
                    DBConv.FromDBString(dr["Country"]),
                    DBConv.FromDBString(dr["Phone"]),
                    DBConv.FromDBString(dr["Fax"])
                );

            // The PO columns fill the shipping address. Phone and fax are passed as null because
            // QueryString selects no PO-side phone or fax columns.
            ShippingAddress = new Address(
                    DBConv.FromDBString(dr["POAddress"]),
                    DBConv.FromDBString(dr["POAddress2"]),
                    DBConv.FromDBString(dr["POCity"]),
                    DBConv.FromDBString(dr["POState"]),
                    DBConv.FromDBString(dr["POZip"]),
                    DBConv.FromDBString(dr["POCountry"]),
                    null,
                    null
                );
            URL = DBConv.FromDBString(dr["URL"]);
            ContactEmail = DBConv.FromDBString(dr["EMail"]);
            PaymentTerms = DBConv.FromDBString(dr["PayTerms"]);
            TaxCode = DBConv.FromDBString(dr["TaxCode"]);
            IsTemporary = DBConv.FromDBYN(dr["TempYN"]);
            DontPurge = DBConv.FromDBYN(dr["Purge"]);
            // MasterVendor may be null in the table, so it is read as a nullable int and
            // ParentVendorCode stays null when no parent vendor is set.
            ParentVendorCode = DBConv.FromDBNullInt(dr["MasterVendor"]);
            GLAccountCode = DBConv.FromDBString(dr["GLAcct"]);
            // GLCo is read as a tiny integer, the same conversion used for VendorGroup.
            GLCompany = DBConv.FromDBTinyInt(dr["GLCo"]);
            Type = DBConv.FromDBChar(dr["Type"]);
            IsActive = DBConv.FromDBYN(dr["ActiveYN"]);
            VendorNotes = DBConv.FromDBString(dr["Notes"]);
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }

        /// <summary>
        /// The new modifier hides the base QueryString, so this SELECT is used only when the call
        /// is made through Vendor.
        /// </summary>
        public new static string QueryString(bool includeWhereClause = true) {
            string retStr = @"SELECT VendorGroup, Vendor, Name, TempYN, Contact, Address, Address2, City, State, Zip
            , POCountry, POAddress, POAddress2, POCity, POState, POZip, Country, Phone, Fax, URL, EMail, 
             PayTerms, TaxCode, Purge, MasterVendor, GLCo, GLAcct, Type, ActiveYN
            , Notes, KeyID FROM APVM ";
            if (includeWhereClause) {
                // The {0} is left open for the caller, for example formatting with "= 3" yields
                // "WHERE VendorGroup = 3".
                return retStr += " WHERE VendorGroup {0}";
            }
            return retStr;
        }
    }
}
