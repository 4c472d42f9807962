using System;
using AutoMapper;

namespace PriviNia.Partners.Sage100Contractor.Database
{
    /// <summary>
    /// DbMapper configures its members with ResolveUsing, which the AutoMapper versions served for
    /// net48 (8.0 and later) no longer have. This gives the same behaviour through the
    /// source-and-destination form of MapFrom: the value comes from the function alone.
    /// </summary>
    public static class AutoMapperExtensions
    {
        public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> opt, Func<TSource, TResult> resolver)
        {
            opt.MapFrom((src, dest) => resolver(src));
        }
    }
}
