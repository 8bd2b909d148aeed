using System;

using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Prototypes.Model.Design;
using System.Windows.Media;
using Infragistics.Prototypes.IOS.Model.Editors;

namespace Infragistics.Prototypes.IOS.Model
{
#region Controls

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ScopeBar : Infragistics.Prototypes.Model.Views.CompositeControl
    {
    
        #region  Constructors

        public ScopeBar()
        {
            OnInitialized();
        }

        private void OnInitialized()
        {
            Toolbar1 = new Toolbar() { Background = System.Windows.Media.Color.FromArgb(255, 107, 135, 176) };
            Toolbar2 = new Toolbar() { Background = System.Windows.Media.Color.FromArgb(255, 107, 135, 176) };
            SearchBar = new SearchBar();
            CancelButton = new ActionButton();
            SegmentedControl = new SegmentedControl();
            _segmentedControl.Container.AddItem(SR.From, true);
            _segmentedControl.Container.AddItem(SR.To, false);
            _segmentedControl.Container.AddItem(SR.Subject, false);
            _segmentedControl.Container.AddItem(SR.All, false);
        }

        #endregion // Constructors

        #region Child Object Storage

        private Toolbar _toolbar1;
        private Toolbar _toolbar2;
        private SearchBar _searchBar;
        private ActionButton _cancelButton;
        private SegmentedControl _segmentedControl;

        #endregion // Child Object Storage

        #region Property Metadata

        public static readonly new Infragistics.Models.Data.DataType DataTypeInstance;

		public static readonly Infragistics.Models.Data.DataProperty Toolbar1Property;

		public static readonly Infragistics.Models.Data.DataProperty Toolbar2Property;

		public static readonly Infragistics.Models.Data.DataProperty SearchBarProperty;

		public static readonly Infragistics.Models.Data.DataProperty CancelButtonProperty;

		public static readonly Infragistics.Models.Data.DataProperty SegmentedControlProperty;
        #endregion // Property Metadata

        #region Data Type

        static ScopeBar()
        {
            DataTypeInstance =
				new Infragistics.Models.Data.DataType(
                    "Infragistics.Prototypes.IOS.Model",
                    "ScopeBar",
					 Infragistics.Models.Data.DataTypeKind.Class,
					 typeof(ScopeBar),
					typeof(Infragistics.Prototypes.Model.Views.CompositeControl),
					null,
					(t) => new ScopeBar(),
					LoadTypeMembers,
					null
					);

			Toolbar1Property =
				DataProperty.Create(
				DataTypeInstance, "Toolbar1",
					typeof(Infragistics.Prototypes.IOS.Model.Toolbar), null,
					 (DataPropertyFlags)(((int)(
					 DataPropertyFlags.ReadWrite | 
					 DataPropertyFlags.None | 
					 DataPropertyFlags.None))))
				;

			Toolbar2Property =
				DataProperty.Create(
				DataTypeInstance, "Toolbar2",
					typeof(Infragistics.Prototypes.IOS.Model.Toolbar), null,
					 (DataPropertyFlags)(((int)(
					 DataPropertyFlags.ReadWrite | 
					 DataPropertyFlags.None | 
					 DataPropertyFlags.None))))
				;

			SearchBarProperty =
				DataProperty.Create(
				DataTypeInstance, "SearchBar",
					typeof(Infragistics.Prototypes.IOS.Model.SearchBar), null,
					 (DataPropertyFlags)(((int)(
					 DataPropertyFlags.ReadWrite | 
					 DataPropertyFlags.None | 
					 DataPropertyFlags.None))))
				;

			CancelButtonProperty =
				DataProperty.Create(
				DataTypeInstance, "CancelButton",
					typeof(Infragistics.Prototypes.IOS.Model.ActionButton), null,
					 (DataPropertyFlags)(((int)(
					 DataPropertyFlags.ReadWrite | 
					 DataPropertyFlags.None | 
					 DataPropertyFlags.None))))
				;

			SegmentedControlProperty =
				DataProperty.Create(
				DataTypeInstance, "SegmentedControl",
					typeof(Infragistics.Prototypes.IOS.Model.SegmentedControl), null,
					 (DataPropertyFlags)(((int)(
					 DataPropertyFlags.ReadWrite | 
					 DataPropertyFlags.None | 
					 DataPropertyFlags.None))))
				;
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
					Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata designMetadata2 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
				{
									Width = 320d,
					Height = 390d,
					Index = 1,
					Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Navigation,
					
					ControlName = SR.ScopeBar,
					
					
					ImageResource = "IOSSegmentedControlImage",
					DisplayInToolbox = false,
																				};
					Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata2);
		}

		private static void LoadTypeMembers(
			Infragistics.Models.Data.DataType type,
			Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(Toolbar1Property);
			collection.Add(Toolbar2Property);
			collection.Add(SearchBarProperty);
			collection.Add(CancelButtonProperty);
			collection.Add(SegmentedControlProperty);
		}
		
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
        
#region  Writing Values to Serializer

		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			base.WriteValues(writer);
		}

		
#endregion  // Writing Values to Serializer

#region Getting Values

protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 8:
                    if ( prop ==  Toolbar1Property)
			            return Toolbar1;
                    else if ( prop ==  Toolbar2Property)
			            return Toolbar2;
                    return base.GetValue(prop, createDefaultInstance);
				case 9:
                    if ( prop ==  SearchBarProperty)
			            return _searchBar;
                    return base.GetValue(prop, createDefaultInstance);
				case 12:
                    if ( prop ==  CancelButtonProperty)
			            return CancelButton;
                    return base.GetValue(prop, createDefaultInstance);
				case 16:
                    if ( prop ==  SegmentedControlProperty)
			            return _segmentedControl;
                    return base.GetValue(prop, createDefaultInstance);
			}
			return base.GetValue(prop, createDefaultInstance);
		}
        #endregion // Getting Values

        #region Setting Values

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 8:
                    if ( prop ==  Toolbar1Property)
                        Toolbar1 = (Toolbar)value;
                    else if ( prop ==  Toolbar2Property)
                        Toolbar2 = (Toolbar)value;
                    else
                        base.SetValue(prop, value);
                        break;
				case 9:
                    if ( prop ==  SearchBarProperty)
                        SearchBar = (SearchBar)value;
                    else
                        base.SetValue(prop, value);
                        break;
				case 12:
                    if ( prop ==  CancelButtonProperty)
                        CancelButton = (ActionButton)value;
                    else
                        base.SetValue(prop, value);
                        break;
				case 16:
                    if ( prop ==  SegmentedControlProperty)
                        SegmentedControl = (SegmentedControl)value;
                    else
                        base.SetValue(prop, value);
                        break;
				default:
					base.SetValue(prop, value);
					break;
			}
		}

        #endregion // Setting Values
	
        #endregion // Type Metadata
        #region Properties
			
			public Toolbar Toolbar1
			{
				get
				{
					return _toolbar1;
				}
				set
				{
					if (_toolbar1 != value)
					{
						Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Toolbar>(this, Toolbar1Property, value,null, ref _toolbar1);
					}
				}
			}
		
			public Toolbar Toolbar2
			{
				get
				{
					return _toolbar2;
				}
				set
				{
					if (_toolbar2 != value)
					{
						Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Toolbar>(this, Toolbar2Property, value,null, ref _toolbar2);
					}
				}
			}
		
			public SearchBar SearchBar
			{
				get
				{
					return _searchBar;
				}
				set
				{
					if (_searchBar != value)
					{
						Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<SearchBar>(this, SearchBarProperty, value,null, ref _searchBar);
					}
				}
			}
		
			public ActionButton CancelButton
			{
				get
				{
					return _cancelButton;
				}
				set
				{
					if (_cancelButton != value)
					{
						Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<ActionButton>(this, CancelButtonProperty, value,null, ref _cancelButton);
					}
				}
			}
		
			public SegmentedControl SegmentedControl
			{
				get
				{
					return _segmentedControl;
				}
				set
				{
					if (_segmentedControl != value)
					{
						Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<SegmentedControl>(this, SegmentedControlProperty, value,null, ref _segmentedControl);
					}
				}
			}
		#endregion // Properties
}
    #endregion // Controls


}
