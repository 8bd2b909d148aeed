/*
 * One stored line of an import template that links a column Index to an importer name. CopyFrom
 * copies the base fields, then the template, index and importer. Ref creates a single reference
 * object bound to this line; its Importer setter writes through to the line and raises a change
 * notification.
 */
using System;
using System.Runtime.Serialization;
namespace CALTADEX.Data
{
    [DatabaseTable("ImportColumnLines")]
    [DataContract]
    public class ImportColumnLine : GuidDataObj
    {
		[DatabaseField]
		[DataMember]
		public ImportTemplateRef Template = new ImportTemplateRef();	
		
		[DatabaseField]
        [DataMember]
		public int Index;

		[DatabaseField(250)]
        [DataMember]
		public string Importer;

		public override void CopyFrom(DataObj Source)
		{
			base.CopyFrom(Source);
			
			ImportColumnLine t_Source = (ImportColumnLine)Source;
			
			Template.CopyFrom(t_Source.Template);
			Index = t_Source.Index;
            Importer = t_Source.Importer;
		}

        ImportColumnLineRef _Ref;

        public ImportColumnLineRef Ref
        {
            get
            {
                if (_Ref == null)
                {
                    // The reference is created once and cached, so every read of Ref returns the
                    // same instance bound to this line.
                    _Ref = (ImportColumnLineRef)GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
        }
    }

    [DataContract]
    public class ImportColumnLineRef : GuidDataRef
    {
        public ImportColumnLine Obj { get { return (ImportColumnLine)Object; } }

        public string Importer
        {
            get { return Obj.Importer; }
            set
            {
                Obj.Importer = value;
                NotifyPropertyChanged("Importer");
            }
        }
    }
}
