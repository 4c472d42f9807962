/*
 * Flattens a request body in place: FlatInput copies each property of the "__"-prefixed grouping
 * objects (one level deep for inventory accounts and custom fields, two levels for sales accounts,
 * other revenue and expense) onto the top level of the same JObject, then drops the grouping
 * objects except "__custom_fields". Groups are handled in a fixed order, so when two groups carry
 * the same inner key, or an inner key matches an existing top-level key, the value written last
 * wins. For example, {"__InventoryAccounts":{"A":1},"B":2} becomes {"A":1,"B":2}.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista._in.v2.locations._Models;
using Velrilin.Attachments.Vista.FormToolingV2;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista._in.v2.locations
{
	//No other using statements, declarations, or code to edit above this point during generation cycle!-----#
	
	internal static class LocationsService
	{
		//No other using statements, declarations, or code to edit above this point during generation cycle!-----#

		internal static void FlatInput(JObject input)
		{
			// Inventory Accounts
			if (input.ContainsKey("__InventoryAccounts"))
			{
				foreach (var rec in input.Value<JObject>("__InventoryAccounts"))
				{
					// Assigning through the indexer replaces any existing top-level property with
					// the same name rather than adding a duplicate.
					input[rec.Key] = rec.Value;
				}

				// The group is removed only after its children are copied, so the loop above reads
				// a group that is still attached.
				input.Remove("__InventoryAccounts");
			}

			// Sales Accounts
			if(input.ContainsKey("__SalesAccounts"))
			{
				// Revenue
				if(((JObject)input["__SalesAccounts"]).ContainsKey("__Revenue"))
				{
					// The nested sub-group is read through the parent object each time; only the
					// sub-groups named here are lifted, and other keys inside "__SalesAccounts"
					// are dropped with it.
					foreach(var rec in input.Value<JObject>("__SalesAccounts").Value<JObject>("__Revenue"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// Quantity
				if (((JObject)input["__SalesAccounts"]).ContainsKey("__Quantity"))
				{
					foreach (var rec in input.Value<JObject>("__SalesAccounts").Value<JObject>("__Quantity"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// ARDiscountGLAcct
				if (((JObject)input["__SalesAccounts"]).ContainsKey("ARDiscountGLAcct"))
				{
					// ARDiscountGLAcct sits directly in "__SalesAccounts" rather than in a
					// sub-group, so it is copied on its own and converted to a string.
					input["ARDiscountGLAcct"] = input["__SalesAccounts"].Value<string>("ARDiscountGLAcct");
				}

				input.Remove("__SalesAccounts");
			}

			// Other Revenue
			if(input.ContainsKey("__OtherRevenue"))
			{
				// HaulOwnEquip
				if (((JObject)input["__OtherRevenue"]).ContainsKey("__HaulOwnEquipment"))
				{
					foreach (var rec in input.Value<JObject>("__OtherRevenue").Value<JObject>("__HaulOwnEquipment"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// HaulOutsideHaulers
				if (((JObject)input["__OtherRevenue"]).ContainsKey("__HaulOutsideHaulers"))
				{
					foreach (var rec in input.Value<JObject>("__OtherRevenue").Value<JObject>("__HaulOutsideHaulers"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// SurchargeOwnEquipment
				if (((JObject)input["__OtherRevenue"]).ContainsKey("__SurchargeOwnEquipment"))
				{
					foreach (var rec in input.Value<JObject>("__OtherRevenue").Value<JObject>("__SurchargeOwnEquipment"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// SurchargeOutsideHaulers
				if (((JObject)input["__OtherRevenue"]).ContainsKey("__SurchargeOutsideHaulers"))
				{
					foreach (var rec in input.Value<JObject>("__OtherRevenue").Value<JObject>("__SurchargeOutsideHaulers"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// "__Expense" below uses the same sub-group names for hauling, so matching inner
				// keys from expense overwrite those lifted from other revenue.
				input.Remove("__OtherRevenue");
			}

			// Expense
			if (input.ContainsKey("__Expense"))
			{
				// HaulOwnEquip
				if (((JObject)input["__Expense"]).ContainsKey("__HaulOwnEquipment"))
				{
					foreach (var rec in input.Value<JObject>("__Expense").Value<JObject>("__HaulOwnEquipment"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// HaulOutsideHaulers
				if (((JObject)input["__Expense"]).ContainsKey("__HaulOutsideHaulers"))
				{
					foreach (var rec in input.Value<JObject>("__Expense").Value<JObject>("__HaulOutsideHaulers"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// MaterialExpense
				if (((JObject)input["__Expense"]).ContainsKey("__MaterialExpense"))
				{
					foreach (var rec in input.Value<JObject>("__Expense").Value<JObject>("__MaterialExpense"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				// SurchargeExpense
				if (((JObject)input["__Expense"]).ContainsKey("__SurchargeExpense"))
				{
					foreach (var rec in input.Value<JObject>("__Expense").Value<JObject>("__SurchargeExpense"))
					{
						input[rec.Key] = rec.Value;
					}
				}

				input.Remove("__Expense");
			}

			// Custom Fields
			if (input.ContainsKey("__custom_fields"))
			{
				// Unlike the other groups, "__custom_fields" is not removed, so its properties end
				// up both inside the group and at the top level.
				foreach (var rec in input.Value<JObject>("__custom_fields"))
				{
					input[rec.Key] = rec.Value;
				}
			}
		}
	}

	//No other code, declarations,using statements, or accessibility modifications to edit below this point during generation cycle!-----#
}
