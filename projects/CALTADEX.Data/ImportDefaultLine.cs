/*
 * One stored line of an import template that gives a column Index a fixed Value along with an
 * importer name. It has the same shape as the column line, plus Value. CopyFrom copies the base
 * fields, then the template, index, importer and value. Ref creates one cached reference whose
 * Importer and Value setters write through to this line and raise change notifications.
 */
using System;
using System.Runtime.Serialization;
namespace CALTADEX.Data
{
    [DatabaseTable("ImportDefaultLines")]
    [DataContract]
    public class ImportDefaultLine : GuidDataObj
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

		[DatabaseField(500)]
        [DataMember]
		public string Value;

		public override void CopyFrom(DataObj Source)
		{
			base.CopyFrom(Source);
			
			ImportDefaultLine t_Source = (ImportDefaultLine)Source;
			
			Template.CopyFrom(t_Source.Template);
			Index = t_Source.Index;
            Importer = t_Source.Importer;
            Value = t_Source.Value;
		}

        ImportDefaultLineRef _Ref;

        public ImportDefaultLineRef Ref
        {
            get
            {
                if (_Ref == null)
                {
                    // Built once and cached, so every reader of Ref shares one reference bound to
                    // this line.
                    _Ref = (ImportDefaultLineRef)GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
        }
    }

    [DataContract]
    public class ImportDefaultLineRef : GuidDataRef
    {
        public ImportDefaultLine Obj { get { return (ImportDefaultLine)Object; } }

        public string Importer
        {
            get { return Obj.Importer; }
            set
            {
                Obj.Importer = value;
                NotifyPropertyChanged("Importer");
            }
        }

        public string Value
        {
            get { return Obj.Value; }
            set
            {
                // The value is written to the line before the change notification, so listeners
                // that read Value get the new text.
                Obj.Value = value;
                NotifyPropertyChanged("Value");
            }
        }
    }
}
