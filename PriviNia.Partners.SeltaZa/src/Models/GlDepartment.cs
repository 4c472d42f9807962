using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a GL_DEPARTMENT_MC row; Code holds the department code.
    /// </summary>
    public class GlDepartment : SeltaZaBase
    {
        public string Description { get; set; }
    }
}
