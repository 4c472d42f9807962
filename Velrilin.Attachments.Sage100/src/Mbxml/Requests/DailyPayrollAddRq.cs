/*
 * Builds one DailyPayrollAddRq XML element from a DailyPayroll entry and tags it with a sequential
 * requestID taken from a static counter. GetPartialRequest writes a few fields on every call and
 * every other field only when its property is not null. Several model properties are renamed on
 * the way, for example Hours becomes Duration and Notes becomes Memo. The counter is shared by all
 * calls in the process, so IDs keep rising across requests until some code resets the public
 * field.
 */
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.pr._2.Models;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Requests
{
    public static class DailyPayrollAddRq
    {
        /// <summary>
        /// Starts at -1 because GetNextRequestNumber pre-increments, so the first request gets 0
        /// and the next gets 1. It is public and static, so any code can read or reset it, and all
        /// calls in the process share it.
        /// </summary>
        public static int count = -1;
        /// <summary>
        /// Adds all the DailyPayrollAddRq data to the partialRequest and returns it.
        /// </summary>
        /// <param name="dailyPayroll">The daily payroll entry</param>
        /// <returns></returns>
        public static XElement GetPartialRequest(DailyPayroll dailyPayroll)
        {
            XElement dailyPayrollAddRq = new XElement("DailyPayrollAddRq");
            // The ID is taken before any child element is added. Each call uses up one number,
            // even if the returned element is never submitted.
            dailyPayrollAddRq.AddNewAttribute("requestID",GetNextRequestNumber());


            // The work date goes under ObjectRef and the employee under EmployeeRef. Neither call
            // has a null check, unlike the optional fields below.
            dailyPayrollAddRq.AddNewElement("ObjectRef").AddNewElement("WorkDate", dailyPayroll.Date);
            dailyPayrollAddRq.AddNewElement("EmployeeRef").AddNewElement("ObjectID", dailyPayroll.Employee);

            // From here on, a null property skips its element entirely. Any non-null value, even
            // an empty string or a zero, is written.
            if (dailyPayroll.Description !=null)
                dailyPayrollAddRq.AddNewElement("Desc", dailyPayroll.Description);

            if (dailyPayroll.ServiceOrderNum != null)
                dailyPayrollAddRq.AddNewElement("ServiceOrderRef").AddNewElement("ObjectID", dailyPayroll.ServiceOrderNum);

            if (dailyPayroll.Job != null)
                dailyPayrollAddRq.AddNewElement("JobRef").AddNewElement("ObjectID", dailyPayroll.Job);

            if (dailyPayroll.EquipmentRepaired != null)
                dailyPayrollAddRq.AddNewElement("RepairedEquipmentRef").AddNewElement("ObjectID", dailyPayroll.EquipmentRepaired);

            if (dailyPayroll.Locality != null)
                dailyPayrollAddRq.AddNewElement("LocalPayrollTaxDistrictRef").AddNewElement("ObjectID", dailyPayroll.Locality);

            if (dailyPayroll.Certified !=null)
                dailyPayrollAddRq.AddNewElement("Certified", dailyPayroll.Certified);

            if (dailyPayroll.Phase != null)
                dailyPayrollAddRq.AddNewElement("PhaseRef").AddNewElement("ObjectID", dailyPayroll.Phase);

            if (dailyPayroll.CostCode != null)
                dailyPayrollAddRq.AddNewElement("CostCodeRef").AddNewElement("ObjectID", dailyPayroll.CostCode);

            // PayType has no null check, so this call runs for every entry.
            dailyPayrollAddRq.AddNewElement("PayType", dailyPayroll.PayType);

            if (dailyPayroll.Paygroup != null)
                dailyPayrollAddRq.AddNewElement("PaygroupRef").AddNewElement("ObjectID", dailyPayroll.Paygroup);

            if (dailyPayroll.PayRate !=null)
                dailyPayrollAddRq.AddNewElement("Rate", dailyPayroll.PayRate);

            // Hours is sent as Duration. Rate, PieceRate and Pieces are separate optional
            // elements, each checked on its own.
            if (dailyPayroll.Hours !=null)
                dailyPayrollAddRq.AddNewElement("Duration", dailyPayroll.Hours);

            if (dailyPayroll.PieceRate !=null)
                dailyPayrollAddRq.AddNewElement("PieceRate", dailyPayroll.PieceRate);

            if (dailyPayroll.Pieces !=null)
                dailyPayrollAddRq.AddNewElement("Pieces", dailyPayroll.Pieces);

            // The workers' comp reference is written for every entry, like PayType and RentalUnit.
            dailyPayrollAddRq.AddNewElement("WorkersCompCodeRef").AddNewElement("ObjectID", dailyPayroll.CompCode);

            if (dailyPayroll.Department != null)
                dailyPayrollAddRq.AddNewElement("DepartmentRef").AddNewElement("ObjectID", dailyPayroll.Department);

            if (dailyPayroll.OperatedEquipment != null)
                dailyPayrollAddRq.AddNewElement("OperatedEquipmentRef").AddNewElement("ObjectID", dailyPayroll.OperatedEquipment);

            // Operated, Standby and Idle map to OperatedQuantity, CostStandby and CostIdle. The
            // rental counterparts follow after RentalUnit.
            if (dailyPayroll.Operated != null)
                dailyPayrollAddRq.AddNewElement("OperatedQuantity", dailyPayroll.Operated);

            if (dailyPayroll.Standby != null)
                dailyPayrollAddRq.AddNewElement("CostStandby", dailyPayroll.Standby);

            if (dailyPayroll.Idle != null)
                dailyPayrollAddRq.AddNewElement("CostIdle", dailyPayroll.Idle);


            dailyPayrollAddRq.AddNewElement("RentalUnit", dailyPayroll.RentalUnit);

            if (dailyPayroll.OperatedRental != null)
                dailyPayrollAddRq.AddNewElement("RentalOperated", dailyPayroll.OperatedRental);

            if (dailyPayroll.StandbyRental != null)
                dailyPayrollAddRq.AddNewElement("RentalStandby", dailyPayroll.StandbyRental);

            if (dailyPayroll.IdleRental != null)
                dailyPayrollAddRq.AddNewElement("RentalIdle", dailyPayroll.IdleRental);

            // UserDefined is sent as UserDefined1.
            if (dailyPayroll.UserDefined != null)
                dailyPayrollAddRq.AddNewElement("UserDefined1", dailyPayroll.UserDefined);

            if (dailyPayroll.Notes != null)
                dailyPayrollAddRq.AddNewElement("Memo", dailyPayroll.Notes);

            // Absence is added last, as an ObjectID under EmployeeAbsenseRef.
            if (dailyPayroll.Absence != null)
                dailyPayrollAddRq.AddNewElement("EmployeeAbsenseRef").AddNewElement("ObjectID",dailyPayroll.Absence);

            // Returns the standalone element; nothing is submitted here.
            return dailyPayrollAddRq;
        }

        /// <summary>
        /// Gets the next request number
        /// </summary>
        /// <returns>count of how many have been processed</returns>
        private static int GetNextRequestNumber()
        {
            // Pre-increment returns the new value. With count at -1 the result is 0, and with
            // count at 4 the result is 5.
            return ++count;
        }
    }
}
