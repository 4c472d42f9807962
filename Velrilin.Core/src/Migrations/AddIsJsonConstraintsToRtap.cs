using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Velrilin.Core.Migrations
{
    public partial class AddIsJsonConstraintsToRtap : Migration
    {
    }
}
