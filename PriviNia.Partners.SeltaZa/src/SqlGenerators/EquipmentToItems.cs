/*
 * Maps source equipment rows onto conformed items, with field mappings and lookups that fill in
 * each item's model, cost center, category, location and department. The constructor stores typed
 * sync options and an optional integration component. DefineObjectRelationship reads both of them:
 * the component decides whether a source filter is added, and the options choose between two
 * cost-center joins and two category joins. CreateSourceWhere turns the component's
 * comma-separated lists into the expression tree used by that filter.
 * DefineObjectRelationshipForInsertsOnly adds constant starting values before calling the base
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Integrations.SpectrumApeMobile;
using PriviNia.Partners.SeltaZa.ConfigModels;
using SqlGenerator.FieldRelationships.Joins;
using IntModels = PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EquipmentToItems : SeltaZaRelationshipBase<Models.Equipment, IntModels.Item>
    {
        /// <summary>
        /// Typed copy of the options also passed to the base constructor. Both checks that read it
        /// use ?. with == true, so null options select the else branches for cost center and
        /// category.
        /// </summary>
        EquipmentConformedSyncOptions EquipmentSyncOptions;
	    /// <summary>
	    /// Optional. When it is null, no source filter is registered and no equipment row is
	    /// filtered out here.
	    /// </summary>
	    private EquipmentIntegrationComponent _equipmentIntegrationComponent;

	    public EquipmentToItems(int serviceId, int organizationId, EquipmentConformedSyncOptions equipmentSyncOptions, AccountDbContext conformedContext = null, EquipmentIntegrationComponent equipmentIntegrationComponent = null) : base(serviceId, organizationId, equipmentSyncOptions, conformedContext)
        {
            EquipmentSyncOptions = equipmentSyncOptions;
            _equipmentIntegrationComponent = equipmentIntegrationComponent;
        }

        /// <summary>
        /// Sets constant starting values. QuantityOnHand starts at 1, and every cost field and
        /// every other quantity starts at 0. The base inserts-only definitions are added after
        /// these.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            DestinationField(t => t.StandardCost).TransformsDirectlyTo(0d);
            DestinationField(t => t.CurrentCost).TransformsDirectlyTo(0d);
            DestinationField(t => t.AverageCost).TransformsDirectlyTo(0d);

            DestinationField(t => t.QuantityOnHand).TransformsDirectlyTo(1d);
            DestinationField(t => t.QuantityBackOrdered).TransformsDirectlyTo(0d);
            DestinationField(t => t.QuantityAllocated).TransformsDirectlyTo(0d);
            DestinationField(t => t.QuantityOnBackOrder).TransformsDirectlyTo(0d);
            DestinationField(t => t.QuantityOnOrder).TransformsDirectlyTo(0d);

            DestinationField(t => t.MeterLevel).TransformsDirectlyTo(0d);
            
            base.DefineObjectRelationshipForInsertsOnly();
        }

        public override void DefineObjectRelationship()
	    {
            if (_equipmentIntegrationComponent != null)
            {
                // Each setting is a comma-separated string, so "A, B" becomes ["A","B"] after
                // Split and Trim. A missing config object or setting gives null, and
                // CreateSourceWhere skips that clause. An empty string gives a list holding one
                // empty string, so only rows whose trimmed value is empty pass that clause.
                var equipmentTypeList = _equipmentIntegrationComponent.SpectrumEquipmentConfigs?.EquipmentTypeList?.Split(',').Select(v => v.Trim()).ToList();
                var glDeptList = _equipmentIntegrationComponent.SpectrumEquipmentConfigs?.GlDeptList?.Split(',').Select(v => v.Trim()).ToList();
                var costCenterList = _equipmentIntegrationComponent.SpectrumEquipmentConfigs?.CostCenterList?.Split(',').Select(v => v.Trim()).ToList();
                var equipStatusList = _equipmentIntegrationComponent.SpectrumEquipmentConfigs?.EquipmentStatusList?.Split(',').Select(v => v.Trim()).ToList();
                SourceWhere(CreateSourceWhere<Models.Equipment>(equipmentTypeList, glDeptList, costCenterList, equipStatusList));
            }
            
            // The trimmed description fills both Name and Description.
            SourceField(s => s.Description.Trim()).IsEqualTo(d => d.Name).IsUsedInChangeCompare();
            SourceField(s => s.Description.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();

            SourceField(s => s.PurchaseCost).IsEqualTo(d => d.StandardPrice).IsUsedInChangeCompare();
            SourceField(s => s.PurchaseDate).IsEqualTo(d => d.DatePurchLeaseStart).IsUsedInChangeCompare();
            SourceField(d => d.OwnedFlag.Trim()).IsEqualTo(d => d.OwnershipStatus).IsUsedInChangeCompare();

            SourceField(s => s.SerialNumber.Trim()).IsEqualTo(d => d.SerialNumber).IsUsedInChangeCompare();
            // The trimmed Code is the only business-key field and is stored as the item Number.
            SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsPartOfBusinessKey();

            //Relationship - Model
            var modelJoin = LeftJoin<Models.Model>().On<Models.Equipment>(SourceTable, (model, equipment) => (model.Year == equipment.Year.Trim() || (string.IsNullOrEmpty(model.Year) && string.IsNullOrEmpty(equipment.Year))) &&
                                                                                                (model.EquipmentModel == equipment.EquipmentModel.Trim() || (string.IsNullOrEmpty(model.EquipmentModel) && string.IsNullOrEmpty(equipment.EquipmentModel))) &&
                                                                                                (model.EquipmentMake == equipment.EquipmentMake.Trim() || (string.IsNullOrEmpty(model.EquipmentMake) && string.IsNullOrEmpty(equipment.EquipmentMake))) &&
                                                                                                (model.EquipmentType == equipment.EquipmentType.Trim() || (string.IsNullOrEmpty(model.EquipmentType) && string.IsNullOrEmpty(equipment.EquipmentType))) && 
                                                                                                model.OrganizationId == equipment.OrganizationId && model.CompanyCode == equipment.CompanyCode);
            // The join above matches a model when each of Year, EquipmentModel, EquipmentMake and
            // EquipmentType equals the trimmed equipment value, or both sides are null or empty,
            // within the same organization and company. These are the four trimmed key fields that
            // EquipmentToSdbModel writes into Model rows.
            var conformedModelRepo = ConformedTableFor<Core.ConformedDbModels.Model>(modelJoin);
            SourceField(conformedModelRepo, model => model.Id).IsEqualTo(d => d.Model_Id).IsUsedInChangeCompare();

            //Relationship - Cost Center
            if (EquipmentSyncOptions?.UseEquipmentCost_Center == true)
            {
                // When the option is true, the equipment's own Cost_Center code selects the cost
                // center.
                var costCenterJoin = LeftJoin<Models.CostCenter>().On<Models.Equipment>(SourceTable, (cc, equip)
                    => cc.OrganizationId == equip.OrganizationId && cc.Code == equip.Cost_Center && cc.CompanyCode == equip.CompanyCode);
                var conformedCostCenterRepo = ConformedTableFor<Core.ConformedDbModels.CostCenter>(costCenterJoin);
                SourceField(conformedCostCenterRepo, s => s.Id).IsEqualTo(d => d.CostCenter_Id).IsUsedInChangeCompare();
            }
            else
            {
                // Otherwise, including when the options are null, the cost center is reached
                // through the job named by LastJob, matched on code, company and organization.
                var jobJoin = LeftJoin<Models.Job>().On<Models.Equipment>(SourceTable, (job, equipment) => job.Code == equipment.LastJob && job.CompanyCode == equipment.CompanyCode && job.OrganizationId == equipment.OrganizationId);
                var conformedCostCenterRepo = ConformedTableFor<Core.ConformedDbModels.CostCenter>(jobJoin);
                SourceField(conformedCostCenterRepo, costCenter => costCenter.Id).IsEqualTo(d => d.CostCenter_Id);
            }

            //Relationship - Category
            if (EquipmentSyncOptions?.SyncEquipmentTypes == true)
            {
                // When equipment-type sync is on, the category comes from the EquipmentType table,
                // matched on the untrimmed EquipmentType code.
                var equipTypeJoin = LeftJoin<Models.EquipmentType>().On<Models.Equipment>(SourceTable, (equipType, equip)
                    => equipType.OrganizationId == equip.OrganizationId && equipType.Code == equip.EquipmentType && equipType.CompanyCode == equip.CompanyCode);
                var conformedEquipTypeRepo = ConformedTableFor<Category>(equipTypeJoin);
                SourceField(conformedEquipTypeRepo, s => s.Id).IsEqualTo(d => d.Category_Id).IsUsedInChangeCompare();
            }
            else
            {
                // Otherwise the category is matched by Name against the trimmed EquipmentType.
                // This is the same value EquipmentToSdbCategory stores as a category Name.
                var categoryJoin = LeftJoin<Models.Category>().On<Models.Equipment>(SourceTable, (category, equipment) => category.Name == equipment.EquipmentType.Trim() && category.OrganizationId == equipment.OrganizationId && category.CompanyCode == equipment.CompanyCode);
                var conformedCategoryRepo = ConformedTableFor<Category>(categoryJoin);
                SourceField(conformedCategoryRepo, category => category.Id).IsEqualTo(d => d.Category_Id).IsUsedInChangeCompare();
            }

            //Relationship - Location
            var locJoin = LeftJoin<Models.Location>().On<Models.Equipment>(SourceTable, (loc, equip)
                => loc.OrganizationId == equip.OrganizationId && loc.Code == equip.Location && loc.CompanyCode == equip.CompanyCode);
            // Location is matched on the equipment's Location code within the same organization
            // and company.
            var conformedLocRepo = ConformedTableFor<Core.ConformedDbModels.Location>(locJoin);
            SourceField(conformedLocRepo, s => s.Id).IsEqualTo(d => d.Location_Id).IsUsedInChangeCompare();

            //Relationship - Department
            var glDeptJoin = LeftJoin<Models.GlDepartment>().On<Models.Equipment>(SourceTable, (glDept, equip)
                => glDept.OrganizationId == equip.OrganizationId && glDept.Code == equip.GlDepartment && glDept.CompanyCode == equip.CompanyCode);
            // Department is matched on the equipment's GlDepartment code, the same Code that
            // GlDepartmentToDepartment maps to the department Number.
            var conformedDeptRepo = ConformedTableFor<Core.ConformedDbModels.Department>(glDeptJoin);
            SourceField(conformedDeptRepo, s => s.Id).IsEqualTo(d => d.Department_Id).IsUsedInChangeCompare();
        }

        /// <summary>
        /// Builds s =&gt; clause1 &amp;&amp; clause2 ..., with one clause for each non-null list.
        /// Each clause tests whether the list contains the trimmed value of the matching property.
        /// T must expose string properties named EquipmentType, GlDepartment, Cost_Center and
        /// EquipmentStatus, or Expression.Property throws when the tree is built.
        /// </summary>
        private static Expression<Func<T, bool>> CreateSourceWhere<T>(IReadOnlyCollection<string> equipmentTypeList, IReadOnlyCollection<string> glDeptList, IReadOnlyCollection<string> costCenterList, IReadOnlyCollection<string> equipStatusList)
        {
            var parameter = Expression.Parameter(typeof(T), "s");
            // Picks the two-parameter Enumerable.Contains(source, value) overload, which takes no
            // comparer, and closes it over string.
            var containsMethod = typeof(Enumerable).GetMethods().First(m => m.Name == "Contains" && m.GetParameters().Length == 2).MakeGenericMethod(typeof(string));
            var trimMethod = typeof(string).GetMethod("Trim", Type.EmptyTypes);
            List<Expression> expList = new List<Expression>();

            if (equipmentTypeList != null)
            {
                // The list is embedded as a constant, so the filter holds the values that were
                // present when DefineObjectRelationship ran.
                var equipmentTypeExp = Expression.Constant(equipmentTypeList);
                var equipTypeExpression = Expression.Call(containsMethod, equipmentTypeExp, Expression.Call(Expression.Property(parameter, "EquipmentType"), trimMethod));
                expList.Add(equipTypeExpression);
            }

            if (glDeptList != null)
            {
                var glDeptExp = Expression.Constant(glDeptList);
                Expression glDeptExpression = Expression.Call(containsMethod, glDeptExp, Expression.Call(Expression.Property(parameter, "GlDepartment"), trimMethod));
                expList.Add(glDeptExpression);
            }

            if (costCenterList != null)
            {
                var costCenterExp = Expression.Constant(costCenterList);
                Expression costCenterExpression = Expression.Call(containsMethod, costCenterExp, Expression.Call(Expression.Property(parameter, "Cost_Center"), trimMethod));
                expList.Add(costCenterExpression);
            }

            if (equipStatusList != null)
            {
                var equipStatusExp = Expression.Constant(equipStatusList);
                Expression equipStatusExpression = Expression.Call(containsMethod, equipStatusExp, Expression.Call(Expression.Property(parameter, "EquipmentStatus"), trimMethod));
                expList.Add(equipStatusExpression);
            }

            // With no lists, the filter becomes s => s != null, which keeps every non-null row
            // instead of leaving the body empty.
            if (!expList.Any()) return Expression.Lambda<Func<T, bool>>(Expression.NotEqual(parameter, Expression.Constant(null, parameter.Type)), parameter); 

            BinaryExpression binExp = null;
            foreach (var exp in expList)
            {
                if (binExp == null)
                {
                    binExp = Expression.Equal(exp, Expression.Constant(true));
                }
                else
                {
                    // Each new clause is placed on the left. With type and status lists, the
                    // result is (status == true) && (type == true). The order does not change
                    // which rows pass.
                    binExp = Expression.AndAlso(Expression.Equal(exp, Expression.Constant(true)), binExp);
                }
            }

            return Expression.Lambda<Func<T, bool>>(binExp, parameter);
        }
    }
}
