using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Essentially a <see cref="DataProperty"/> but it represents the definition for a 
	/// <see cref="DataBindingGroup"/>.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class DataBindings : DataMember
	{
		private readonly Type _sourceType;
		private readonly Type _targetType;
		private readonly Func<DataBindingGroup> _getBindings;

		#region Constructors
		public DataBindings(
			DataType ownerDataType, 
			string name, 
			Type sourceType, 
			Type targetType, 
			Func<DataBindingGroup> getBindings) : base(ownerDataType, name)
		{
			// the following types will typically (usually will be superclasses) be DataObject-derived types, 
			// but may also be primitives
			DataContract.NotNull(sourceType, "sourceType");
			DataContract.NotNull(targetType, "targetType");

			this._sourceType = sourceType;
			this._targetType = targetType;
			this._getBindings = getBindings;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The source type.
		/// </summary>
		public Type SourceType { get { return this._sourceType; } }

		/// <summary>
		/// The target type.
		/// </summary>
		public Type TargetType { get { return this._targetType; } }
		#endregion Properties

		#region ImplicitOverrides

		/// <summary>
		/// <see cref="DataMember.MemberType"/>
		/// </summary>
		public override DataMemberType MemberType
		{
			get {return DataMemberType.Bindings;}
		}


		/// <summary>
		/// Returns the <see cref="DataBindingGroup"/>.
		/// </summary>
		public DataBindingGroup GetBindings() {
			return this._getBindings();
		}

		#endregion // ImplicitOverrides

		#region Clone

		/// <summary>
		/// Constructor for default serializer.
		/// </summary>
		public DataBindings()
		{
		}
		#endregion //Clone

		#region IDataObject Members

		/// <summary>
		/// <see cref="DataObject.GetDataType"/>
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Identifies <see cref="DataType"/> for <see cref="DataBindings"/> in <see cref="DataTypeCatalog"/>.
		/// </summary>
		/// <remarks>
		/// Inherits from <see cref="DataMember"/>.
		/// </remarks>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataBindings", DataTypeKind.CompositeType, typeof(DataBindings), typeof(DataMember), null, _ => new DataBindings(), null, null);
		#endregion //IDataObject Members
	}
}
