/*
 * Defines the column lists for three tables in an Entity Framework 6 migration: each method of the
 * nested gd class takes the migration's ColumnBuilder and returns one object holding that table's
 * ColumnModel instances in a fixed order. The methods share no state and have no required call
 * order; each call builds fresh column models. Every one of them opens with a non-nullable
 * identity integer and, near its end, has two date-time columns followed by a non-nullable long
 * and a non-nullable int. No call passes a column name or store type, so a column is told apart
 * here only by its position in the returned object.
 */
using System;
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.Viewpoint.Migrations
{
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private sealed partial class gd
        {
            /// <summary>
            /// Builds sixteen columns in a fixed order. The locals only stage arguments before each
            /// builder call, so the work is in the arguments and in the order of the return
            /// arguments, which sets which ColumnModel fills which slot of bl.
            /// </summary>
            internal bl<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> big(System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder = c;
                bool? nullable = false;
                bool flag = true;
                int? nullable2 = null;
                // nullable false and identity true give a NOT NULL, store-generated integer. It is
                // the only identity column in this method; every later Int and Long passes
                // identity false.
                System.Data.Entity.Migrations.Model.ColumnModel item = builder.Int(nullable, flag, nullable2, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder2 = c;
                bool? nullable3 = null;
                bool? nullable4 = null;
                // nullable2 is set back to null before each reuse, so every later String or Int
                // that takes it still gets null for its length or default-value argument.
                nullable2 = null;
                int? nullable5 = nullable2;
                bool? nullable6 = null;
                // Every argument is null, so length, fixed length, max-length and nullability are
                // all left unset and the provider's defaults decide them. item3, item9, item10 and
                // item11 are built the same way.
                System.Data.Entity.Migrations.Model.ColumnModel item2 = builder2.String(nullable3, nullable5, nullable6, nullable4, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder3 = c;
                bool? nullable7 = null;
                nullable2 = null;
                int? nullable8 = nullable2;
                bool? nullable9 = null;
                System.Data.Entity.Migrations.Model.ColumnModel item3 = builder3.String(nullable7, nullable8, nullable9, null, null, null, null, null, null);
                // By position, false is nullable, 1 is maxLength, true is fixedLength and false is
                // isMaxLength, which gives a required column of exactly one character; item7 is
                // identical.
                System.Data.Entity.Migrations.Model.ColumnModel item4 = c.String(false, 1, true, false, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder4 = c;
                bool? nullable10 = false;
                // nullable false with no default value or default SQL, so inserts must supply this
                // flag; item6 matches it.
                System.Data.Entity.Migrations.Model.ColumnModel item5 = builder4.Boolean(nullable10, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder5 = c;
                bool? nullable11 = false;
                System.Data.Entity.Migrations.Model.ColumnModel item6 = builder5.Boolean(nullable11, null, null, null, null, null);
                System.Data.Entity.Migrations.Model.ColumnModel item7 = c.String(false, 1, true, false, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder6 = c;
                int? increment = 1;
                bool? fixedLength = true;
                bool? identity = false;
                // By position, the local named increment fills maxLength (1), fixedLength is true
                // and the local named identity fills isMaxLength (false). Nullability is null
                // rather than false, so unlike item4 and item7 this one-character column is not
                // marked required.
                System.Data.Entity.Migrations.Model.ColumnModel item8 = builder6.String(null, increment, fixedLength, identity, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder7 = c;
                bool? nullable12 = null;
                nullable2 = null;
                int? nullable13 = nullable2;
                bool? nullable14 = null;
                System.Data.Entity.Migrations.Model.ColumnModel item9 = builder7.String(nullable12, nullable13, nullable14, null, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder8 = c;
                bool? nullable15 = null;
                nullable2 = null;
                int? nullable16 = nullable2;
                bool? nullable17 = null;
                System.Data.Entity.Migrations.Model.ColumnModel item10 = builder8.String(nullable15, nullable16, nullable17, null, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder9 = c;
                bool? nullable18 = null;
                nullable2 = null;
                int? nullable19 = nullable2;
                bool? nullable20 = null;
                System.Data.Entity.Migrations.Model.ColumnModel item11 = builder9.String(nullable18, nullable19, nullable20, null, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder11 = c;
                bool? nullable24 = false;
                bool flag3 = false;
                nullable2 = null;
                // nullable false and identity false: a required plain integer whose values come
                // from the inserting code, not the store.
                System.Data.Entity.Migrations.Model.ColumnModel item13 = builder11.Int(nullable24, flag3, nullable2, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder12 = c;
                bool? nullable28 = null;
                byte? precision = null;
                DateTime? nullable25 = null;
                // Nullability and precision are both null, so the provider's defaults apply;
                // item15 is built the same way.
                System.Data.Entity.Migrations.Model.ColumnModel item14 = builder12.DateTime(nullable28, precision, nullable25, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder13 = c;
                bool? nullable29 = null;
                byte? nullable26 = null;
                nullable25 = null;
                System.Data.Entity.Migrations.Model.ColumnModel item15 = builder13.DateTime(nullable29, nullable26, nullable25, null, null, null, null);
                // A required 64-bit integer with no identity and no default value.
                System.Data.Entity.Migrations.Model.ColumnModel item16 = c.Long(false, false, null, null, null, null, null);
                System.Data.Entity.Migrations.Builders.ColumnBuilder builder14 = c;
                bool? nullable27 = false;
                bool flag2 = false;
                nullable2 = null;
                // The sixteenth column, a required non-identity int, is built inline as the last
                // argument. Moving any argument in this list moves that column model to a
                // different slot of bl.
                return new bl<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(item, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11, item13, item14, item15, item16, builder14.Int(nullable27, flag2, nullable2, null, null, null, null));
            }

            /// <summary>
            /// Builds twenty-seven columns for bm in one expression. Their order matches the type
            /// arguments one to one, so adding or removing a column means changing both lists
            /// together.
            /// </summary>
            internal bm<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> bih(System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
                // Each Decimal(false, 18, 2, ...) is a required column with precision 18 and scale
                // 2, i.e. up to 16 digits before the point and 2 after; its final false before
                // annotations turns identity off. The last two Int calls pass null for nullable
                // instead of false, so, unlike the other ints here, they are not marked required.
                return new bm<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> (c.Int(false, true, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.Int(false, false, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.Boolean(false, null, null, null, null, null), c.Boolean(false, null, null, null, null, null), c.String(false, 1, true, false, null, null, null, null, null), c.Boolean(false, null, null, null, null, null), c.DateTime(null, null, null, null, null, null, null), c.Boolean(false, null, null, null, null, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.Decimal(false, 18, 2, null, null, null, null, false, null), c.DateTime(null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(false, 1, true, false, null, null, null, null, null), c.Int(false, false, null, null, null, null, null), c.DateTime(null, null, null, null, null, null, null), c.DateTime(null, null, null, null, null, null, null), c.Long(false, false, null, null, null, null, null), c.Int(false, false, null, null, null, null, null), c.Int(null, false, null, null, null, null, null), c.Int(null, false, null, null, null, null, null));
            }

            /// <summary>
            /// Builds fourteen columns for bn, following the same rules as the other two methods:
            /// position alone tells the columns apart.
            /// </summary>
            internal bn<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> bii(System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
                // After the identity int come eight strings with every option null, so provider
                // defaults set their length and nullability. Then come a required int, two
                // date-times with unset nullability, a required long and a required int.
                return new bn<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> (c.Int(false, true, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.String(null, null, null, null, null, null, null, null, null), c.Int(false, false, null, null, null, null, null), c.DateTime(null, null, null, null, null, null, null), c.DateTime(null, null, null, null, null, null, null), c.Long(false, false, null, null, null, null, null), c.Int(false, false, null, null, null, null, null));
            }
        }
    }
}
