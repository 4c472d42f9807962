/*
 * Extension methods on IForm that choose a default state for insurance, tax and unemployment from
 * form properties read by number. Each method reads one flag that turns on home-state use and a
 * second flag that turns it off. Only when the first flag is "Y" and the second is not does the
 * method look at property 20 and then at a home-state value. In every other case it returns a
 * work-branch state property. Properties 20 and 58 are read by all three methods, and each method
 * has its own flag and result properties.
 */
using System;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries._Extensions
{
    public static class AddTimeBatchEntriesFormExtensions
    {
        /// <summary>
        /// Flags compare to "Y" ignoring case, so "y" counts, and any other text counts as not set.
        /// Equals is called on the value itself, so both flag properties must hold a string.
        /// Example: 204 = "y", 525 = "N", 20 empty, 52 = "A" and 58 null gives the value of 103.
        /// </summary>
        public static string GetDefaultInsState(this IForm form)
        {
            var useHomeStateIns =
                form.GetProperty(204).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);
            var empHasOneHomeAddress = form.GetProperty(525).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);
            var workBranchState = form.GetProperty(103).GetValue<string>();

            if (useHomeStateIns && !empHasOneHomeAddress)
            {
                var workBranchPresent = !string.IsNullOrEmpty(form.GetProperty(20).GetValue<string>());
                var homeStatePresent = !string.IsNullOrEmpty(form.GetProperty(52).GetValue<string>());
                var homeState = form.GetProperty(58).GetValue<string>();

                // A non-empty property 20 wins over the home-state check. A null property 124
                // falls back to the work-branch state, but an empty string is returned as is.
                if (workBranchPresent)
                    return form.GetProperty(124).GetValue<string>() ?? workBranchState;

                // Presence is tested on property 52 while the value returned comes from property
                // 58.
                if (homeStatePresent)
                    return homeState ?? workBranchState;
            }

            return workBranchState;
        }

        /// <summary>
        /// In the property-20 case the tax default returns property 123 or "" and never falls back
        /// to 104. Home state and then the 210 override are used only when non-empty. Example: 205
        /// = "Y", 102 = "N", 20 empty, 58 "" and 210 "B" returns "B".
        /// </summary>
        public static string GetDefaultTaxState(this IForm form)
        {
            var useHomeStateIns =
                form.GetProperty(205).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);
            var empHasOneHomeAddress =
                form.GetProperty(102).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);

            if (useHomeStateIns && !empHasOneHomeAddress)
            {
                var workBranchPresent = !string.IsNullOrEmpty(form.GetProperty(20).GetValue<string>());
                var homeState = form.GetProperty(58).GetValue<string>();
                var w4override = form.GetProperty(210).GetValue<string>();

                if (workBranchPresent)
                    return form.GetProperty(123).GetValue<string>() ?? "";

                if (!string.IsNullOrEmpty(homeState))
                    return homeState;

                if (!string.IsNullOrEmpty(w4override))
                    return w4override;
            }

            return form.GetProperty(104).GetValue<string>();
        }

        /// <summary>
        /// When property 20 is non-empty this returns the same 107 value as the final fallback, so
        /// only the home-state branch can give a different result.
        /// </summary>
        public static string GetDefaultUnempState(this IForm form)
        {
            var useHomeStateUnemp =
                form.GetProperty(207).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);
            var empHasOneHomeAddress =
                form.GetProperty(520).GetValue<string>().Equals("Y", StringComparison.OrdinalIgnoreCase);
            var workBranchState = form.GetProperty(107).GetValue<string>();

            if (useHomeStateUnemp && !empHasOneHomeAddress)
            {
                var workBranchPresent = !string.IsNullOrEmpty(form.GetProperty(20).GetValue<string>());
                var homeStatePresent = !string.IsNullOrEmpty(form.GetProperty(52).GetValue<string>());
                var homeState = form.GetProperty(58).GetValue<string>();

                if (workBranchPresent)
                    return workBranchState;

                if (homeStatePresent)
                    return homeState ?? workBranchState;
            }

            return workBranchState;
        }
    }
}
