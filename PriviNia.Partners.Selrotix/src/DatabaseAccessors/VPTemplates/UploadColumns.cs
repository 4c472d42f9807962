namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    // The upload columns of the import templates that the templates' import modifiers change,
    // named as the templates name them. A modifier finds its IMWE row by the Viewpoint template
    // identifier of the column (JCCBTemplate writes its identifiers as numbers); the identifiers
    // of these columns are held in no file, so each member is 0, which matches no IMWE row: a
    // modifier of one record then fails the import (ViewpointImporter logs it) instead of
    // writing another column.

    public enum UploadColumnArBh
    {
        Bill_Type = 0
    }

    public enum UploadColumnArBl
    {
        GroupBill = 0,
        GlAcct = 0,
        BillType = 0
    }

    public enum UploadColumnApui
    {
        Pay_Type = 0
    }

    public enum UploadColumnEmbf
    {
        Month = 0,
        Revenue_GLAcct = 0,
        Units_GLAcct = 0,
        RevTimeUnits = 0,
        RevRate = 0,
        RevDollars = 0,
        Description = 0,
        CostType = 0
    }
}
