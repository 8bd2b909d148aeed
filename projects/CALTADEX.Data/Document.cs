/*
 * Defines a dated, numbered document object and its reference. Document adds Date and an
 * AutoNumber whose database field carries the Serial property, copying both after the GuidDataObj
 * chain. DocumentRef reaches the Document through DataRef.Object and exposes the date, a
 * short-date text form, the number as text and a display name joining number and date.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    [Serializable]
    public class Document : GuidDataObj
    {
        [DataMember]
        [DatabaseField]
        public DateTime Date;

        [DataMember]
        [DatabaseField(DatabaseField.Properties.Serial)]
        public int AutoNumber;
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (Document)Source;
            Date = s.Date;
            AutoNumber = s.AutoNumber;
        }
    }
    [DataContract]
    [Serializable]
    public class DocumentRef : GuidDataRef
    {
        /// <summary>
        /// Null when the ref has no Data and the cache has no entry, in which case every property
        /// below throws NullReferenceException.
        /// </summary>
        public Document Doc
        {
            get
            {
                return (Document)Object;
            }
        }
        [System.ComponentModel.DataAnnotations.Display(Name="Дата:", Description="Дата документа")]
        public DateTime Date
        {
            get
            {
                return Doc.Date;
            }
            set
            {
                Doc.Date = value;
            }
        }
        [System.ComponentModel.DataAnnotations.Display(Name="Дата:", Description="Дата документа")]
        public String DateStr
        {
            get
            {
                // Formats with the current culture's short date pattern and drops the time part.
                return Doc.Date.ToShortDateString();
            }
            set
            {
                // DateTime.Parse uses the current culture and throws FormatException on unreadable
                // text; a date-only string sets the time to midnight.
                Doc.Date = DateTime.Parse(value);
            }
        }
        [System.ComponentModel.DataAnnotations.Display(Name="Номер:", Description="Номер документа")]
        public String AutoNumber
        {
            get
            {
                return Doc.AutoNumber.ToString();
            }
            // Assignments are ignored, so the number stays as loaded.
            set
            {
            }
        }
        public override string PublicName
        {
            get
            {
                // Example: AutoNumber 15 gives "15 от " followed by Date.ToString(), which
                // includes the time.
                return Doc.AutoNumber.ToString() + " от " + Doc.Date.ToString();
            }
            set
            {
            }
        }
        public override string ToString()
        {
            if (Object == null) return base.ToString();
            return PublicName;
        }
    }
}
