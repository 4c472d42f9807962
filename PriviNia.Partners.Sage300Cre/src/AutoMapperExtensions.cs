/*
 * Extension methods for AutoMapper mapping expressions that keep the shared Sage300CreBase
 * bookkeeping members out of a map, on the destination side or the source side, plus a
 * ResolveUsing-style member option. The two Ignore methods change the expression and return that
 * same expression, so they chain with other configuration calls in a profile.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using PriviNia.Partners.Sage300Cre.Models;

namespace PriviNia.Partners.Sage300Cre
{
  public static class AutoMapperExtensions
  {
    /// <summary>
    /// Applies only where the destination derives from Sage300CreBase. The six listed members are
    /// left unset by the map and are not reported as unmapped when the configuration is validated.
    /// </summary>
    public static IMappingExpression<TSource, TDest> IgnoreDestSdbBaseProperties<TSource, TDest>(this IMappingExpression<TSource, TDest> mappingExpression)
    where TDest : Sage300CreBase
    {
      // Ignore Sage300CreBase destination properties
      mappingExpression.ForMember(p => p.ServiceDbId, opt => opt.Ignore());
      mappingExpression.ForMember(p => p.OrganizationId, opt => opt.Ignore());
      mappingExpression.ForMember(p => p.CreatedUtc, opt => opt.Ignore());
      mappingExpression.ForMember(p => p.ModifiedUtc, opt => opt.Ignore());
      mappingExpression.ForMember(p => p.OriginalConformedObjectId, opt => opt.Ignore());
      mappingExpression.ForMember(p => p.Download, opt => opt.Ignore());
      return mappingExpression;
    }
    /// <summary>
    /// Counterpart for a Sage300CreBase source. DoNotValidate only matters for maps checked against
    /// source members, where these six would otherwise be reported as unmapped.
    /// </summary>
    public static IMappingExpression<TSource, TDest> IgnoreSourceSdbBaseProperties<TSource, TDest>(this IMappingExpression<TSource, TDest> mappingExpression)
      where TSource : Sage300CreBase
    {
      // Ignore Sage300CreBase source properties
      mappingExpression.ForSourceMember(p => p.ServiceDbId, opt => opt.DoNotValidate());
      mappingExpression.ForSourceMember(p => p.OrganizationId, opt => opt.DoNotValidate());
      mappingExpression.ForSourceMember(p => p.CreatedUtc, opt => opt.DoNotValidate());
      mappingExpression.ForSourceMember(p => p.ModifiedUtc, opt => opt.DoNotValidate());
      mappingExpression.ForSourceMember(p => p.OriginalConformedObjectId, opt => opt.DoNotValidate());
      mappingExpression.ForSourceMember(p => p.Download, opt => opt.DoNotValidate());
      return mappingExpression;
    }

    /// <summary>
    /// The mapping profiles configure members with ResolveUsing, which the AutoMapper versions
    /// served for net48 (8.0 and later) no longer have: the value comes from the function alone,
    /// through the source-and-destination form of MapFrom.
    /// </summary>
    public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
      this IMemberConfigurationExpression<TSource, TDestination, TMember> opt, Func<TSource, TResult> resolver)
    {
      // The destination argument is discarded, so the resolver sees only the source object.
      opt.MapFrom((src, dest) => resolver(src));
    }
  }
}
