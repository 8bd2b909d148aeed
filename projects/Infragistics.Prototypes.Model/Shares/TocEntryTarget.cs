using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
#pragma warning disable 0109

namespace Infragistics.Prototypes.Model.Shares
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TocEntryTarget : DataObject 
    {
        // ===========================================================
        #region Constructors / Initializers

        public TocEntryTarget()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(TocEntryTarget.ProjectProperty);
            collection.Add(TocEntryTarget.ScreenProperty);
            collection.Add(TocEntryTarget.StateProperty);
        }

        private void Initialize()
        {
            this.Project = String.Empty;
            this.State = String.Empty;
        }

        #endregion //Constructors / Initializers

        #region Base Class Overrides

        public override DataType GetDataType()
        {
            return TocEntryTarget.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TocEntryTarget.ProjectProperty, this._project);
            writer.WriteObject(TocEntryTarget.ScreenProperty, this._screen);
            writer.WriteString(TocEntryTarget.StateProperty, this._state);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == TocEntryTarget.StateProperty)
                    {
                        return this.State;
                    }
                    break;
                case 6:
                    if (prop == TocEntryTarget.ScreenProperty)
                    {
                        return this.Screen;
                    }
                    break;
                case 7:
                    if (prop == TocEntryTarget.ProjectProperty)
                    {
                        return this.Project;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == TocEntryTarget.StateProperty)
                    {
                        this.State = (String)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == TocEntryTarget.ScreenProperty)
                    {
                        this.Screen = (DocRef)value;
                        return;
                    }
                    break;
                case 7:
                    if (prop == TocEntryTarget.ProjectProperty)
                    {
                        this.Project = (String)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion //Base Class Overrides

        #region Data Type



        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Shares", "TocEntryTarget", DataTypeKind.CompositeType, typeof(TocEntryTarget), typeof(DataObject), null, t => new TocEntryTarget(), (t, c) => LoadTypeMembers(t, c), null);


        #endregion //Data Type

        #region Properties





        public static readonly DataProperty ProjectProperty = DataProperty.Create(TocEntryTarget.DataTypeInstance, "Project", typeof(String), String.Empty, DataPropertyFlags.None);

        private String _project;

        public String Project
        {
            get
            {
                return this._project;
            }
            set
            {
                if (this._project != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Project");
                    DataObjectImpl.SetValue(this, TocEntryTarget.ProjectProperty, value, null, ref this._project);
                    return;
                }
            }
        }





        public static readonly DataProperty ScreenProperty = DataProperty.Create(TocEntryTarget.DataTypeInstance, "Screen", DocRefDataType.Instance, null, DataPropertyFlags.None);

        private DocRef _screen;

        public DocRef Screen
        {
            get
            {
                return this._screen;
            }
            set
            {
                if (this._screen != value)
                {
                    DataObjectImpl.SetValue(this, TocEntryTarget.ScreenProperty, value, null, ref this._screen);
                    return;
                }
            }
        }





        public static readonly DataProperty StateProperty = DataProperty.Create(TocEntryTarget.DataTypeInstance, "State", typeof(String), String.Empty, DataPropertyFlags.None);

        private String _state;

        public String State
        {
            get
            {
                return this._state;
            }
            set
            {
                if (this._state != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "State");
                    DataObjectImpl.SetValue(this, TocEntryTarget.StateProperty, value, null, ref this._state);
                    return;
                }
            }
        }




        #endregion //Properties
    }
}
