/*
 * Saves a set of markup JSON tokens through one "PMPCOSItemsMarkups" form within the caller's
 * transaction. For each markup, it finds the existing row by its natural key, loads that row into
 * the shared form, applies the markup's properties and then any custom fields, and saves. A row
 * that is missing or has a zero KeyID throws, and so does a failed save; either one stops the
 * remaining markups.
 */
using System;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using System.Data;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form
{
    public class MarkupFormDataHandler
    {
        public void SaveChildren(JToken markups, IDbTransaction transaction)
        {
            var markupForm = CreateMarkupForm(transaction);
            // When markups is null the form is still created, but nothing is saved.
            if (markups != null)
                foreach (var markup in markups)
                {
                    SaveChild(markupForm, markup, transaction);
                }
        }

        public void SaveChild(Form markupForm, JToken markup, IDbTransaction transaction)
        {
            var customFields = markup["__custom_fields"];
            var keyIdFromMarkupCreatedByTrigger = GetKeyIdFromMarkupCreatedByTrigger(markup, transaction);
            // The existing row is loaded before any properties are applied, because the same form
            // instance is reused for every markup.
            markupForm.Load(keyIdFromMarkupCreatedByTrigger, transaction);
            markupForm.SetFormPropertiesAndActivateFromJToken(markup, transaction);

            // Custom fields are applied only when they are a JSON object, and they come after the
            // main properties.
            if (customFields is JObject) markupForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            var (success, _, validationErrors) = markupForm.Save(transaction);

            if (!success)
                throw new ActionErrorException(FormExtensions.ConvertToActionErrorResponse(validationErrors));
        }

        private long GetKeyIdFromMarkupCreatedByTrigger(JToken markup, IDbTransaction transaction)
        {
            // Markup was created by trigger from PCO; Getting the KeyID
            var markupCreatedByTrigger = PcoLineMarkupData.GetMarkupByNaturalKey(
                new PcoLineMarkupNaturalKey
                {
                    PMCo = (int)markup["PMCo"],
                    Project = (string)markup["Project"],
                    PCOType = (string)markup["PCOType"],
                    PCO = (string)markup["PCO"],
                    PCOItem = (string)markup["PCOItem"],
                    PhaseGroup = (int)markup["PhaseGroup"],
                    CostType = (int)markup["CostType"]
                },
                transaction);

            var keyId = markupCreatedByTrigger?["KeyID"]?.Value<long>();

            // An absent KeyID and a KeyID of 0 are both treated as not found.
            if (keyId is null or 0L)
                throw new Exception($"Invalid Markup for Item {(int)markup["PCOItem"]} and CostType {(int)markup["CostType"]} - Not Found");

            return keyId.Value;
        }

        private Form CreateMarkupForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PMPCOSItemsMarkups", transaction, "PMCo");
        }
    }
}
