/*
 * Reads every inventory category row of one company from IM_CATEGORY_MASTER_MC and hands them to
 * the base class as JSON objects.
 */
#nullable enable

using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_category;

/// <summary>
/// Represents a data reader for inventory category data.
/// </summary>
public class InventoryCategoryDataReader : SpectrumDataReaderBase
{
    /// <summary>
    /// Constructor for the InventoryCategoryDataReader class.
    /// </summary>
    /// <param name="systemConfig">The system configuration for Spectrum.</param>
    /// <param name="logger">The logger to use for logging.</param>
    public InventoryCategoryDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : 
        base(systemConfig, logger)
    {
    }

    /// <summary>
    /// Each column is aliased to its own name, so the JSON property names match the column names.
    /// WITH (NOLOCK) reads without shared locks, so rows that are still being written can be
    /// returned uncommitted.
    /// </summary>
    protected override IEnumerable<JToken> GetSpectrumObjects(
        SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
        IDbConnection connection)
    {
        // language=sql
        var sql = """
                  
                  SELECT
                      [Company_Code]            [Company_Code],
                      [Item_Category]           [Item_Category],
                      [Category_Description]    [Category_Description],
                      [Cost_Method]             [Cost_Method],
                      [Include_Category_Flag]   [Include_Category_Flag],
                      [Percent_Of_List_Price]   [Percent_Of_List_Price],
                      [Inventory_GL_Department] [Inventory_GL_Department],
                      [Item_Mask]               [Item_Mask],
                      [Next_Item_Sequence]      [Next_Item_Sequence]
                  FROM [IM_CATEGORY_MASTER_MC] WITH (NOLOCK)
                  WHERE Company_Code = @CompanyCode
                  """;

        // The company code is bound as the @CompanyCode parameter rather than placed into the SQL
        // text, and the shared helper turns each row into a JSON object.
        return QueryToJObjectEnumerable(
            sql,
            new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            },
            connection);
    }
}
