namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    /// <summary>Marks a model that can be sent in an add request.</summary>
    public interface IApiAddRq
    {
    }

    /// <summary>Marks a model that can be sent in a modify request.</summary>
    public interface IApiModRq
    {
    }

    /// <summary>Marks a model that can be read by a query request.</summary>
    public interface IApiQryRq
    {
    }

    /// <summary>Marks a model that can be sent in a delete request.</summary>
    public interface IApiDelRq
    {
    }

    /// <summary>Base of the record models that are named after their Sage table.</summary>
    public abstract class ApiModelBase
    {
    }
}
