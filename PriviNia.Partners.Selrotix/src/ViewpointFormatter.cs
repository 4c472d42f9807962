/*
 * Converts raw strings into the form that one Viewpoint data type expects, and caches each result
 * for this instance. The constructor looks up the type's details once through the SQL helper.
 * GetFormattedValue pads or uppercases Text types in code, and sends MaskedText types to the
 * helper's ApplyInputMask. FormatValues fills the cache for a whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.SqlHelper;

namespace PriviNia.Partners.Selrotix
{
  public class ViewpointFormatter
  {
    #region PROPERTIES
    /// <summary>
    /// Keyed by the raw, untrimmed input; entries are never removed.
    /// </summary>
    public Dictionary<string, string> FormattedValues { get; private set; }

    public readonly string ViewpointDataType;
    public readonly VPDataType DataTypeDetails;
    public IViewpointSqlHelper SqlHelper { get; set; }
    public ILogger Log { get; }
    #endregion

    #region CONSTRUCTORS
    public ViewpointFormatter(string viewpointDataType, IViewpointSqlHelper sqlHelper, ILogger log)
    {
      this.Log = log;

      // Log is set before these checks and is not checked for null.
      if (string.IsNullOrWhiteSpace(viewpointDataType)) throw new ArgumentNullException(nameof(viewpointDataType));
      this.ViewpointDataType = viewpointDataType;
      this.SqlHelper = sqlHelper ?? throw new ArgumentNullException(nameof(sqlHelper));

      // Runs once here, so every later call uses the same input type, mask and length.
      this.DataTypeDetails = sqlHelper.LookupDataTypeDetails(viewpointDataType);

      //Instantiate these last
      this.FormattedValues = new Dictionary<string, string>();
    }
    #endregion

    #region METHODS

    public string GetFormattedValue(string value,
      System.Data.SqlClient.SqlConnection connection = null, System.Data.SqlClient.SqlTransaction transaction = null)
    {
      // Null or whitespace input is returned as is and not cached.
      if (string.IsNullOrWhiteSpace(value)) return value;
      if (!this.FormattedValues.TryGetValue(value, out var formattedValue))
      {
        try
        {
          switch (this.DataTypeDetails.InputType)
          {
            case VPInputType.Text:
              // Masks R, L, LUCASE and FUCASE replace this trimmed value with one built from the
              // original input. For example, "ab" with mask R and length 5 gives "   ab"; input
              // longer than the length is not cut.
              formattedValue = value.Trim();
              switch (this.DataTypeDetails.InputMask)
              {
                case "R":
                  formattedValue = value.PadLeft(this.DataTypeDetails.InputLength);
                  break;
                case "L":
                  formattedValue = value.PadRight(this.DataTypeDetails.InputLength);
                  break;
                case "LUCASE":
                  formattedValue = value.ToUpper().PadRight(this.DataTypeDetails.InputLength);
                  break;
                case "FUCASE":
                  formattedValue = value.ToUpper();
                  break;
                default:
                  break;
              }
              break;
            case VPInputType.MaskedText:
              // Uses the given connection, or else the transaction's connection, and opens it if
              // needed.
              connection = connection ?? transaction?.Connection;
              if (connection != null)
              {
                if (connection.State != System.Data.ConnectionState.Open) connection.Open();
                formattedValue = this.SqlHelper.ApplyInputMask(this.DataTypeDetails, value.Trim(), connection, transaction);
              }
              else
              {
                // With neither available, a new connection is made for this one call and disposed
                // afterwards.
                using (var newConnection = this.SqlHelper.CreateNewConnection())
                {
                  formattedValue = this.SqlHelper.ApplyInputMask(this.DataTypeDetails, value, newConnection, transaction);
                }
              }
              break;
            default:
              // Any other input type throws; the catch below logs a warning and rethrows it.
              throw new Exception("Unsupported input type encountered when attempting to apply input mask.");
          }
        }
        catch (Exception e)
        {
          this.Log.Warn($"Encountered Exception while formatting '{value}' as VP dataType '{ViewpointDataType}'. Original Un-formatted value will be returned.", e);
          throw;
        }



        // An empty mask result throws, and nothing is cached for that input.
        if (string.IsNullOrWhiteSpace(formattedValue)) throw new KeyNotFoundException("Formatted value could not be retrieved.");
        this.FormattedValues.Add(value, formattedValue);
      }
      return formattedValue;
    }

    public void FormatValues(List<string> values, System.Data.SqlClient.SqlConnection connection = null, System.Data.SqlClient.SqlTransaction trans = null)
    {

      // With no connection given, one new connection is shared by all values and disposed at the
      // end. Results are only stored in FormattedValues; nothing is returned.
      if (connection == null)
      {
        using (var conn = this.SqlHelper.CreateNewConnection())
        {
          foreach (var value in values.Where(value => !string.IsNullOrWhiteSpace(value)))
          {
            this.GetFormattedValue(value, conn, trans);
          }
        }
      }
      else
      {
        foreach (var value in values.Where(value => !string.IsNullOrWhiteSpace(value)))
        {
          this.GetFormattedValue(value, connection, trans);
        }
      }
    }

    #endregion




  }
}
