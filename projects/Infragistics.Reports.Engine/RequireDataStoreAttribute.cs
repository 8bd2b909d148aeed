using System;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// Marks as requiring a <see cref="IDataStoreRequirements"/> where 'DataStoreRequirementsType' is a 'IDataStoreRequirements' type.
	/// </summary>
    internal sealed class RequireDataStoreAttribute : Attribute
    {
		public RequireDataStoreAttribute(Type dataStoreRequirementsType, Type dataStoreLoaderType)
		{
            DataStoreRequirementsType = dataStoreRequirementsType;
            DataStoreLoaderType = dataStoreLoaderType;
		}

        public Type DataStoreRequirementsType { get; private set; }
        public Type DataStoreLoaderType { get; private set; }
    }
}
