/*
 * Maps an integer batch status code to its text name; codes 0 through 6 and 25 each have a name,
 * and any other value gets the fallback text.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public static class BatchStatusHelper
    {
        /// <summary>
        /// The codes are not contiguous, so, for example, 25 returns "ValidationWarnings", while 7,
        /// 24 or -1 falls out of the switch to the final return.
        /// </summary>
        public static string ToStr(int bs)
        {
            switch (bs)
            {
                case 0:
                    {
                        return "Open";
                    }

                case 1:
                    {
                        return "ValidationInProgress";
                    }

                case 2:
                    {
                        return "ValidationErrors";
                    }

                case 3:
                    {
                        return "Validated";
                    }

                case 4:
                    {
                        return "PostingInProgress";
                    }

                case 5:
                    {
                        return "UpdateSuccessful";
                    }

                case 6:
                    {
                        return "Canceled";
                    }

                case 25:
                    {
                        return "ValidationWarnings";
                    }
            }
            return "Unkown";
        }
    }
}
