using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.@add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.add_v2;

/// <summary>
/// Minimum Required Data
/// </summary>
public class AddRequiredEmployeeV2Request : AddRequiredEmployeeRequest
{
    /// <summary>
    /// Employee occupation - camera operator, model trainer. 
    /// OA is used as default.
    /// </summary>
    public string? Occupation { get; set; }
    /// <summary>
    /// Employee trade - carpenter, electrician, plumber etc.
    /// </summary>
    public string? Trade { get; set; }
    /// <summary>
    /// Permanent work comp code - any code on file.
    /// </summary>
    public string? Perm_Work_Comp { get; set; }
    /// <summary>
    /// Employee preference status -  V=Veteran, F=Female, P=indicates physically handicapped
    /// </summary>
    public string? Pref_Status { get; set; }
    /// <summary>
    /// Employee telephone memo
    /// </summary>
    public string? Employee_Telephone_Memo { get; set; }
    /// <summary>
    /// Three-digit Citizenship code
    /// </summary>
    public string? Employee_Citizenship { get; set; }
    /// <summary>
    /// Employee security status - M=Military, P=Polygraph
    /// </summary>
    public string? Employee_Security_Stat { get; set; }
    /// <summary>
    /// N or Y
    /// </summary>
    public string? Employee_Disabled { get; set; }
    /// <summary>
    /// Employee disabled note
    /// </summary>
    public string? Employee_Disabled_Note { get; set; }
    /// <summary>
    /// Employee place of birth - State.
    /// </summary>
    public string? Employee_Place_Birth { get; set; }
    /// <summary>
    /// Up to 200 characters of comment space.
    /// </summary>
    public string? Comments { get; set; }
    /// <summary>
    /// Last job company
    /// </summary>
    public string? Last_Job_Company { get; set; }
    /// <summary>
    /// 999999
    /// </summary>
    public string? Last_Job_Number { get; set; }
    /// <summary>
    /// Last Equipment Company
    /// </summary>
    public string? Last_Equipment_Company { get; set; }
    /// <summary>
    /// 9999
    /// </summary>
    public string? Last_Equipment_Code { get; set; }
    /// <summary>
    /// Legal suffix
    /// </summary>
    public string? Legal_Suffix { get; set; }
    /// <summary>
    /// Hire date list
    /// </summary>
    public string Hire_Date_List1 { get; set; } = string.Empty;
    /// <summary>
    /// Rehire date list
    /// </summary>
    public string Rehire_Date_List2 { get; set; } = string.Empty;
    /// <summary>
    /// Employee legal first name.
    /// </summary>
    public string Legal_First_Name { get; set; } = string.Empty;
    /// <summary>
    /// Employee legal middle name.
    /// </summary>
    public string Legal_Middle_Name { get; set; } = string.Empty;
    /// <summary>
    /// Employee legal last name.
    /// </summary>
    public string Legal_Last_Name { get; set; } = string.Empty;
}
