/*
 * Models one line of an unapproved AP invoice, with property names matching the APUL columns and
 * SQL parameters. InsertIntoUnapprovedInvoiceLine writes the line with Dapper, binding each @name
 * to the property of the same name, then reads back the row's KeyID by the line's company, month,
 * sequence and line number. Both statements run on the same connection and transaction, so the
 * select finds the row just inserted.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models
{
    using System;
    using System.Data;
    using ApInvoicing.Extentions;
    using Dapper;

    public class ApUnapprovedInvoiceLine : IInvoiceEmWorkOrder
    {
        public int APCo { get; set; }
        public int Line { get; set; }
        public DateTime UIMth { get; set; }
        public int UISeq { get; set; }
        public int LineType { get; set; }
        public string PO { get; set; }
        public int? POItem { get; set; }
        public int? ItemType { get; set; }
        public string SL { get; set; }
        public int? SLItem { get; set; }
        public int? JCCo { get; set; }
        public int? POCo { get; set; }
        public string Job { get; set; }
        public int? PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int? JCCType { get; set; }
        public int? EMCo { get; set; }
        public string WO { get; set; }
        public int? WOItem { get; set; }
        public string Equip { get; set; }
        public int? EMGroup { get; set; }
        public string CostCode { get; set; }
        public int? EMCType { get; set; }
        public string CompType { get; set; }
        public string Component { get; set; }
        public int? INCo { get; set; }
        public string Loc { get; set; }
        public int? MatlGroup { get; set; }
        public string Material { get; set; }
        public int? GLCo { get; set; }
        public string GLAcct { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public decimal? Units { get; set; }
        public decimal? UnitCost { get; set; }
        public string ECM { get; set; }
        public int? VendorGroup { get; set; }
        public int? Supplier { get; set; }
        public int? PayType { get; set; }
        public decimal GrossAmt { get; set; }
        public decimal MiscAmt { get; set; }
        public string MiscYN { get; set; }
        public int? TaxGroup { get; set; }
        public string TaxCode { get; set; }
        public int? TaxType { get; set; }
        public decimal TaxBasis { get; set; }
        public decimal? TaxAmt { get; set; }
        public decimal TaxRate { get; set; }
        public decimal Retainage { get; set; }
        public decimal? Discount { get; set; }
        public string Notes { get; set; }
        public Guid? UniqueAttchID { get; set; }
        public int? PayCategory { get; set; }
        /// <summary>
        /// Not written by the insert; InsertIntoUnapprovedInvoiceLine sets it from the row read
        /// back afterwards.
        /// </summary>
        public long KeyID { get; set; }
        public long? SLDetailKeyID { get; set; }
        public string ReviewerGroup { get; set; }
        public string InvOriginator { get; set; }
        public string ReceiverNumber { get; set; }
        public long? SLKeyID { get; set; }
        public int? SMCo { get; set; }
        public int? SMWorkOrder { get; set; }
        public int? Scope { get; set; }
        public int? POItemLine { get; set; }
        public int? SMCostType { get; set; }
        public int? SMJCCostType { get; set; }
        public int? SMPhaseGroup { get; set; }
        public string SMPhase { get; set; }
        public bool ExcludeTaxes { get; set; }
	
		/// <summary>
		/// POCo, TaxRate, ExcludeTaxes, UniqueAttchID, SLKeyID and SLDetailKeyID are not in the
		/// column list, so their values are not saved by this method; it returns the new KeyID
		/// after storing it on the instance.
		/// </summary>
		public long InsertIntoUnapprovedInvoiceLine(IDbConnection dbConnection, IDbTransaction transaction)
		{
			const string LineInsertSql = @"insert APUL 

(APCo,UIMth,UISeq,[PhaseGroup],[EMGroup],[MatlGroup],

[VendorGroup],[TaxGroup],[InvOriginator],[Line],

[LineType],[PO],[POItem],[POItemLine],[Receiver#],[ItemType],[SL],

[SLItem],[JCCo],[SMCo],[SMWorkOrder],[Job],[Scope],[SMCostType],

[SMJCCostType],[Phase],[JCCType],[EMCo],[WO],[WOItem],[Equip],

[Component],[CompType],[CostCode],[EMCType],[INCo],[Loc],[Material],

[Description],[ReviewerGroup],[GLCo],[GLAcct],[UM],[Units],[UnitCost],

[ECM],[GrossAmt],[MiscAmt],[MiscYN],[Retainage],[Discount],[TaxType],

[TaxCode],[TaxBasis],[TaxAmt],[PayCategory],[PayType],[Supplier],[Notes],

[SMPhaseGroup],[SMPhase]) 

values

(@APCo,@UIMth,@UISeq,@PhaseGroup,@EMGroup,@MatlGroup,

@VendorGroup,@TaxGroup,@InvOriginator,@Line,

@LineType,@PO,@POItem,@POItemLine,@ReceiverNumber,@ItemType,@SL,

@SLItem,@JCCo,@SMCo,@SMWorkOrder,@Job,@Scope,@SMCostType,

@SMJCCostType,@Phase,@JCCType,@EMCo,@WO,@WOItem,@Equip,

@Component,@CompType,@CostCode,@EMCType,@INCo,@Loc,@Material,

@Description,@ReviewerGroup,@GLCo,@GLAcct,@UM,@Units,@UnitCost,

@ECM,@GrossAmt,@MiscAmt,@MiscYN,@Retainage,@Discount,@TaxType,

@TaxCode,@TaxBasis,@TaxAmt,@PayCategory,@PayType,@Supplier,@Notes,

@SMPhaseGroup,@SMPhase)";

			// APCo, UIMth, UISeq and Line must be set before the insert and must together match
			// exactly one row for this lookup to succeed.
			const string GetKeyIDSql =
				@"Select KeyID FROM APUL WHERE APCo = @APCo AND UIMth = @UIMth AND UISeq = @UISeq AND Line = @Line;";

			// Passing this as the parameter object lets Dapper bind every @name in the SQL to the
			// property of the same name.
			dbConnection.Execute(LineInsertSql, this, transaction);
			// QuerySingle throws if the lookup returns no row or more than one, so a repeated line
			// number under the same invoice fails here after the insert has already run inside the
			// transaction.
			var apulKeyID = dbConnection.QuerySingle<long>(GetKeyIDSql, this, transaction);
			KeyID = apulKeyID;
			return KeyID;
		}
	}
}
