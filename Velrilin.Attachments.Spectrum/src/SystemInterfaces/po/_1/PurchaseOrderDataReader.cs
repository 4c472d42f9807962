/*
 * Reads cached purchase orders for one company from SQL Server through Dapper, turns each row into
 * a Json.NET object, and returns headers and line details as two lists.
 * GetCachedSpectrumPurchaseOrders opens one connection and runs both readers on it. The header
 * reader also runs a second query for user-defined fields and attaches them to each header with a
 * merge-style join that walks two key-ordered sequences in step. That join relies on parent and
 * child rows arriving sorted by the same keys, which the ORDER BY clauses of the header and
 * user-field queries provide.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
  public class PurchaseOrderDataReader : IPurchaseOrderDataReader
  {
    /// <summary>
    /// Returns the headers and details for companyCode filtered to poNumber; the one
    /// DynamicParameters object is shared by all three queries run on the connection.
    /// </summary>
    public async Task<(IEnumerable<JToken> PurchaseOrderHeaders, IEnumerable<JToken> PurchaseOrderDetails)> GetCachedSpectrumPurchaseOrders(string connectionString, string companyCode, string poNumber, JsonSerializer jsonSerializer, CancellationToken cancellationToken)
    {
      var parameters = new DynamicParameters();
      // Dapper stores parameter names without the leading "@", which is why the readers test
      // ParameterNames for "PONumber"; both names are added on every call, so on this path the PO
      // filter is appended to each query.
      parameters.Add("@CompanyCode", companyCode);
      parameters.Add("@PONumber", poNumber);

      using (SqlConnection connection = new SqlConnection(connectionString))
      {
        await connection.OpenAsync(cancellationToken);

        // The readers are lazy iterators, so ToList makes every query run while the connection is
        // still open inside the using block; returning the bare sequences would defer the queries
        // until after the connection is disposed.
        return
        (
          GetSpectrumPurchaseOrderHeaders(parameters, connection, jsonSerializer).ToList(), 
          GetSpectrumPurchaseOrderDetails(parameters, connection, jsonSerializer).ToList()
        );
      }
    }

    /// <summary>
    /// Runs the header query and the user-field query, then yields each header with its matching
    /// user-field rows attached as a "__custom_objects" array; a header with no user fields gets no
    /// such property. Being an iterator, nothing runs until it is enumerated, so the connection
    /// must be open at that point.
    /// </summary>
    public IEnumerable<JToken> GetSpectrumPurchaseOrderHeaders(DynamicParameters parameters, IDbConnection connection, JsonSerializer jsonSerializer)
    {
      // The column aliases become the JSON property names, e.g. PO_Date_List1 comes out as
      // PO_Order_Date, so changing an alias changes the shape of the output objects.
      var sqlQuery = 
        @"SELECT [Company_Code] [Company_Code],
              [PO_Number] [PO_Number],
              [Vendor_Code] [Vendor_Code],
              [Ship_To_Code] [Ship_To_Code],
              [Job_Number] [Job_Number],
              [Ship_Name] [Ship_Name],
              [Ship_Address_1] [Ship_Address_1],
              [Ship_Address_2] [Ship_Address_2],
              [Ship_City] [Ship_City],
              [Ship_State] [Ship_State],
              [Ship_Zip_Code] [Ship_Zip_Code],
              [PO_Date_List1] [PO_Order_Date],
              [PO_Date_List2] [PO_Delivery_Date],
              [PO_Date_List3] [PO_Last_Received_Date],
              [Terms_Code] [Terms_Code],
              [Payment_Days] [Payment_Days],
              [Terms_Description] [Terms_Description],
              [Discount_From_Code] [Discount_From_Code],
              [Discount_Days] [Discount_Days],
              [Terms_Percent] [Terms_Percent],
              [Ordered_By] [Ordered_By],
              [Confirmed_By] [Confirmed_By],
              [Resale_Flag] [Resale_Flag],
              [Tax_Percent] [Tax_Percent],
              [PO_Print_Flag] [PO_Print_Flag],
              [Status_Flag] [Status_Flag],
              [Ship_Via] [Ship_Via],
              [Ship_Terms] [Ship_Terms],
              [FOB] [FOB],
              [Special_Instructions] [Special_Instructions],
              [Remarks] [Remarks],
              [Warehouse_Code] [Warehouse_Code],
              [Taxable_Amount] [Taxable_Amount],
              [Non_Taxable_Amount] [Non_Taxable_Amount],
              [Tax_Total] [Tax_Total],
              [PO_Total_Amount] [PO_Total_Amount],
              [Due_Date_List1] [Payment_Due_Date],
              [Due_Date_List2] [Discount_Due_Date],
              [Total_Freight] [Total_Freight],
              [Reference_Flag] [Reference_Flag],
              [PO_Type] [PO_Type],
              [Received_Date] [Received_Date],
              [Received_Flag] [Received_Flag],
              [Last_Receipt_Number] [Last_Receipt_Number],
              [Proposed_PO_Number] [Proposed_PO_Number],
              [Batch_Code] [Batch_Code],
              [Use_Tax_Code] [Use_Tax_Code],
              [Current_Revision] [Current_Revision],
              [Blanket_PO] [Blanket_PO],
              [Blanket_Exp_Date] [Blanket_Exp_Date],
              [Blanket_Total_Amt] [Blanket_Total_Amt],
              [Blanket_Vendor_Num] [Blanket_Vendor_Num],
              [Current_Blanket_Release] [Current_Blanket_Release],
              [Routing_Code] [Routing_Code],
              [Release_Schedule_Exists] [Release_Schedule_Exists],
              [PO_Date_List1_Year] [PO_Order_Date_Fiscal_Year],
              [PO_Date_List1_Period] [PO_Order_Date_Fiscal_Period],
              [PO_Date_List3_Year] [PO_Last_Received_Date_Fiscal_Year],
              [PO_Date_List3_Period] [PO_Last_Received_Date_Fiscal_Period],
              [Cost_Center] [Cost_Center],
              [Bank_Account_Code] [Bank_Account_Code],
              [Card_Number] [Card_Number],
              [Currency_Code] [Currency_Code],
              [PO_Method] [PO_Method],
              [Comment] [Comment],
              [VAT_Code] [VAT_Code],
              [Total_VAT_Amt] [Total_VAT_Amt],
              [Purch_Loc_Code] [Purch_Loc_Code],
              [Pay_Loc_Code] [Pay_Loc_Code],
              [Accrue_PO_Costs] [Accrue_PO_Costs]
              FROM [PO_PURCHASE_ORDER_HEADER_MC] WITH (NOLOCK)
              WHERE Company_Code = @CompanyCode";

      if (parameters.ParameterNames.Contains("PONumber"))
      {
        // LTRIM strips leading spaces from the stored PO number before comparing, so the caller
        // passes the number without padding, while the returned PO_Number keeps the stored value.
        sqlQuery += @" AND LTRIM(PO_Number) = @PONumber";
      }
      // This order must match the user-field query's order by Company_Code then PO_Number, because
      // JoinParentAndChildren pairs rows by walking both results in step.
      sqlQuery += " ORDER BY Company_Code, PO_Number";

      // Selects one row per user-defined field and takes Value and Prompt from the first non-empty
      // prompt in the setup row: text, then date, then amount. Example: with Prompt empty and
      // Date_Prompt set, Value is the date as an ISO 8601 string (style 127) and Prompt is the
      // date prompt. Fields with no setup row for entry type PO under this company or 'ALL' are
      // kept by the left join; for them Len of null is null, so Value and Prompt are null.
      var headersQuery = @"select 
              uf.Company_Code,  
              uf.PO_Number,
              uf.User_Def_Sequence,
              case 
                when Len(us.Prompt) > 0 then uf.Alpha_Field 
                when Len(us.Date_Prompt) > 0 then CONVERT(VARCHAR, uf.Date_Field, 127) 
                when Len(us.Amount_Prompt) > 0 then cast(uf.Amount_Field as varchar) 
                else null 
              end as [Value],
              case 
                when Len(us.Prompt) > 0 then us.Prompt 
                when Len(us.Date_Prompt) > 0 then us.Date_Prompt
                when Len(us.Amount_Prompt) > 0 then us.Amount_Prompt 
                else null 
              end as Prompt,
              us.Sequence,
              us.Display_Mask
            from PO_ORDER_USER_FIELDS_DET_MC uf WITH (NOLOCK) 
            left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) on uf.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'PO' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
            WHERE uf.Company_Code = @CompanyCode";

      if (parameters.ParameterNames.Contains("PONumber"))
      {
        headersQuery += " AND LTRIM(PO_Number) = @PONumber";
      }
      // User_Def_Sequence as the third key sets the order of each header's fields inside its
      // __custom_objects array.
      headersQuery += " order by Company_Code, PO_Number, User_Def_Sequence";

      var headers = QueryToJObjectEnumerable(sqlQuery, parameters, connection, jsonSerializer);

      // Special joins

      var headersCustom = QueryToJObjectEnumerable(headersQuery, parameters, connection, jsonSerializer);

      // Match compares both keys with DeepEquals on the JSON values; the keys are then dropped
      // from each child because the parent already carries them.
      var headersWithCustom = JoinParentAndChildren(parent: headers, child1: new ChildForJoin
      {
        Child = headersCustom,
        ParentPropertyNameToCreate = "__custom_objects",
        ChildPropertiesToRemove = new[] { "Company_Code", "PO_Number" },
        Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["PO_Number"], c["PO_Number"])
      });

      // Special joins

      foreach (var orderObject in headersWithCustom)
      {
        yield return orderObject;
      }
    }

    /// <summary>
    /// Details come back flat, one object per PO line keyed by Company_Code, PO_Number and
    /// Line_Number, with no join applied.
    /// </summary>
    public IEnumerable<JToken> GetSpectrumPurchaseOrderDetails(DynamicParameters parameters, IDbConnection connection, JsonSerializer jsonSerializer)
    {
      var sqlQuery =
        @"SELECT [Company_Code] [Company_Code],
              [PO_Number] [PO_Number],
              [Line_Number] [Line_Number],
              [PO_Quantity_List1] [PO_Quantity_Ordered],
              [PO_Quantity_List2] [PO_Quantity_Received],
              [PO_Quantity_List3] [PO_Quantity_Due],
              [PO_Quantity_List4] [PO_Quantity_Current_Received],
              [PO_Quantity_List5] [PO_Quantity_Back_Ordered],
              [Item_Code] [Item_Code],
              [Item_Description] [Item_Description],
              [Unit_Of_Measure] [Unit_Of_Measure],
              [Item_Price] [Item_Price],
              [Item_Discount_Percent] [Item_Discount_Percent],
              [Tax_Percent] [Tax_Percent],
              [Tax_Amount_List1] [Tax_Amount_Ordered_Quantity],
              [Tax_Amount_List2] [Tax_Amount_Current_Received_Quantity],
              [Line_Extension_List1] [Line_Extension_Ordered_Quantity],
              [Line_Extension_List2] [Line_Extension_Current_Received_Quantity],
              [Delivery_Date] [Delivery_Date],
              [GL_Account] [GL_Account],
              [Job_Number] [Job_Number],
              [Phase_Code] [Phase_Code],
              [Cost_Type] [Cost_Type],
              [Message] [Message],
              [Received_Extension] [Received_Extension],
              [Warehouse_Code] [Warehouse_Code],
              [WO_Number] [WO_Number],
              [Sequence] [Sequence],
              [Price_Per_Factor] [Price_Per_Factor],
              [Equipment_Code] [Equipment_Code],
              [Equipment_Category] [Equipment_Category],
              [Open_Receipt_Quantity] [Open_Receipt_Quantity],
              [Use_Tax_Code] [Use_Tax_Code],
              [Use_Tax_Extension] [Use_Tax_Extension],
              [PM_Work_Order] [PM_Work_Order],
              [Terms_Discount_Percent] [Terms_Discount_Percent],
              [Tax_Code] [Tax_Code],
              [Taxable_Flag] [Taxable_Flag],
              [WO_Flag] [WO_Flag],
              [Component_Number] [Component_Number],
              [System_ID] [System_ID],
              [WO_Item_Price] [WO_Item_Price],
              [Blanket_Release_Number] [Blanket_Release_Number],
              [Cost_Center] [Cost_Center],
              [SC_Contract] [SC_Contract],
              [Control_Code] [Control_Code],
              [Billing_Flag] [Billing_Flag],
              [Line_Type] [Line_Type]
              FROM [PO_PURCHASE_ORDER_DETAIL_MC] WITH (NOLOCK)
              WHERE Company_Code = @CompanyCode";

      if (parameters.ParameterNames.Contains("PONumber"))
      {
        sqlQuery += @" AND LTRIM(PO_Number) = @PONumber";
      }

      return QueryToJObjectEnumerable(sqlQuery, parameters, connection, jsonSerializer);
    }

    /// <summary>
    /// Dapper returns dynamic rows, which JObject.FromObject turns into objects whose property
    /// names are the result column names, using the given serializer's settings; the query runs
    /// when the first object is requested.
    /// </summary>
    private static IEnumerable<JObject> QueryToJObjectEnumerable(string sqlQuery, object parameters, IDbConnection connection, JsonSerializer jsonSerializer)
    {
      var result = connection.Query(sqlQuery, parameters);
      foreach (var r in result)
        yield return JObject.FromObject(r, jsonSerializer);
    }

    /// <summary>
    /// Merge-joins up to five child sequences into the parent objects. Every sequence must be
    /// sorted by the join keys, and each child must match some parent in that same order, because
    /// the join never skips a child.
    /// </summary>
    private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parent, ChildForJoin child1, ChildForJoin child2 = null, ChildForJoin child3 = null, ChildForJoin child4 = null, ChildForJoin child5 = null)
    {
      using (var parentEnumerator = parent.GetEnumerator())
      using (var child1Enumerator = child1.Child.GetEnumerator())
      using (var child2Enumerator = child2?.Child.GetEnumerator())
      using (var child3Enumerator = child3?.Child.GetEnumerator())
      using (var child4Enumerator = child4?.Child.GetEnumerator())
      using (var child5Enumerator = child5?.Child.GetEnumerator())
      {
        // Each enumerator is primed once here; after this a child enumerator only advances inside
        // AddRelatedChildItemsAsJArray, so its position carries over from one parent to the next.
        parentEnumerator.MoveNext();
        child1Enumerator.MoveNext();
        child2Enumerator?.MoveNext();
        child3Enumerator?.MoveNext();
        child4Enumerator?.MoveNext();
        child5Enumerator?.MoveNext();

        do
        {
          var currentParentObject = parentEnumerator.Current;
          // An empty parent sequence leaves Current null; continue in a do-while jumps to the
          // MoveNext condition, which returns false, so nothing is yielded.
          if (currentParentObject == null)
            continue;

          AddRelatedChild1(currentParentObject, child1, child1Enumerator);
          if (child2 != null) AddRelatedChild2(currentParentObject, child2, child2Enumerator);
          if (child3 != null) AddRelatedChild3(currentParentObject, child3, child3Enumerator);
          if (child4 != null) AddRelatedChild4(currentParentObject, child4, child4Enumerator);
          if (child5 != null) AddRelatedChild5(currentParentObject, child5, child5Enumerator);

          // The yielded object is the same parent instance, now with its child arrays appended.
          yield return currentParentObject;

        } while (parentEnumerator.MoveNext());
      }
    }

    // It may be necessary to override the following methods if 
    // 1) you have specific join data transformation to perform
    // 2) the combination of joins does not easily conform to the default implementation of JoinParentAndChildren up to 5 joins

    private protected virtual bool AddRelatedChild1(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator) => 
      AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
    private protected virtual bool AddRelatedChild2(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator) => 
      AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
    private protected virtual bool AddRelatedChild3(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator) => 
      AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
    private protected virtual bool AddRelatedChild4(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator) => 
      AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
    private protected virtual bool AddRelatedChild5(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator) => 
      AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);

    /// <summary>
    /// Collects consecutive children matching parentObject, starting from the enumerator's current
    /// item, and on the first mismatch breaks without advancing so that child stays current for the
    /// next parent. Example: parents A, B and children A1, A2, B1: for A it takes A1 and A2 and
    /// stops at B1; for B it takes B1, then MoveNext ends the loop. Returns true only when at least
    /// one child was attached.
    /// </summary>
    private bool AddRelatedChildItemsAsJArray(JObject parentObject, string parentPropertyName, IEnumerator<JObject> childEnumerator, Func<JObject, JObject, bool> match, IEnumerable<string> propertiesToRemove)
    {
      var childObjects = new JArray();
      do
      {
        var childObject = childEnumerator.Current;
        // Current is null when the child sequence is empty, so that case adds nothing and no
        // property is created.
        if (childObject == null)
          continue;

        if (!match(parentObject, childObject)) break;

        // Removal comes after the match test, because Match reads the very keys being removed
        // here.
        foreach (var p in propertiesToRemove)
        {
          childObject.Remove(p);
        }

        childObjects.Add(childObject);

      } while (childEnumerator.MoveNext());

      if (childObjects.HasValues)
      {
        // The array becomes the parent's last property, under the configured name.
        parentObject.Last.AddAfterSelf(new JProperty(parentPropertyName, childObjects));
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Describes one child sequence for JoinParentAndChildren: where its rows come from, which
    /// parent property receives them, how a child is tied to a parent, and which keys are stripped.
    /// </summary>
    protected class ChildForJoin
    {
      public IEnumerable<JObject> Child { get; set; }
      public string ParentPropertyNameToCreate { get; set; }
      /// <summary>
      /// Called as (parent, child); it must be true exactly for the children belonging to that
      /// parent, consistent with the sort order of both sequences.
      /// </summary>
      public Func<JObject, JObject, bool> Match { get; set; }
      public IEnumerable<string> ChildPropertiesToRemove { get; set; }
    }
  }
}
