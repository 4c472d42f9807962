/*
 * Converts the domain records in Models into the string-based CSV row classes of this namespace,
 * with one static ToCsvModel overload per record kind. Each overload builds a new row field by
 * field. Dates, times, money amounts, yes/no flags and batch codes go through the small formatting
 * helpers, and every other value is copied unchanged. The helpers keep no state, so calls can come
 * in any order, and the caller picks an overload by the model type it passes. Each helper handles
 * null and failure in its own way, and those rules decide what reaches the CSV.
 */
using System;
using System.Text.RegularExpressions;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class CsvMapper
    {
        /// <summary>
        /// Controls how the invoice-header ToCsvModel treats the batch code: None copies it raw,
        /// and StripOutLetters sends it through ProcessBatchCode.
        /// </summary>
        public enum BatchCodeParsingOption
        {
            None = 0,
            StripOutLetters = 1
        }


        /// <summary>
        /// Parses with DateTime.TryParse under the current culture and, on success, reformats with
        /// the given pattern. Text that does not parse, null included, comes back unchanged. For
        /// example, "ABC" stays "ABC", and a parsed value with "MMddyyyy" becomes two-digit month,
        /// two-digit day and four-digit year.
        /// </summary>
        public static string ToSpectrumDateFormat(string date, string format)
        {

            DateTime parsedDate = DateTime.Now;
            if(DateTime.TryParse(date, out parsedDate))
            {
                return ToSpectrumDateFormat(parsedDate, format);
            }
            else
            {
                // Returning the input instead of null means non-date text reaches the output
                // exactly as it came.
                return date;
            }
        }

        public static string ToSpectrumDateFormat(DateTime date, string format)
        {
            return date.ToString(format);
        }

        /// <summary>
        /// This single-argument string form fixes the pattern at MMddyyyy, which is eight
        /// characters with a four-digit year.
        /// </summary>
        public static string ToSpectrumDateFormat(string date)
        {
            return ToSpectrumDateFormat(date, "MMddyyyy");
        }


        /// <summary>
        /// The nullable DateTime form uses MMddyy, a two-digit year, and returns null for null. A
        /// call binds by the argument's compile-time type, so changing a model date between string
        /// and DateTime? changes the output from eight characters to six.
        /// </summary>
        public static string ToSpectrumDateFormat(DateTime? date)
        {
            if (date == null)
                return null;
            else
                return ((DateTime)date).ToString("MMddyy");
        }

        /// <summary>
        /// Returns null for null. The slash in a .NET custom pattern is the current culture's date
        /// separator, so under a culture that uses dots or dashes the output shows those instead.
        /// </summary>
        public static string ToSpectrumDateFormatWithSlashes(DateTime? date)
        {
            if (date == null)
                return null;
            else
                return ((DateTime)date).ToString("MM/dd/yy");
        }

        /// <summary>
        /// Returns null for null. HH is the 24-hour clock, so half past two in the afternoon gives
        /// 1430 and one minute past midnight gives 0001.
        /// </summary>
        public static string ToSpectrumTimeFormat(DateTime? date)
        {
            if (date == null)
                return null;
            else
                return ((DateTime)date).ToString("HHmm");
        }

        /// <summary>
        /// Null gives an empty string, and text without digits gives null. Otherwise the first run
        /// of digits is parsed as an int and printed back without leading zeros, so "CTC-0042-7"
        /// gives "42".
        /// </summary>
        public static string CtcFromTaskNumber(string ctcNumber)
        {
            if (ctcNumber == null)
                return "";

            Match numberMatch = Regex.Match(ctcNumber, @"\d+");
            if (numberMatch.Success)
            {
                // int.Parse throws OverflowException when the digit run is larger than 2147483647,
                // which stops the whole row mapping.
                return int.Parse(numberMatch.Value).ToString();
            }

            return null;
        }

        /// <summary>
        /// Null gives null. Otherwise every character matched by the [A-z] class is removed and the
        /// rest is parsed as a decimal, so "B0012" gives "12". "AB" leaves an empty string, which
        /// fails to parse and gives null.
        /// </summary>
        public static string ProcessBatchCode(string batchCode)
        {
            if (batchCode == null)
                return null;

            decimal numericValue;
            // Parsing follows the current culture's number format, and decimal.ToString keeps the
            // parsed scale, so "B1.50" gives "1.50".
            if (decimal.TryParse(Regex.Replace(batchCode, "[A-z]", ""), out numericValue))
                return numericValue.ToString();
            else
                return null;
        }

        /// <summary>
        /// True maps to Y, while false and null both map to N, so a missing flag reads as no.
        /// </summary>
        public static char FormatYNBool(bool? b)
        {
            if (b == null)
            {
                return 'N';
            }
            else
            {
                if ((bool)b == false)
                {
                    return 'N';
                }
                else
                {
                    return 'Y';
                }
            }
        }

        /// <summary>
        /// The pattern 0.00####### always shows at least two decimals and at most nine, rounding
        /// beyond that. For example, 5 gives "5.00", 1.5 gives "1.50" and 1.2345 gives "1.2345".
        /// </summary>
        public static string FormatSpecMoney(decimal input)
        {
            return input.ToString("0.00#######");
        }

        /// <summary>
        /// Null or non-numeric input gives null. The pattern has no decimal point, so the integer
        /// part is padded with zeros to at least six digits and any fraction is rounded away: "42"
        /// gives "000042", "12.6" gives "000013", and a seven-digit code stays seven digits.
        /// </summary>
        public static string FormatPhaseCode(string phaseCode)
        {
            decimal numericPhaseCode;
            if (decimal.TryParse(phaseCode, out numericPhaseCode))
                return numericPhaseCode.ToString("########000000");
            else
                return null;
        }


        /// <summary>
        /// By default the batch code goes through ProcessBatchCode, while
        /// BatchCodeParsingOption.None copies it raw. Each date goes through ToSpectrumDateFormat,
        /// whose overload and output width follow that model property's type. A null model throws
        /// NullReferenceException on the first property read.
        /// </summary>
        public static ApInvoiceHeader ToCsvModel(Models.ApInvoiceHeader apInvoiceHeader, BatchCodeParsingOption batchCodeParsingOption = BatchCodeParsingOption.StripOutLetters)
        {
            return new ApInvoiceHeader
            {
                RecordId = apInvoiceHeader.RecordId,
                VendorCode = apInvoiceHeader.VendorCode,
                InvoiceNumber = ToSpectrumDateFormat(apInvoiceHeader.InvoiceNumber),
                Type = apInvoiceHeader.Type,
                InvoiceDate = ToSpectrumDateFormat(apInvoiceHeader.InvoiceDate, "MMddyyyy"),
                TranDate = ToSpectrumDateFormat(apInvoiceHeader.TranDate),
                BatchCode = batchCodeParsingOption == BatchCodeParsingOption.StripOutLetters ? ProcessBatchCode(apInvoiceHeader.BatchCode) : apInvoiceHeader.BatchCode,
                SubcontractNumber = apInvoiceHeader.SubcontractNumber,
                Status = apInvoiceHeader.Status,
                BankOrCreditAccountCode = apInvoiceHeader.BankOrCreditAccountCode,
                CheckNumber = apInvoiceHeader.CheckNumber,
                CashGlAccount = apInvoiceHeader.CashGlAccount,
                CheckDate = ToSpectrumDateFormat(apInvoiceHeader.CheckDate),
                InvoiceAmount = FormatSpecMoney(apInvoiceHeader.InvoiceAmount),
                Retention = apInvoiceHeader.Retention,
                PoNumber = apInvoiceHeader.PoNumber,
                Remarks = apInvoiceHeader.Remarks,
                Routing = apInvoiceHeader.Routing,
                CardNumber = apInvoiceHeader.CardNumber,
                Imagefilename = apInvoiceHeader.Imagefilename,
                CostCenter = apInvoiceHeader.CostCenter,
                VatCode = apInvoiceHeader.VatCode,
                VatTaxAmt = apInvoiceHeader.VatTaxAmt,
                SourceFilename = apInvoiceHeader.SourceFilename
            };
            
        }

        /// <summary>
        /// Dates use the slash form. A null cash discount or sales tax becomes 0 through
        /// GetValueOrDefault, so it is written as "0.00" and never left empty.
        /// </summary>
        public static PoReceivingHeader ToCsvModel(Models.PoReceivingHeader poReceivingHeader)
        {
            return new PoReceivingHeader
            {
                RecordId = poReceivingHeader.RecordId,
                PoNumber = poReceivingHeader.PoNumber,
                BatchCode = poReceivingHeader.BatchCode,
                InvoiceNumber = poReceivingHeader.InvoiceNumber,
                InvoiceDate = ToSpectrumDateFormatWithSlashes(poReceivingHeader.InvoiceDate),
                GLDate = ToSpectrumDateFormatWithSlashes(poReceivingHeader.GLDate),
                TotalAmount = FormatSpecMoney(poReceivingHeader.TotalAmount),
                Remarks = poReceivingHeader.Remarks,
                CashDiscount = FormatSpecMoney(poReceivingHeader.CashDiscount.GetValueOrDefault()),
                CreditCardAccount = poReceivingHeader.CreditCardAccount,
                CardNumber = poReceivingHeader.CardNumber,
                CloseOnReceipt = poReceivingHeader.CloseOnReceipt,
                ErrorCorrection = poReceivingHeader.ErrorCorrection,
                RoutingCode = poReceivingHeader.RoutingCode,
                ImagePath = poReceivingHeader.ImagePath,
                SalesTax = FormatSpecMoney(poReceivingHeader.SalesTax.GetValueOrDefault())
            };
        }
        

        /// <summary>
        /// Both quantity received and amount use the money pattern, so a quantity of 3 is written
        /// as "3.00".
        /// </summary>
        public static PoReceivingDetail ToCsvModel(Models.PoReceivingDetail poReceivingDetail)
        {
            return new PoReceivingDetail
            {
                RecordId = poReceivingDetail.RecordId,
                PoNumber = poReceivingDetail.PoNumber,
                InvoiceNumber = poReceivingDetail.InvoiceNumber,
                PoLineNumber = poReceivingDetail.PoLineNumber,
                PoItemCode = poReceivingDetail.PoItemCode,
                QtyReceived = FormatSpecMoney(poReceivingDetail.QtyReceived),
                Amount = FormatSpecMoney(poReceivingDetail.Amount),
                TaxCode = poReceivingDetail.TaxCode,
                Image = poReceivingDetail.Image
            };
        }

        /// <summary>
        /// The date and time columns both come from the single Ticket_Date value, as MMddyy and
        /// HHmm, because only the DateTime? date overload accepts it alongside the time helper. A
        /// null or false COD flag becomes N.
        /// </summary>
        public static ScaleTicket ToCsvModel(Models.ScaleTicket scaleTicket)
        {
            return new ScaleTicket
            {
                Ticket_Number = scaleTicket.Ticket_Number,
                Customer_Code = scaleTicket.Customer_Code,
                Job_Number = scaleTicket.Job_Number,
                Item_Code = scaleTicket.Item_Code,
                Ticket_Date = ToSpectrumDateFormat(scaleTicket.Ticket_Date),
                Ticket_Time = ToSpectrumTimeFormat(scaleTicket.Ticket_Date),
                Plant_Id = scaleTicket.Plant_Id,
                Truck_Code = scaleTicket.Truck_Code,
                Hauler_Code = scaleTicket.Hauler_Code,
                Sell_Price = scaleTicket.Sell_Price,
                Ticket_Net_Wt = scaleTicket.Ticket_Net_Wt,
                Truck_Gross_Wt = scaleTicket.Truck_Gross_Wt,
                Truck_Tare_Wt = scaleTicket.Truck_Tare_Wt,
                Area = scaleTicket.Area,
                Phase_Code = scaleTicket.Phase_Code,
                Cost_Type = scaleTicket.Cost_Type,
                Freight_Haul_Rate = scaleTicket.Freight_Haul_Rate,
                Freight_Charges = scaleTicket.Freight_Charges,
                Misc_Charges = scaleTicket.Misc_Charges,
                Sales_Tax_Code = scaleTicket.Sales_Tax_Code,
                Sales_Tax_Amount = scaleTicket.Sales_Tax_Amount,
                Batch_Code = scaleTicket.Batch_Code,
                Purchase_Order_No = scaleTicket.Purchase_Order_No,
                Message_Line = scaleTicket.Message_Line,
                SalesPerson = scaleTicket.SalesPerson,
                COD_Flag = FormatYNBool(scaleTicket.COD_Flag),
                Ticket_Total = scaleTicket.Ticket_Total,
                Transaction_Type = scaleTicket.Transaction_Type,
                To_Warehouse = scaleTicket.To_Warehouse,
                Order_Number = scaleTicket.Order_Number,
                Freight_Cost = scaleTicket.Freight_Cost
            };
        }

        /// <summary>
        /// Only the amount is reformatted, through FormatSpecMoney; the columns after the invoice
        /// number are copied as they are.
        /// </summary>
        public static ApInvoiceDetail ToCsvModel(Models.ApInvoiceDetail apInvoiceDetail)
        {
            return new ApInvoiceDetail
            {
                RecordId = apInvoiceDetail.RecordId,
                VendorCode = apInvoiceDetail.VendorCode,
                InvoiceNumber = ToSpectrumDateFormat(apInvoiceDetail.InvoiceNumber),
                Type = apInvoiceDetail.Type,
                GlDistAccount = apInvoiceDetail.GlDistAccount,
                Amount = FormatSpecMoney(apInvoiceDetail.Amount),
                JobNumber = apInvoiceDetail.JobNumber,
                PhaseCode = apInvoiceDetail.PhaseCode,
                CostType = apInvoiceDetail.CostType,
                Remarks = apInvoiceDetail.Remarks,
                EquipCode = apInvoiceDetail.EquipCode,
                EquipCostCat = apInvoiceDetail.EquipCostCat,
                Uom = apInvoiceDetail.Uom,
                Quantity = apInvoiceDetail.Quantity,
                BillItem = apInvoiceDetail.BillItem,
                CompanyCode = apInvoiceDetail.CompanyCode,
                TaxCode = apInvoiceDetail.TaxCode,
                WorkOrder = apInvoiceDetail.WorkOrder,
                ItemCode = apInvoiceDetail.ItemCode,
                ItemDesc = apInvoiceDetail.ItemDesc,
                UnitCost = apInvoiceDetail.UnitCost,
                WoSiteEquipment = apInvoiceDetail.WoSiteEquipment,
                WoSiteEquipComponent = apInvoiceDetail.WoSiteEquipComponent,
                ServiceContract = apInvoiceDetail.ServiceContract,
                UnitBill = apInvoiceDetail.UnitBill,
                Imagefilename = apInvoiceDetail.Imagefilename,
                PmWorkOrder = apInvoiceDetail.PmWorkOrder,
                CostCenter = apInvoiceDetail.CostCenter,
                ContractLaborHours_Reg = apInvoiceDetail.ContractLaborHours_Reg,
                LaborRate_Reg = apInvoiceDetail.LaborRate_Reg,
                ContractLaborHours_Ot = apInvoiceDetail.ContractLaborHours_Ot,
                LaborRate_Ot = apInvoiceDetail.LaborRate_Ot,
                ContractLaborHours_Dt = apInvoiceDetail.ContractLaborHours_Dt,
                LaborRate_Dt = apInvoiceDetail.LaborRate_Dt,
                LaborBillCode = apInvoiceDetail.LaborBillCode,
                TmMessage = apInvoiceDetail.TmMessage,
                SourceFilename = apInvoiceDetail.SourceFilename
            };
        }

        /// <summary>
        /// The batch code keeps only its first digit run, through CtcFromTaskNumber. The cost type
        /// is "L" whenever Job is not null, an empty Job included. The message line loses its
        /// commas and has each Environment.NewLine sequence replaced by ".. ", so a lone line feed
        /// on a CRLF platform stays in the text, and a null message stays null.
        /// </summary>
        public static PreTimeCard ToCsvModel(Models.PreTimeCardImport preTimeCard)
        {
            return new PreTimeCard
            {
                BatchCode = CtcFromTaskNumber(preTimeCard.BatchCode),
                EmployeeCode = preTimeCard.EmployeeCode,
                Department = preTimeCard.Department,
                PayType = preTimeCard.PayType,
                Hours = preTimeCard.Hours,
                Job = preTimeCard.Job,
                Phase = preTimeCard.Phase,
                CostType = preTimeCard.Job == null ? "" : "L",
                Date = ToSpectrumDateFormat(preTimeCard.Date, "MM/dd/yy"),
                MessageLine = preTimeCard.MessageLine?.Replace(",", "").Replace(Environment.NewLine, ".. "),
                PayRateLevel = preTimeCard.PayRateLevel,
                WageCode = preTimeCard.WageCode,
                UnionCodePaygroup = preTimeCard.UnionCodePaygroup,
                WorkersComp = preTimeCard.WorkersComp,
                StateTaxCode = preTimeCard.StateTaxCode,
                CountyTaxCode = preTimeCard.CountyTaxCode,
                LocalTaxCode = preTimeCard.LocalTaxCode,
                EquipmentCode = preTimeCard.EquipmentCode,
                EquipmentHours = preTimeCard.EquipmentHours,
                Quantity = preTimeCard.Quantity,
                Companycode = preTimeCard.CompanyCode,
                Payrate = preTimeCard.Payrate,
                Equipmentcostcategory = preTimeCard.Equipmentcostcategory,
                Crewnumber = preTimeCard.Crewnumber,
                Costcenter = preTimeCard.Costcenter,
                Workorder = preTimeCard.Workorder,
                Siteequipment = preTimeCard.Siteequipment,
                Sitecomponent = preTimeCard.Sitecomponent,
                Contract = preTimeCard.Contract,
                Equipmentworkorder = preTimeCard.Equipmentworkorder,
                Billingcode = preTimeCard.Billingcode,
                Billingrate = preTimeCard.Billingrate
            };
        }
    }
}
