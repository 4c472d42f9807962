/*
 * Pins down how ActionPath and DataObjectPath parse and print identifiers, and how
 * CreateDataObjectResponseBody picks the Velrilin id out of its keys. An action identifier has
 * five slash-separated parts (partner system, interface, integer version, data object, action) and
 * a data object identifier has four; both print back to the same text. Malformed input is rejected
 * with ArgumentException, and the tests also fix which parameter name each failure reports.
 */
using System;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
    public class PathTests
    {
        [Fact]
        public void Paths_parse_their_parts_and_round_trip()
        {
            var action = new ActionPath("sage/ap/2/invoice/create");
            Assert.Equal(("sage", "ap", 2, "invoice", "create"),
                (action.PartnerSystemCode, action.SystemInterfaceCode, action.SystemInterfaceVersion, action.DataObjectCode, action.ActionCode));
            Assert.Equal("sage/ap/2/invoice/create", action.ToString());

            // Assigning a string relies on an implicit conversion from string to DataObjectPath.
            DataObjectPath dataObject = "sage/ap/2/vendor";
            Assert.Equal(2, dataObject.SystemInterfaceVersion);
            Assert.Equal("sage/ap/2/vendor", dataObject.ToString());
        }

        [Theory]
        [InlineData("sage/ap/2/invoice", "dataObjectActionIdentifier")]   // wrong number of parts
        [InlineData("sage/ap/v2/invoice/create", null)]                   // version is not an integer
        [InlineData(" ", "dataObjectActionIdentifier")]                   // blank
        public void ActionPath_rejects_malformed_identifiers(string identifier, string paramName)
        {
            // A wrong part count or a blank identifier names the string parameter, while a
            // non-integer version such as v2 gives an exception with no ParamName.
            var ex = Assert.Throws<ArgumentException>(() => new ActionPath(identifier));
            Assert.Equal(paramName, ex.ParamName);
        }

        [Theory]
        [InlineData("sage/ap/2/vendor/x", "dataObjectIdentifier")]
        [InlineData("sage/ap/two/vendor", null)]
        public void DataObjectPath_rejects_malformed_identifiers(string identifier, string paramName)
        {
            var ex = Assert.Throws<ArgumentException>(() => new DataObjectPath(identifier));
            Assert.Equal(paramName, ex.ParamName);
        }

        [Fact]
        public void Paths_built_from_parts_require_the_codes()
        {
            // Built from parts, an empty interface code or a null data object code is rejected
            // under the name of that part.
            Assert.Equal("interfaceCode", Assert.Throws<ArgumentException>(() => new ActionPath("sage", "", 1, "invoice", "create")).ParamName);
            Assert.Equal("dataObjectCode", Assert.Throws<ArgumentException>(() => new DataObjectPath("sage", "ap", 1, null)).ParamName);
        }

        [Fact]
        public void VelrilinId_is_the_part_after_the_slash_of_the_velrilin_key()
        {
            // The id is the text after the slash of the key starting with __velrilinId; with no
            // such key it is null and with two such keys reading it throws.
            Assert.Equal("42", new CreateDataObjectResponseBody { Keys = new[] { "code/V1", "__velrilinId/42" } }.VelrilinId);
            Assert.Null(new CreateDataObjectResponseBody { Keys = new[] { "code/V1" } }.VelrilinId);
            Assert.Throws<InvalidOperationException>(() => new CreateDataObjectResponseBody { Keys = new[] { "__velrilinId/1", "__velrilinId/2" } }.VelrilinId);
        }
    }
}
