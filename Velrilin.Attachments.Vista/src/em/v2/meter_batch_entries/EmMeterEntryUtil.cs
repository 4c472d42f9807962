/*
 * Fills an EM meter batch entry form from the input JSON and batch configuration, validates it,
 * and then derives the hour-meter and odometer totals. It returns null when validation passes and
 * a failing BaseEventReturn that carries the form errors when it does not. The add and change
 * handlers both call it before the batch entry action runs.
 */
using System;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Data;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.em.v2.meter_batch_entries
{
    public static class EmMeterEntryUtil
    {
		public static BaseEventReturn MapMeterHeader(Form form, JObject batchEntry,
            BatchEntryConfig batchEntryConfig,  IDbTransaction transaction)
		{
			// Top-level input values go in first. Any values under "__custom_fields" are applied
			// after them, so a custom field with the same name overrides the top-level value.
			form.SetFormPropertiesAndActivateFromJToken(batchEntry, transaction);
			if (batchEntry.SelectToken("__custom_fields") != null)
			{
				form.SetFormPropertiesAndActivateFromJToken(batchEntry.SelectToken("__custom_fields"), transaction);
			}
			// These are set after the input is applied, so the input cannot change Source,
			// BatchTransType or EMTransType.
			form.SetFormPropertyAndActivate("Source", "EMMeter", transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
			form.SetFormPropertyAndActivate("EMTransType", "Equip", transaction);
            // Defaults apply only when no value is set. ActualDate defaults to today in round-trip
            // ("o") format.
            form.ApplyDefaultValueIfNotSet("CurrentHourMeter", 0, transaction);
			form.ApplyDefaultValueIfNotSet("CurrentOdometer", 0, transaction);
			form.ApplyDefaultValueIfNotSet("ActualDate", DateTime.Today.ToString("o"), transaction);
			// GLCo is copied from property 800 of the form.
			form.SetFormPropertyAndActivate("GLCo", form.GetProperty(800).Value, transaction);

			// Equipment comes from the input when it is non-blank. Otherwise the form's current
			// Equipment value is written back to property 40.
			if (!string.IsNullOrWhiteSpace(batchEntry["Equipment"]?.ToString()))
			{
				form.SetProperty(40, batchEntry["Equipment"], transaction);
			}
			else
			{
				form.SetProperty(40, form.GetProperty("Equipment").Value, transaction);
			}

			// Properties 0 and 1 take the batch month and batch id from the configuration, not
			// from the input.
			form.SetFormPropertyAndActivate(0, batchEntryConfig.Mth, transaction);
			form.SetFormPropertyAndActivate(1, batchEntryConfig.BatchId, transaction);

            // Validation runs before any meter arithmetic. On failure, the errors are converted
            // into the action error format and nothing below runs.
            var headerValidation = form.ValidateActiveRecord();
            if (!headerValidation.Item1)
            {
                return new BaseEventReturn()
                {
                    Success = false,
                    Errors = headerValidation.Item2.ConvertToActionErrorResponse().Errors,
                };
            }

			// decimal.Parse of the ToString text throws if the value is not numeric text.
			var prevMeterReading = decimal.Parse(form.GetProperty(150).Value.ToString());
			var previousReading = decimal.Parse(form.GetProperty(180).Value.ToString());
			// Example with property 150 = 1000, property 70 = 12 and property 60 = 5:
			// CurrentTotalHourMeter becomes 1012, MeterHrs becomes 7, and PreviousTotalHourMeter
			// becomes 1005.
			if(form.GetProperty(70).Value != null)
			{
				// setting hour meter changes total hour meter, calculate meter hours
				form.SetFormPropertyAndActivate("CurrentTotalHourMeter", prevMeterReading + decimal.Parse(form.GetProperty(70).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("MeterHrs", decimal.Parse(form.GetProperty(70).Value.ToString()) - decimal.Parse(form.GetProperty(60).Value.ToString()), transaction);
			}
			else
			{
				// Without property 70, CurrentHourMeter is taken from property 60 and MeterHrs is
				// zero.
				form.SetFormPropertyAndActivate("CurrentHourMeter", decimal.Parse(form.GetProperty(60).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("CurrentTotalHourMeter", prevMeterReading + decimal.Parse(form.GetProperty(70).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("MeterHrs", 0, transaction);
			}
			form.SetFormPropertyAndActivate("PreviousTotalHourMeter", prevMeterReading + decimal.Parse(form.GetProperty(60).Value.ToString()), transaction);

			// This mirrors the hour-meter block, using properties 180, 110 and 100 for the
			// odometer. For example, 5000, 30 and 20 give CurrentTotalOdometer 5030, MeterMiles 10
			// and PreviousTotalOdometer 5020.
			if (form.GetProperty(110).Value != null)
			{
				// setting odometer changes total odometer, calculate meter miles
				form.SetFormPropertyAndActivate("CurrentTotalOdometer", previousReading + decimal.Parse(form.GetProperty(110).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("MeterMiles", decimal.Parse(form.GetProperty(110).Value.ToString()) - decimal.Parse(form.GetProperty(100).Value.ToString()), transaction);
			}
			else
			{
				form.SetFormPropertyAndActivate("CurrentOdometer", decimal.Parse(form.GetProperty(100).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("CurrentTotalOdometer", previousReading + decimal.Parse(form.GetProperty(110).Value.ToString()), transaction);
				form.SetFormPropertyAndActivate("MeterMiles", 0, transaction);
			}
			form.SetFormPropertyAndActivate("PreviousTotalOdometer", previousReading + decimal.Parse(form.GetProperty(100).Value.ToString()), transaction);
			// Null here means success. The handlers test for null before treating the result as an
			// error.
			return default;
	    }
    }
}
