/*
 * Sets the size of a SQL parameter. A string parameter with no size yet gets the given size, or -1
 * (max) when no size or a non-positive one is given. Any other parameter only takes a size when
 * one is supplied.
 */
using System.Data;
using System.Data.SqlClient;

namespace PriviNia.Partners.Selrotix.Extensions
{
    public static class SqlParameterExtensions
    {
        public static void SetSize(this SqlParameter parameter, int? size = null)
        {
            if (parameter.SqlDbType == SqlDbType.NVarChar || parameter.SqlDbType == SqlDbType.VarChar)
            {
                // A string parameter that already has a size skips this branch and falls through
                // to the update below, so Size 50 with size 100 becomes 100.
                if (parameter.Size == 0)
                {
                    // set size to max
                    if (size == null || size <= 0)
                    {
                        parameter.Size = -1;
                    }
                    else
                    {
                        parameter.Size = size.Value;
                    }
                    return;
                }
            }

            if (size != null)
            {
                parameter.Size = size.Value;
            }
        }
    }
}
