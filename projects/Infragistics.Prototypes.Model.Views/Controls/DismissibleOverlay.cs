using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DismissibleOverlay : Infragistics.Prototypes.Model.Views.Controls.Overlay
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "DismissibleOverlay", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay), typeof(Infragistics.Prototypes.Model.Views.Controls.Overlay), null, (t) => new DismissibleOverlay(), LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty DismissOnEscProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "DismissOnEsc", typeof(System.Boolean), (System.Boolean)true, Infragistics.Models.Data.DataPropertyFlags.None);

        public static readonly Infragistics.Models.Data.DataProperty DismissOnClickProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "DismissOnClick", typeof(System.Boolean), (System.Boolean)true, Infragistics.Models.Data.DataPropertyFlags.None);

        private bool _dismissOnEsc;

        private bool _dismissOnClick;

        public static readonly Infragistics.Models.Data.DataAction DismissAction = new Infragistics.Models.Data.DataAction(DataTypeInstance, "Dismiss", System.Type.EmptyTypes, (t, args) =>
        {
            (t as DismissibleOverlay).PerformDismiss();
        });

        private void PerformDismiss()
        {
            var parent = this.ParentElement;
            var parentProp = this.ParentProperty;
            if (!object.ReferenceEquals(parent, null) && !object.ReferenceEquals(parentProp, null))
            {
                var value = parentProp.GetValue(parent);
                var list = value as Infragistics.Models.Data.IDataCollection;
                if (!object.ReferenceEquals(list, null))
                {
                    ((System.Collections.IList)list).Remove(this);
                }
                else if (object.ReferenceEquals(value, this))
                {
                    parentProp.Reset(parent);
                }
            }
        }

        public DismissibleOverlay() : 
                base()
        {
            this.Initialize();
        }

        public void Dismiss()
        {
            Infragistics.Models.Data.DataObjectImpl.Invoke(this, DismissAction, this.PerformDismiss);
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(DismissOnEscProperty);
            collection.Add(DismissOnClickProperty);
            collection.Add(DismissAction);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(DismissOnEscProperty, this._dismissOnEsc);
            writer.WriteBool(DismissOnClickProperty, this._dismissOnClick);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 12:
                    if (object.ReferenceEquals(prop, DismissOnEscProperty))
                    {
                        return this.DismissOnEsc;
                    }

                    break;
                case 14:
                    if (object.ReferenceEquals(prop, DismissOnClickProperty))
                    {
                        return this.DismissOnClick;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 12:
                    if (object.ReferenceEquals(prop, DismissOnEscProperty))
                    {
                        this.DismissOnEsc = ((System.Boolean)(value));
                        return;
                    }

                    break;
                case 14:
                    if (object.ReferenceEquals(prop, DismissOnClickProperty))
                    {
                        this.DismissOnClick = ((System.Boolean)(value));
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.DismissOnEsc = true;
            this.DismissOnClick = true;
        }

        public bool DismissOnEsc
        {
            get
            {
                return this._dismissOnEsc;
            }
            set
            {
                if (this._dismissOnEsc != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, DismissOnEscProperty, value, null, ref this._dismissOnEsc);
                }
            }
        }

        public bool DismissOnClick
        {
            get
            {
                return this._dismissOnClick;
            }
            set
            {
                if (this._dismissOnClick != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, DismissOnClickProperty, value, null, ref this._dismissOnClick);
                }
            }
        }
    }
}
