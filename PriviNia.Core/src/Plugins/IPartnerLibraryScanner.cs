/*
 * Returns Type objects for a partner library: its DbContext type and the types that context
 * covers. It also lists SQL generator types, in total and in each direction between Sdb and
 * conformed models, and finds a generator by source and target type or any type by full name.
 */
using System;

namespace PriviNia.Core.Plugins
{
	public interface IPartnerLibraryScanner
	{
		Type GetDbContextType();

		Type[] GetTypesRepresentedByDbContext();

		Type[] GetAllSqlGeneratorTypes();

		Type[] GetSdbToConformedSqlGeneratorTypes();

		Type[] GetConformedToSdbSqlGeneratorTypes();

		Type FindSqlGeneratorType(Type sourceType, Type targetType);

		Type FindType(string fullyQualifiedName);
		
	}
}
