/*
 * Answers whether a vendor already exists in bAPVM within a vendor group, either by vendor number
 * or by sort name. Each call opens and disposes its own connection.
 */
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class VendorDatabaseValidator
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        public VendorDatabaseValidator(ViewpointDatabaseMutator viewpointDatabaseMulMutator)
        {
            this.ViewpointDatabaseMutator = viewpointDatabaseMulMutator;
        }

        public bool VendorExists(int vendorGroup,int code)
        {
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                // ExecuteScalar reads the first column of the first row and gives null when no row
                // matches, so existence is judged by a non-null KeyID.
                var vendorId = connection.ExecuteScalar<long?>(@"SELECT KeyID from bAPVM WHERE Vendor = @code AND VendorGroup = @vendorGroup",new{code=code,vendorGroup=vendorGroup});
                return vendorId != null;
            }
        }
        /// <summary>
        /// Same lookup, keyed on SortName instead of the vendor number.
        /// </summary>
        public bool VendorExistsBySortName(int vendorGroup,string sortName)
        {
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                var vendorId = connection.ExecuteScalar<long?>(@"SELECT KeyID from bAPVM WHERE SortName = @sortName AND VendorGroup = @vendorGroup",new{sortName=sortName,vendorGroup=vendorGroup});
                return vendorId != null;
            }
        }
    }
}
