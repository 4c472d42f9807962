/*
 * Computes AR invoice line defaults from text inputs and builds cache updates for an invoice batch
 * entry. The amount, tax basis, tax amount, retainage, retainage percent and total helpers take
 * current values as strings and return the derived value as a string, rounding to two places away
 * from zero (four for a percent). A null result means the line type is not handled.
 * GetCacheChanges reads a batch entry and its lines and turns them into upserts keyed by KeyID and
 * by natural key.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ar.v2.batch_entry_lines;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    public static class FrmArInvoiceEntryMethods
    {
        /// <summary>
        /// ecm sets the unit divisor for material lines: E or null gives 1, C gives 100 and M gives
        /// 1000. A blank lineType returns null, F and O return propValue unchanged, and other types
        /// return null. For C and M, propValue is kept when either input is blank or zero.
        /// </summary>
        public static string DefaultingForAmount(string propValue, string lineType = null, string ecm = null, string jcciUnitPrice = null, string contractUnits = null, string unitPrice = null, string materialUnits = null)
        {
            if (ecm is null)
            {
                ecm = "E";
            }

            int? arUnitXEcmFlag = null;
            switch(ecm)
            {
                case "E":
                    arUnitXEcmFlag = 1;
                    break;
                case "C":
                    arUnitXEcmFlag = 100;
                    break;
                case "M":
                    arUnitXEcmFlag = 1000;
                    break;
                default:
                    break;
            }

            if (string.IsNullOrWhiteSpace(lineType))
            {
                return null;
            }
            switch (lineType)
            {
                case "C":
                    if (!string.IsNullOrWhiteSpace(jcciUnitPrice) && !string.IsNullOrWhiteSpace(contractUnits) && Conversions.ToDecimal(jcciUnitPrice) != 0m && Conversions.ToDecimal(contractUnits) != 0m)
                    {
                        // Contract lines multiply the JCCI unit price by the contract units; for
                        // example, 2.125 times 3 is 6.375, which rounds to 6.38.
                        propValue = Math.Round(Conversions.ToDecimal(jcciUnitPrice) * Conversions.ToDecimal(contractUnits), 2, MidpointRounding.AwayFromZero).ToString();
                    }
                    break;
                case "M":
                    if (!string.IsNullOrWhiteSpace(unitPrice) && !string.IsNullOrWhiteSpace(materialUnits) && Conversions.ToDecimal(unitPrice) != 0m && Conversions.ToDecimal(materialUnits) != 0m)
                    {
                        // Material lines divide by the ecm factor; for example, a price of 250 per
                        // C (factor 100) times 30 units gives 75.00.
                        propValue = Math.Round(Conversions.ToDecimal(unitPrice) * Conversions.ToDecimal(materialUnits) / arUnitXEcmFlag.Value, 2, MidpointRounding.AwayFromZero).ToString();
                    }
                    break;
                case "F":
                    return propValue;
                case "O":
                    return propValue;
                default:
                    return null;
            }
            return propValue;
        }

        /// <summary>
        /// Returns propValue, or "0" when it is null, for a no-tax invoice (N), a W header or a
        /// blank tax code. Amount and retainage that fail to parse count as 0. The basis is amount
        /// minus retainage (1000 and 100 give 900), except when retainage is taxed (arcoTaxRetg Y)
        /// without separate retainage tax, where the basis is the amount text itself.
        /// </summary>
        public static string DefaultingForTaxBasis(string propValue, string aRInvoiceTaxYn = null, string headerType = null, string fTaxCode = null, string arcoTaxRetg = null, string arcoSeparateRetgTax = null, string amount = null, string retainage = null)
        {
            if (Operators.CompareString(aRInvoiceTaxYn, "N", false) == 0 || Operators.CompareString(headerType, "W", false) == 0 || string.IsNullOrWhiteSpace(fTaxCode))
            {
                return propValue ?? "0";
            }

            decimal.TryParse(amount, out var amountValue);
            decimal.TryParse(retainage, out var retgTax);

            if (Operators.CompareString(arcoTaxRetg, "Y", false) == 0)
            {
                if (Operators.CompareString(arcoSeparateRetgTax, "Y", false) == 0)
                {
                    return (amountValue - retgTax).ToString();
                }
                else
                {
                    return amount ?? "0";
                }
            }
            else
            {
                return (amountValue - retgTax).ToString();
            }
        }

        /// <summary>
        /// Tax is the rate times the basis rounded to cents; for example, 0.0825 times 900 gives
        /// 74.25. A no-tax flag, a blank tax code, or a zero or unparsable rate returns propValue,
        /// or "0" when it is null.
        /// </summary>
        public static string DefaultingForTaxAmount(string propValue, string aRInvoiceTaxYn = null, string fTaxCode = null, string taxRate = null, string taxBasis = null)
        {
            if ((!string.IsNullOrWhiteSpace(aRInvoiceTaxYn) && Operators.CompareString(aRInvoiceTaxYn, "N", false) == 0) || string.IsNullOrWhiteSpace(fTaxCode))
            {
                return propValue ?? "0";
            }

            decimal.TryParse(taxRate, out decimal taxRateValue);

            if (taxRateValue == 0)
            {
                return propValue ?? "0";
            }
            if (!string.IsNullOrWhiteSpace(taxRate) && !string.IsNullOrWhiteSpace(taxBasis) && decimal.Parse(taxRate) != 0m && decimal.Parse(taxBasis) != 0m)
            {
                return Math.Round(Conversions.ToDecimal(taxRate) * Conversions.ToDecimal(taxBasis), 2, MidpointRounding.AwayFromZero).ToString();
            }

            return propValue ?? "0";
        }

        /// <summary>
        /// Retainage is the percent as a fraction times the amount; for example, 0.10 times 1000
        /// gives 100.00. F lines give "0", other types including null give null, and unparsable or
        /// zero inputs give "0".
        /// </summary>
        public static string CalcRetg(string defaultedAmount, string lineType = null, string retgPct = null)
        {
            string type = lineType;
            if (Operators.CompareString(type, "C", false) != 0 && Operators.CompareString(type, "M", false) != 0 && Operators.CompareString(type, "O", false) != 0)
            {
                if (Operators.CompareString(type, "F", false) != 0)
                {
                    return null;
                }
                return 0.ToString();
            }
            bool amountParsed = decimal.TryParse(defaultedAmount, out decimal amount);
            bool retgPctParsed = decimal.TryParse(retgPct, out decimal retgPctValue);
            return ((!(amountParsed && retgPctParsed) || retgPctValue == 0m || amount == 0m) ? 0m : Math.Round(retgPctValue * amount, 2, MidpointRounding.AwayFromZero)).ToString();
        }

        /// <summary>
        /// Does the reverse of CalcRetg to four places: 100 retainage on 1000 gives 0.1000, and 1
        /// on 3 gives 0.3333. The same line type and zero rules apply.
        /// </summary>
        public static string CalcRetgPct(string defaultedAmount, string lineType = null, string retainage = null)
        {
            string type = lineType;
            if (Operators.CompareString(type, "C", false) != 0 && Operators.CompareString(type, "M", false) != 0 && Operators.CompareString(type, "O", false) != 0)
            {
                if (Operators.CompareString(type, "F", false) != 0)
                {
                    return null;
                }
                return 0.ToString();
            }
            bool amountParsed = decimal.TryParse(defaultedAmount, out decimal amount);
            bool retainageParsed = decimal.TryParse(retainage, out decimal retainageValue);
            return ((!(amountParsed && retainageParsed) || retainageValue == 0m || amount == 0m) ? 0m : Math.Round(retainageValue / amount, 4, MidpointRounding.AwayFromZero)).ToString();
        }

        /// <summary>
        /// Both defaulted values must parse as decimals or decimal.Parse throws. Retainage tax is
        /// added only when it parses; for example, 1000 plus 74.25 plus nothing gives 1074.25.
        /// </summary>
        public static string CalcTotalAmount(string defaultedAmount, string defaultedTaxAmount, string retgTax = null)
        {
            bool hasRetgTax = decimal.TryParse(retgTax, out decimal retgTaxValue);
            return Math.Round(decimal.Parse(defaultedAmount) + decimal.Parse(defaultedTaxAmount) + (hasRetgTax ? retgTaxValue : 0m), 2, MidpointRounding.AwayFromZero).ToString();
        }

        /// <summary>
        /// A missing entry logs a warning and returns an empty dictionary. Otherwise the entry is
        /// upserted under keyid/{KeyID}, and its Co, Mth, BatchId and BatchSeq are read into a
        /// NaturalKey to fetch lines. Each line is keyed natural/Co/Mth as
        /// yyyy-MM-dd/BatchId/BatchSeq/ARLine, and the lines key is added only when at least one
        /// line exists.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger)
        {
            var dataReader = new DataReader(systemConfig, logger, new CacheWriterObjectConfig());
            JObject batchEntry = dataReader.GetBatchEntry(keyID);
            Dictionary<string, List<CacheChange>> dictionary = new Dictionary<string, List<CacheChange>>();
            if (batchEntry == null)
            {
                logger.Warn($"Could not find Batch Entries entry record for KeyID:{keyID}");
                return dictionary;
            }
            else
            {
                dictionary.Add("ar/2/data/batch_entries", new List<CacheChange>(1)
                {
                    new CacheChange
                    {
                        Data = batchEntry,
                        Key = $"keyid/{keyID}",
                        Operation = "upsert"
                    }
                });
            }
            var naturalKey = batchEntry.ToObject<NaturalKey>();
            var lineReader = new ar.v2.batch_entry_lines.DataReader(systemConfig, logger, new CacheWriterObjectConfig());
            IEnumerable<JObject> batchEntryLines = lineReader.GetBatchEntryLines(batchEntry["Co"].Value<int>(), naturalKey);
            if (batchEntryLines.Any())
            {
                dictionary.Add("ar/2/data/batch_entry_lines", (from o in batchEntryLines
                                                               select new CacheChange
                                                               {
                                                                   Data = o,
                                                                   Key = $"natural/{naturalKey.Co}/{naturalKey.Mth:yyyy-MM-dd}/{naturalKey.BatchId}/{naturalKey.BatchSeq}/{o["ARLine"]}",
                                                                   Operation = "upsert"
                                                               }).ToList());
            }
            return dictionary;
        }

        /// <summary>
        /// Only material (M) lines have a unit price; others get 0. The price is used when the unit
        /// matches the standard unit by ordinal, case-sensitive comparison, and nonStdPrice is used
        /// otherwise.
        /// </summary>
        public static decimal GetUnitPrice(string lineType, string stdUM, string UM, decimal price, decimal nonStdPrice)
        {
            if (!(lineType == "M"))
            {
                return 0m;
            }
            if (!(stdUM == UM))
            {
                return nonStdPrice;
            }
            return price;
        }
    }
}
