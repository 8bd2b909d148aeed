/*
 * Holds an import template as a stored entity: a start line, a source and destination customer,
 * delivery point and address, ordered column and default lines, and a source store. A reference
 * wrapper exposes these through the loaded object and can notify a listener when the source or
 * destination data or the order date change.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Runtime;
using System.IO;

namespace CALTADEX.Data
{
	[DatabaseTable("ImportTemplates")]
	[DataContract]
	public class ImportTemplate : HierarchicalEntity
	{
		[DataMember]
		[DatabaseField]
		public int StartLine = 0;

		[DatabaseField]
		[DataMember]
		public CustomerRef SRCCustomer = new CustomerRef();

		[DataMember]
		[DatabaseField]
		public DeliveryPointRef SRCDeliveryPoint = new DeliveryPointRef();

		[DatabaseField]
		[DataMember]
		public AddressInfo SRCADR = new AddressInfo();

		[DatabaseField]
		[DataMember]
		public CustomerRef DSTCustomer = new CustomerRef();

		[DataMember]
		[DatabaseField]
		public DeliveryPointRef DSTDeliveryPoint = new DeliveryPointRef();

		[DatabaseField]
		[DataMember]
		public AddressInfo DSTADR = new AddressInfo();

		[SubLink("Template")]
		[SubOrderBy("Index")]
		[DataMember]
		public List<ImportColumnLine> Columns = new List<ImportColumnLine>();

		[DataMember]
		[SubLink("Template")]
		[SubOrderBy("Index")]
		public List<ImportDefaultLine> Defaults = new List<ImportDefaultLine>();

		[DataMember]
		[DatabaseField]
		public StoreRef SourceStore = new StoreRef();

		/// <summary>
		/// Makes a deep copy. Reference and address members copy into the existing instances, and
		/// both lists are rebuilt with new line objects, so nothing is shared with Source. A Source
		/// of another type throws InvalidCastException.
		/// </summary>
		public override void CopyFrom(DataObj Source)
		{
			base.CopyFrom(Source);

			var s = (ImportTemplate)Source;
			StartLine = s.StartLine;

			SRCCustomer.CopyFrom(s.SRCCustomer);
			SRCDeliveryPoint.CopyFrom(s.SRCDeliveryPoint);
			SRCADR.CopyFrom(s.SRCADR);

			DSTCustomer.CopyFrom(s.DSTCustomer);
			DSTDeliveryPoint.CopyFrom(s.DSTDeliveryPoint);
			DSTADR.CopyFrom(s.DSTADR);

			// A null list here is recreated, and a null list on Source leaves this one empty.
			if (Columns == null) Columns = new List<ImportColumnLine>();
			else Columns.Clear();
			if (s.Columns != null) foreach (var i in s.Columns)
				{
					var _i = new ImportColumnLine();
					_i.CopyFrom(i);
					Columns.Add(_i);
				}

			if (Defaults == null) Defaults = new List<ImportDefaultLine>();
			else Defaults.Clear();
			if (s.Defaults != null) foreach (var i in s.Defaults)
				{
					var _i = new ImportDefaultLine();
					_i.CopyFrom(i);
					Defaults.Add(_i);
				}

			SourceStore.CopyFrom(s.SourceStore);
		}
	}

	[DataContract]
	public class ImportTemplateRef : HierarchicalEntityRef
	{
		public ImportTemplate Obj { get { return (ImportTemplate)Object; } }

		public int StartLine { get { return Obj.StartLine; } set { Obj.StartLine = value; } }

		/// <summary>
		/// Floors before the cast, so 3.7 stores 3 and -1.2 stores -2.
		/// </summary>
		public double StartLineDbl { get { return Obj.StartLine; } set { Obj.StartLine = (int)Math.Floor(value); } }

		/// <summary>
		/// Kept on the wrapper only; unlike the other properties, it is not stored on the template.
		/// </summary>
		private DateTime OrderDate_;

		public DateTime OrderDate
		{
			get
			{
				return OrderDate_;
			}
			set
			{
				OrderDate_ = value;
				if (OnDefaultsChanged != null) OnDefaultsChanged();
			}
		}

		/// <summary>
		/// These six setters replace the template's object and then raise OnDefaultsChanged. The
		/// StartLine, Columns and Defaults setters raise nothing.
		/// </summary>
		public CustomerRef SRCCustomer { get { return Obj.SRCCustomer; } set { Obj.SRCCustomer = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }
		public DeliveryPointRef SRCDeliveryPoint { get { return Obj.SRCDeliveryPoint; } set { Obj.SRCDeliveryPoint = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }
		public AddressInfo SRCADR { get { return Obj.SRCADR; } set { Obj.SRCADR = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }

		public CustomerRef DSTCustomer { get { return Obj.DSTCustomer; } set { Obj.DSTCustomer = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }
		public DeliveryPointRef DSTDeliveryPoint { get { return Obj.DSTDeliveryPoint; } set { Obj.DSTDeliveryPoint = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }
		public AddressInfo DSTADR { get { return Obj.DSTADR; } set { Obj.DSTADR = value; if (OnDefaultsChanged != null) OnDefaultsChanged(); } }

		public List<ImportColumnLine> Columns { get { return Obj.Columns; } set { Obj.Columns = value; } }

		public List<ImportDefaultLine> Defaults { get { return Obj.Defaults; } set { Obj.Defaults = value; } }

		/// <summary>
		/// Held on the wrapper only and not copied into the template.
		/// </summary>
		public FileInfo XLSFile = null;

		/// <summary>
		/// Optional callback, invoked synchronously after OrderDate or any source or destination
		/// setter assigns.
		/// </summary>
		public Action OnDefaultsChanged = null;
	}
}
