/*
 * Adds one customer row to the ARCM table from a queued action's JSON input and returns a success
 * or failure outcome. HandleQueuedActionAsync turns the JSON into XML and builds a T-SQL batch
 * with GetSQL. It runs that batch inside a transaction and commits only when the returned row has
 * a nonzero KeyID. GetSQL uses IsColumnExists on the same connection and transaction to decide
 * whether the optional MSDefaultInvoiceReport column is inserted. After the commit,
 * GetCacheChanges re-reads the new row and wraps it as an "insert" change for the outcome, and
 * every failure path produces its outcome through GetFailedOutcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Data;

using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ApiClient;

using ChangeAndDeletionTooling;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Newtonsoft.Json.Converters;

using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor.Model.AR.Customers;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.AR.Customers
{
	/// <summary>
	/// Action handler for queued "add customer" actions; the database connection, Logger and
	/// ErrorText it uses come from ActionHandlerBase.
	/// </summary>
	public class Add : ActionHandlerBase
	{

		/// <summary>
		/// Only the system config, logger and organization context are passed on to the base class.
		/// </summary>
		public Add(
			ViewpointAR1ActionProcessorConfig actionProcessorServiceConfig,
			ConfigModels.ViewpointSystemConfig systemConfig,
			ILogger logger,
			IOrganizationContext organizationContext
			) : base(systemConfig, logger, organizationContext)
		{
		}

		///<summary>
		///Summary :
		///Used to Handle the queued Action by overriding the inherited base method
		///</summary>
		///<returns>
		///SuccessOutcome/FailureOutCome
		///</returns>

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			// Every exception thrown below is caught by the block at the end, which turns it into
			// a failed outcome instead of letting it escape the handler. This includes a
			// SqlException raised by the batch's RAISERROR calls, since their severity is 15.
			try
			{
				// Stays null if anything throws before the query returns; the outcome check below
				// treats null the same as a zero KeyID.
				AddSuccess customer = null;
				// Wraps the JSON properties as child elements of a <Root> element, which is why
				// every XPath in the SQL batch starts with /Root/. For example, {"ARCo":1} becomes
				// <Root><ARCo>1</ARCo></Root>.
				var inputXml = JsonConvert.DeserializeXNode(actionInstance.InputJson, "Root");
				// The connection is disposed at the end of this block, so the cache read in
				// GetCacheChanges opens its own connection.
				using (var cnn = this.DatabaseMutator.GetOpenConnection())
				{
					// If Commit is not reached, disposing the transaction rolls back the ARCM
					// insert.
					using (var transaction = cnn.BeginTransaction())
					{
						// The whole input travels as a single xml parameter, and the batch pulls
						// each field out itself with .value().
						var p = new DynamicParameters();
						p.Add("@inputXml", inputXml.ToString(), dbType: DbType.Xml, direction: ParameterDirection.Input,size: null, scale: null,  precision: null);

						//execute Insert query on DB
						customer = cnn.Query<AddSuccess>(GetSQL(cnn, transaction), param: p, transaction: transaction).Single();
						// KeyID is the identity that the insert's OUTPUT clause captured; zero is
						// treated as "no row added", so the insert is not committed.
						if (customer.KeyID != 0)
						{
							transaction.Commit();
						}
					}
				}
				// Success carries the inserted row (CustGroup, Customer, SortName, KeyID) together
				// with the cache changes. Failure carries a fixed message, and in that case
				// GetCacheChanges is not called.
				QueuedActionHandlerOutcome returnVal =
					(customer ==null || (customer.KeyID == 0)) ? GetFailedOutcome("Error while adding customer to Viewpoint") : QueuedActionHandlerOutcome.Successful(customer,GetCacheChanges(actionInstance, customer));
				return returnVal;
			}

			//catch exception
			catch (Exception ex)
			{ 
				// The same exception message is logged and returned in the failure outcome, which
				// also appends the base ErrorText.
				this.Logger.Error("Exception : "+ex.Message,ex);
				return this.GetFailedOutcome("Exception occured : "+ex.Message);
			}
		}

		/// <summary>
		/// Builds the cache-change payload for the new customer. It is called only after the
		/// commit, so the row is visible from a fresh connection.
		/// </summary>
		private object GetCacheChanges(ActionInstance actionInstance, AddSuccess newCustomer) 
		{
			CacheWriter.Models.AR.Customer customerInfo;
			using (var db = this.DatabaseMutator.GetOpenConnection())
			{
				// Uses the cache writer's own customer query filtered by the new KeyID. Single()
				// throws if the row is missing or duplicated, and HandleQueuedActionAsync turns
				// that into a failed outcome.
				customerInfo = db.Query<CacheWriter.Models.AR.Customer>(CacheWriter.DataReaders.AR.CustomerDataReader.GetSqlString(db, null, newCustomer.KeyID), new { KeyID = newCustomer.KeyID }).Single();
			}
			// A one-element array of (operation, row) pairs; "insert" tags the row as newly
			// created for the cache writer.
			var changes = new Tuple<string, CacheWriter.Models.AR.Customer>[]
			{
				new Tuple<string, CacheWriter.Models.AR.Customer>("insert", customerInfo)
			};
			// The dictionary key is built from the action's system interface code, its version and
			// the data object's URL part. For example, code "X", version "2" and url part
			// "customers" give "X/2/data/customers".
			var key = $"{ actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{ actionInstance.DataObjectAction.DataObject.SystemInterface.Version }/data/{ actionInstance.DataObjectAction.DataObject.UrlPart }";
			// The changes are serialized with JArray.FromObject, so each tuple appears as an
			// object with Item1 and Item2 properties.
			return new Dictionary<string, object>
			{
				{ key, JArray.FromObject(changes) }
			};
		}

		/// <summary>
		/// All failures share one shape: an AddFailure with a single error entry.
		/// </summary>
		private QueuedActionHandlerOutcome GetFailedOutcome(string message)
		{
			return QueuedActionHandlerOutcome
				.Failed(new AddFailure()
				{
					Errors = new List<AddFailure.ErrorResult>
					{
						new AddFailure.ErrorResult
						{ 
							// The message is the caller's text, then " : ", then the base class's
							// ErrorText.
							Message= message + " : "+ ErrorText
						}
					}
				});
		}

		/// <summary>
		/// Asks sys.columns whether the named table has the named column. Object_ID resolves the
		/// table name in the connection's current database and schema context. The count (0 or 1)
		/// converts to false or true.
		/// </summary>
		protected static bool IsColumnExists(string tableName, string columnName, SqlConnection conn, SqlTransaction trans)
		{
			// Runs under the caller's transaction, because a SqlCommand on a connection with an
			// open transaction must be enlisted in it.
			return conn.ExecuteScalar<bool>(@"SELECT Count(1) FROM sys.columns 
                                              WHERE Name = @columnName
                                              AND Object_ID = Object_ID(@tableName)", new { columnName, tableName }, transaction: trans);

		}

		static string GetSQL(SqlConnection conn, SqlTransaction trans)
		{
			// The batch reads each field from the XML, and a missing element yields NULL. NULL
			// flags, levels and amounts then get fixed defaults, and DateOpened defaults to the
			// current date. vspARInfoGetARCust supplies CustGroup and TaxGroup from ARCo,
			// overriding any input TaxGroup, and fills RecType and FCPct only when they are null.
			// If it returns nonzero, its message is raised at severity 15 and the batch stops
			// before inserting. With no SortName, the first candidate is the upper-cased first 15
			// characters of Name. After that come the first 13 characters plus a two-digit
			// counter: "Acme Construction" tries "ACME CONSTRUCTI", then "ACME CONSTRUC01", "ACME
			// CONSTRUC02" and so on. bspARSortNameUnique is called at most 100 times, so the
			// suffixes only go up to 99. The OUTPUT rows are collected in @resultVar and returned
			// by the final SELECT.
			var result = $@"
DECLARE @ARCo				bCompany= @inputXml.value('(/Root/ARCo)[1]', 'bCompany');--JSON_VALUE(@inputJson, '$.ARCo');
DECLARE @CustGroup			bGroup;
DECLARE @Customer			bCustomer= @inputXml.value('(/Root/Customer)[1]', 'bCustomer');--JSON_VALUE(@inputJson, '$.Customer');
DECLARE @Name				varchar(60)= @inputXml.value('(/Root/Name)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.Name');
DECLARE @SortName			bSortName= @inputXml.value('(/Root/SortName)[1]', 'bSortName');--JSON_VALUE(@inputJson, '$.SortName');	
DECLARE @TempYN				bYN	= @inputXml.value('(/Root/TempYN)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.TempYN');
DECLARE @Phone				bPhone= @inputXml.value('(/Root/Phone)[1]', 'bPhone');--JSON_VALUE(@inputJson, '$.Phone');
DECLARE @Fax				bPhone= @inputXml.value('(/Root/Fax)[1]', 'bPhone');--JSON_VALUE(@inputJson, '$.Fax');
DECLARE @EMail				varchar(60)= @inputXml.value('(/Root/EMail)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.EMail');
DECLARE @URL				varchar(60)= @inputXml.value('(/Root/URL)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.URL');
DECLARE @Contact			varchar(30)= @inputXml.value('(/Root/Contact)[1]', 'varchar(30)');--JSON_VALUE(@inputJson, '$.Contact');
DECLARE @ContactExt			varchar(10)= @inputXml.value('(/Root/ContactExt)[1]', 'varchar(10)');--JSON_VALUE(@inputJson, '$.ContactExt');
DECLARE @Address			varchar(60)= @inputXml.value('(/Root/Address)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.Address');
DECLARE @City				varchar(30)= @inputXml.value('(/Root/City)[1]', 'varchar(30)');--JSON_VALUE(@inputJson, '$.City');
DECLARE @State				varchar(4)= @inputXml.value('(/Root/State)[1]', 'varchar(4)');--JSON_VALUE(@inputJson, '$.State');
DECLARE @Zip				bZip= @inputXml.value('(/Root/Zip)[1]', 'bZip');--JSON_VALUE(@inputJson, '$.Zip');
DECLARE @Address2			varchar(60)= @inputXml.value('(/Root/Address2)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.Address2');
DECLARE @BillAddress		varchar(60)= @inputXml.value('(/Root/BillAddress)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.BillAddress');
DECLARE @BillCity			varchar(30)= @inputXml.value('(/Root/BillCity)[1]', 'varchar(30)');--JSON_VALUE(@inputJson, '$.BillCity');
DECLARE @BillState			varchar(4)= @inputXml.value('(/Root/BillState)[1]', 'varchar(4)');--JSON_VALUE(@inputJson, '$.BillState');
DECLARE @BillZip			bZip= @inputXml.value('(/Root/BillZip)[1]', 'bZip');--JSON_VALUE(@inputJson, '$.BillZip');
DECLARE @BillAddress2		varchar(60)= @inputXml.value('(/Root/BillAddress2)[1]', 'varchar(60)');--JSON_VALUE(@inputJson, '$.BillAddress2');
DECLARE @Status				char(1)= @inputXml.value('(/Root/Status)[1]', 'char(1)');--JSON_VALUE(@inputJson, '$.Status');
DECLARE @RecType			tinyint= @inputXml.value('(/Root/RecType)[1]', 'tinyint');--JSON_VALUE(@inputJson, '$.RecType');
DECLARE @PayTerms			bPayTerms= @inputXml.value('(/Root/PayTerms)[1]', 'bPayTerms');--JSON_VALUE(@inputJson, '$.PayTerms');
DECLARE @TaxGroup			bGroup= @inputXml.value('(/Root/TaxGroup)[1]', 'bGroup');--JSON_VALUE(@inputJson, '$.TaxGroup');
DECLARE @TaxCode			bTaxCode= @inputXml.value('(/Root/TaxCode)[1]', 'bTaxCode');--JSON_VALUE(@inputJson, '$.TaxCode');
DECLARE @CreditLimit		bDollar= @inputXml.value('(/Root/CreditLimit)[1]', 'bDollar');--JSON_VALUE(@inputJson, '$.CreditLimit');
DECLARE @SelPurge			bYN	= @inputXml.value('(/Root/SelPurge)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.SelPurge');
DECLARE @StmntPrint			bYN	= @inputXml.value('(/Root/StmntPrint)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.StmntPrint');
DECLARE @StmtType			char(1)= @inputXml.value('(/Root/StmtType)[1]', 'char(1)');--JSON_VALUE(@inputJson, '$.StmtType');
DECLARE @FCType				char(1)= @inputXml.value('(/Root/FCType)[1]', 'char(1)');--JSON_VALUE(@inputJson, '$.FCType');
DECLARE @FCPct				bPct= @inputXml.value('(/Root/FCPct)[1]', 'bPct');--JSON_VALUE(@inputJson, '$.FCPct');
DECLARE @MarkupDiscPct		bRate= @inputXml.value('(/Root/MarkupDiscPct)[1]', 'bRate');--JSON_VALUE(@inputJson, '$.MarkupDiscPct');
DECLARE @DateOpened			bDate= @inputXml.value('(/Root/DateOpened)[1]', 'bDate');--JSON_VALUE(@inputJson, '$.DateOpened');
DECLARE @MiscDistCode		char(10)= @inputXml.value('(/Root/MiscDistCode)[1]', 'char(10)');--JSON_VALUE(@inputJson, '$.MiscDistCode');
DECLARE @Notes				varchar(max)= @inputXml.value('(/Root/Notes)[1]', 'varchar(max)');--JSON_VALUE(@inputJson, '$.Notes');
DECLARE @PriceTemplate		smallint= @inputXml.value('(/Root/PriceTemplate)[1]', 'smallint');--JSON_VALUE(@inputJson, '$.PriceTemplate');
DECLARE @DiscTemplate		smallint= @inputXml.value('(/Root/DiscTemplate)[1]', 'smallint');--JSON_VALUE(@inputJson, '$.DiscTemplate');
DECLARE @HaulTaxOpt			tinyint= @inputXml.value('(/Root/HaulTaxOpt)[1]', 'tinyint');--JSON_VALUE(@inputJson, '$.HaulTaxOpt');
DECLARE @InvLvl				tinyint= @inputXml.value('(/Root/InvLvl)[1]', 'tinyint');--JSON_VALUE(@inputJson, '$.InvLvl');
DECLARE @BillFreq			bFreq= @inputXml.value('(/Root/BillFreq)[1]', 'bFreq');--JSON_VALUE(@inputJson, '$.BillFreq');
DECLARE @MiscOnInv			bYN	= @inputXml.value('(/Root/MiscOnInv)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.MiscOnInv');
DECLARE @MiscOnPay			bYN	= @inputXml.value('(/Root/MiscOnPay)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.MiscOnPay');
DECLARE @PrintLvl			tinyint= @inputXml.value('(/Root/PrintLvl)[1]', 'tinyint');--JSON_VALUE(@inputJson, '$.PrintLvl');
DECLARE @SubtotalLvl		tinyint= @inputXml.value('(/Root/SubtotalLvl)[1]', 'tinyint');--JSON_VALUE(@inputJson, '$.SubtotalLvl');
DECLARE @SepHaul			bYN	= @inputXml.value('(/Root/SepHaul)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.SepHaul');
DECLARE @ExclContFromFC		bYN	= @inputXml.value('(/Root/ExclContFromFC)[1]', 'bYN');--JSON_VALUE(@inputJson, '$.ExclContFromFC');
--UniqueAttachID
--KeyID
DECLARE @Country			char(2)= @inputXml.value('(/Root/Country)[1]', 'char(2)');--JSON_VALUE(@inputJson, '$.Country');
DECLARE @BillCountry		char(2)= @inputXml.value('(/Root/BillCountry)[1]', 'char(2)');--JSON_VALUE(@inputJson, '$.BillCountry');
DECLARE @ABN				varchar(20)= @inputXml.value('(/Root/ABN)[1]', 'varchar(20)');--JSON_VALUE(@inputJson, '$.ABN');
DECLARE @ACN				varchar(20)= @inputXml.value('(/Root/ACN)[1]', 'varchar(20)');--JSON_VALUE(@inputJson, '$.ACN');
DECLARE @MSDefaultInvoiceReport		int		= @inputXml.value('(/Root/MSDefaultInvoiceReport)[1]', 'int');--JSON_VALUE(@inputJson, '$.MSDefaultInvoiceReport');

DECLARE @resultVar TABLE   (    
    [CustGroup] [dbo].[bGroup] NOT NULL, [Customer] [dbo].[bCustomer] NOT NULL,
	[SortName] [dbo].[bSortName] NOT NULL, [KeyID] [bigint] NOT NULL 	);    

if @TempYN is null begin select @TempYN = 'N'; end
if @Status is null begin select @Status = 'A'; end
if @CreditLimit is null begin select @CreditLimit = 0.00; end
if @SelPurge is null begin select @SelPurge = 'N'; end
if @StmntPrint is null begin select @StmntPrint = 'N'; end
if @StmtType is null begin select @StmtType = 'O'; end
if @FCType is null begin select @FCType = 'N'; end
if @MarkupDiscPct is null begin select @MarkupDiscPct = 0.000000; end
if @DateOpened is null begin select @DateOpened = GETDATE(); end
if @HaulTaxOpt is null begin select @HaulTaxOpt = 0; end
if @InvLvl is null begin select @InvLvl = 0; end
if @MiscOnInv is null begin select @MiscOnInv = 'N'; end
if @MiscOnPay is null begin select @MiscOnPay = 'N'; end
if @PrintLvl is null begin select @PrintLvl = 1; end
if @SubtotalLvl is null begin select @SubtotalLvl = 1; end
if @SepHaul is null begin select @SepHaul = 'N'; end
if @ExclContFromFC is null begin select @ExclContFromFC = 'N'; end

-- vspARInfoGetARCust
	declare @vspARInfoGetARCust_result int;
	DECLARE @vspARInfoGetARCust_resultset TABLE([one] int);
	declare @vspARInfoGetARCust_p2 tinyint;
	declare @vspARInfoGetARCust_p3 tinyint
	declare @vspARInfoGetARCust_p4 tinyint
	declare @vspARInfoGetARCust_p5 int
	declare @vspARInfoGetARCust_p6 numeric(6,4)
	declare @vspARInfoGetARCust_p7 varchar(60)
	insert into @vspARInfoGetARCust_resultset([one])
	 exec @vspARInfoGetARCust_result = vspARInfoGetARCust @arco=@ARCo,@msco=@vspARInfoGetARCust_p2 output,@custgroup=@vspARInfoGetARCust_p3 output,@taxgroup=@vspARInfoGetARCust_p4 output,
		@rectype=@vspARInfoGetARCust_p5 output,@fcpct=@vspARInfoGetARCust_p6 output,@msg=@vspARInfoGetARCust_p7 output
	
	if @vspARInfoGetARCust_result = 0
		begin
			declare @MSCo bCompany;
			select @MSCo = @vspARInfoGetARCust_p2
			-- always set CustGroup based on ARCo
			select @CustGroup = @vspARInfoGetARCust_p3;
			-- always set TaxGroup based on ARCo
			select @TaxGroup = @vspARInfoGetARCust_p4;
			-- default RecType if not set on input
			if @RecType is null begin select @RecType = @vspARInfoGetARCust_p5; end
			if @FCPct is null begin select @FCPct = @vspARInfoGetARCust_p6; end
		end
	else
		begin
			RAISERROR(@vspARInfoGetARCust_p7, 15, 1);
			RETURN;
		end

--calculate SortName
	if( @SortName is null )
		begin
			declare @bspARSortNameUnique_result int = 1;
			declare @attemptCounter int = 0;
			declare @attemptSortName bSortName;
			select @attemptSortName = UPPER(LEFT(@Name,15))
			while(@bspARSortNameUnique_result = 1 AND @attemptCounter < 100)
				begin 
					select @attemptCounter = @attemptCounter + 1;
					declare @bspARSortNameUnique_calculate_p4 varchar(80)
					exec @bspARSortNameUnique_result = bspARSortNameUnique @custgroup=@CustGroup,@cust=@Customer,@sortname=@attemptSortName,@msg=@bspARSortNameUnique_calculate_p4 output
					if (@bspARSortNameUnique_result = 1 AND @attemptCounter < 100)
						begin
							select @attemptSortName = CONCAT(UPPER(LEFT(@Name, 13)), RIGHT(CONCAT('0', CAST(@attemptCounter as varchar(2))), 2))
						end
				end
			if @bspARSortNameUnique_result = 0
				begin select @SortName = @attemptSortName; end
			else
				begin 
				RAISERROR('Unable to Generate unique SortName after 100 attampts.', 15, 1);
				RETURN;
			end
		end

-- insert it
	INSERT INTO ARCM (
		[CustGroup], 
		[Customer], 
		[Name], 
		[SortName], 
		[TempYN], 
		[Phone], 
		[Fax], 
		[EMail], 
		[URL], 
		[Contact], 
		[ContactExt], 
		[Address], 
		[City], 
		[State], 
		[Zip], 
		[Address2], 
		[BillAddress], 
		[BillCity], 	
		[BillState], 
		[BillZip], 
		[BillAddress2], 
		[Status], 
		[RecType], 
		[PayTerms], 
		[TaxGroup], 
		[TaxCode], 
		[CreditLimit], 
		[SelPurge], 
		[StmntPrint], 
		[StmtType], 
		[FCType], 
		[FCPct], 
		[MarkupDiscPct], 
		[DateOpened], 
		[MiscDistCode], 
		[Notes], 
		[PriceTemplate], 
		[DiscTemplate], 
		[HaulTaxOpt], 
		[InvLvl], 
		[BillFreq], 
		[MiscOnInv], 
		[MiscOnPay], 
		[PrintLvl], 
		[SubtotalLvl], 
		[SepHaul], 
		[ExclContFromFC], 
		--[UniqueAttachID], 
		--[KeyID], 
		[Country], 
		[BillCountry], 
		[ABN], 
		[ACN]
        {(IsColumnExists("ARCM","MSDefaultInvoiceReport",conn,trans) ? ", [MSDefaultInvoiceReport] " : "" ) }
	)
	output inserted.CustGroup, inserted.Customer, inserted.SortName, inserted.KeyID
	into @resultVar
	values (
		@CustGroup, 
		@Customer, 
		@Name, 
		@SortName, 
		@TempYN, 
		@Phone, 
		@Fax, 
		@EMail, 
		@URL, 
		@Contact, 
		@ContactExt, 
		@Address, 
		@City, 
		@State, 
		@Zip, 
		@Address2, 
		@BillAddress, 
		@BillCity, 	
		@BillState, 
		@BillZip, 
		@BillAddress2, 
		@Status, 
		@RecType, 
		@PayTerms, 
		@TaxGroup, 
		@TaxCode, 
		@CreditLimit, 
		@SelPurge, 
		@StmntPrint, 
		@StmtType, 
		@FCType, 
		@FCPct, 
		@MarkupDiscPct, 
		@DateOpened, 
		@MiscDistCode, 
		@Notes, 
		@PriceTemplate, 
		@DiscTemplate, 
		@HaulTaxOpt, 
		@InvLvl, 
		@BillFreq, 
		@MiscOnInv, 
		@MiscOnPay, 
		@PrintLvl, 
		@SubtotalLvl, 
		@SepHaul, 
		@ExclContFromFC, 
		--UniqueAttachID, 
		--KeyID, 
		@Country, 
		@BillCountry, 
		@ABN, 
		@ACN
        { (IsColumnExists("ARCM", "MSDefaultInvoiceReport", conn, trans) ? ", @MSDefaultInvoiceReport " : "") }
	);

select * from @resultVar;
";
			// The text is rebuilt, and the column check run again, on every call.
			return result;
		}
	}
}
