using Infragistics.Models.Data;
using System;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;


using System.CodeDom.Compiler;
using EX = Infragistics.Prototypes.Model.Views.EX;

namespace Infragistics.Prototypes.Model.Views
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public  class CustomControl : View, ITemplate
	{
		#region Methods

		
		protected override IBindScope CreateBindScope()
		{
			return new ViewBindScope(this);
		}

		protected override DocumentType GetDocumentType()
		{
			return DocumentType.CustomControl;
		}

		#endregion //Methods
		#region Constructor
		public  CustomControl() 
		{
		}
		#endregion //Constructor
		#region DataType Members
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion //DataType Members
		#region Public Static 
		/// <summary>
		/// Provides the type information for the <see cref="CustomControl"/> type. 
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This value can be passed to the <see cref="TypeCache.Get(DataType)"/> method to obtain the <see cref="ManagedObjectType"/> that allows for reflection-type operations on this type of object.
		/// </para>
		/// </remarks>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "CustomControl", DataTypeKind.CompositeType, typeof(CustomControl), typeof(View), null, extype => new CustomControl(), null, null);
		#endregion //Public Static 

		ViewElement ITemplate.Control
		{
			get { return this; }
		}

		ViewElement ITemplate.Content
		{
			get { return this.Content; }
		}
	}
}
