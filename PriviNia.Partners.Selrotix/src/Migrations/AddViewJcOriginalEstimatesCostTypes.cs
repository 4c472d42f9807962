/*
 * Creates a SQL Server view that sums job cost estimate figures for each job, cost category and
 * organization, and removes the view on downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddViewJcOriginalEstimatesCostTypes : DbMigration
    {
        public override void Up()
        {
            // The view is dropped first when it exists, so the script can run again. The GO lines
            // split the script into batches, because CREATE VIEW must be the first statement in
            // its batch. The inner join leaves out estimate rows with no matching CostTypes entry.
            // Id numbers the grouped rows 1, 2, 3 and so on in JobCode order.
            var commandText = @"
                IF OBJECT_ID('dbo.JcOriginalEstimatesCostTypesView', 'V') IS NOT NULL
                    DROP VIEW [dbo].[JcOriginalEstimatesCostTypesView];
                GO
                /****** Script for SelectTopNRows command from SSMS  ******/
                CREATE VIEW [dbo].[JcOriginalEstimatesCostTypesView]
                AS	                
	               SELECT	ROW_NUMBER() OVER(ORDER BY jc.JobCode) AS Id,
                            jc.JobCode AS JobCode, 
                            jc.OrganizationId AS OrganizationId,
                            SUM(jc.JobToDateCost) AS JobToDateCost,
                            SUM(jc.OrigCost) AS OrigCost,
                            SUM(jc.ApprovedCommitmentChanges) AS ApprovedCommitmentChanges,
                            ct.JobCostCategory AS JobCostCategory
                    FROM JcOriginalEstimates jc INNER JOIN CostTypes ct ON jc.CostTypeSdbId = ct.ServiceDbId
                    GROUP BY jc.JobCode, ct.JobCostCategory, jc.OrganizationId
                GO
            ";

            Sql(commandText);
        }
        
        public override void Down()
        {
            // The existence check lets the downgrade succeed even when the view is already gone.
            var commandText = @"
                IF OBJECT_ID('dbo.JcOriginalEstimatesCostTypesView', 'V') IS NOT NULL
                    DROP VIEW [dbo].[JcOriginalEstimatesCostTypesView];
                GO
            ";

            Sql(commandText);
        }
    }
}
