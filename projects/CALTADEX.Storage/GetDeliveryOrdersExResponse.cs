using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;
using System.Windows;
using System.Windows.Media;

namespace CALTADEX.Storage
{

    /// <summary>
    /// Paged response for delivery orders; each record carries both load and unload ends of an
    /// order plus display-ready string properties.
    /// </summary>
    [DataContract]
    public class GetDeliveryOrdersExResponse : PagedResponse
    {
        /// <summary>
        /// Returns the typed Records list so paging code can read it without knowing the record
        /// type.
        /// </summary>
        public override IList GetRecords()
        {
            return Records;
        }

        [DataMember]
        public List<DeliveryOrderData> Records = new List<DeliveryOrderData>();
        
        [DataContract]
        public class DeliveryOrderData : IGuidReferenceContainer
        {
            [DataMember] 
            public DeliveryOrderExRef DeliveryOrder { get; set; }
            /// <summary>
            /// Exposes the order reference through IGuidReferenceContainer; it is the same object
            /// as DeliveryOrder, so it is null whenever DeliveryOrder is null.
            /// </summary>
            public GuidDataRef GuidDataRef { get { return DeliveryOrder; } }
             
            [DataMember] 
            public DateTime Date { get; set; }
            [DataMember] 
            public int AutoNumber { get; set; }
            [DataMember] 
            public String ExternalId { get; set; }
                        
            [DataMember] 
            public DeliveryOrderState State { get; set; }
            [DataMember]
            public DeliveryOrderGeoState GeoState { get; set; }

            [DataMember] 
            public double Weight { get; set; }
            [DataMember] 
            public double Volume1 { get; set; }
            [DataMember] 
            public double Volume2 { get; set; }

            [DataMember] 
            public String SRCCustomer { get; set; }
            [DataMember] 
            public String SRCPoint { get; set; }
            [DataMember] 
            public String SRCAdr { get; set; }
            [DataMember] 
            public DateTime SRCStartDate { get; set; }
            [DataMember] 
            public DateTime SRCEndDate { get; set; }
            [DataMember] 
            public DateTime SRCStartTime { get; set; }
            [DataMember] 
            public DateTime SRCEndTime { get; set; }
            /// <summary>
            /// Initialised so a record built on the client never has a null location; the colour
            /// brush below reads IsEmpty on it.
            /// </summary>
            [DataMember]
            public GeoPoint SRCLoc = new GeoPoint();

            [DataMember] 
            public String DSTCustomer { get; set; }
            [DataMember] 
            public String DSTPoint { get; set; }
            [DataMember] 
            public String DSTAdr { get; set; }
            [DataMember] 
            public DateTime DSTStartDate { get; set; }
            [DataMember] 
            public DateTime DSTEndDate { get; set; }
            [DataMember] 
            public DateTime DSTStartTime { get; set; }
            [DataMember] 
            public DateTime DSTEndTime { get; set; }
            [DataMember]
            public GeoPoint DSTLoc = new GeoPoint();

            
            
            /// <summary>
            /// Дата в формате ДД.ММ.ГГГГ
            /// </summary>
            public String DateStr
            {
                get
                {
                    return Date.ToShortDateString();
                }
            }

            /// <summary>
            /// Номер заявки. Если номер = 0, то номер не выводится
            /// </summary>
            public String AutoNumberStr
            {
                get
                {
                    // Zero is treated as "no number" and shown as an empty string rather than "0".
                    if (AutoNumber == 0)
                    {
                        return "";
                    }
                    else
                    {
                        return AutoNumber.ToString();
                    }
                }
            }


            /// <summary>
            /// Окно готовности на погрузку в формате  ДД.ММ.ГГГГ - ДД.ММ.ГГГГ Если даты совпадают, то выводится одна дата
            /// </summary>
            public String SRCWindow
            {
                get
                {
                    // Exact DateTime comparison, so two dates on the same day but with different
                    // times still print as a range.
                    if (SRCStartDate == SRCEndDate)
                    {
                        return SRCStartDate.ToShortDateString();
                    }
                    else
                    {
                        return SRCStartDate.ToShortDateString() + " - " + SRCEndDate.ToShortDateString(); 
                    }
                }
            }

            /// <summary>
            /// Время окна на погрузку в формате ЧЧ:ММ-ЧЧ:ММ
            /// </summary>
            public String SRCDeliveryWindow
            {
                get
                {
                    // HH is the 24-hour clock, so 14:30 prints as "14:30", not "02:30".
                    return SRCStartTime.ToString("HH:mm") + "-" + SRCEndTime.ToString("HH:mm");
                }
            }


            /// <summary>
            /// Окно прибытия на выгрузку в формате  ДД.ММ.ГГГГ-ДД.ММ.ГГГГ
            /// </summary>
            public String DSTWindow
            {
                get
                {
                    // Unlike SRCWindow, this always prints both dates, even when they are equal,
                    // and uses "-" without spaces.
                    return DSTStartDate.ToShortDateString() + "-" + DSTEndDate.ToShortDateString();
                }
            }

            /// <summary>
            /// Время окна на выргузку в формате ЧЧ:ММ-ЧЧ:ММ
            /// </summary>
            public String DSTDeliveryWindow
            {
                get
                {
                    return DSTStartTime.ToString("HH:mm") + "-" + DSTEndTime.ToString("HH:mm");
                }
            }


            /// <summary>
            /// Вес с округлением до второго знака вместе с ведущими пробелами до длины 8. Более длинное значение выводится без пробелов.
            /// </summary>
            public String WeightStr
            {
                get
                {
                    // Eight spaces, enough for any pad this property needs, since the pad is at
                    // most 8 minus the value's length.
                    const String ed = "        ";
                    String res = Weight.ToString("F2");
                    // For example, 12.5 becomes "12.50" (5 chars) and gets 3 leading spaces;
                    // "123456.78" (9 chars) is returned unpadded.
                    if (res.Length >= 8)
                    {
                        return res;
                    }
                    else
                    {
                        // Pads on the left so that right-aligned columns of weights line up in a
                        // fixed-width view.
                        return ed.Substring(0, 8 - res.Length) + res;
                    }
                }
            }

            /// <summary>
            /// Объем с округлением до четвертого знака вместе с ведущими пробелами до длины 9. Более длинное значение выводится без пробелов.
            /// </summary>
            public String Volume1Str
            {
                get
                {
                    // Only eight spaces against a target width of 9; this is enough because "F4"
                    // always gives at least 6 characters ("0.0000"), so the pad is never more than
                    // 3.
                    const String ed = "        ";
                    String res = Volume1.ToString("F4");
                    // For example, 1.5 becomes "1.5000" (6 chars) and gets 3 leading spaces.
                    if (res.Length >= 9)
                    {
                        return res;
                    }
                    else
                    {
                        return ed.Substring(0, 9 - res.Length) + res;
                    }
                }
            }

            /// <summary>
            /// Объем с округлением до четвертого знака вместе с ведущими пробелами до длины 9. Более длинное значение выводится без пробелов.
            /// </summary>
            public String Volume2Str
            {
                get
                {
                    const String ed = "        ";
                    String res = Volume2.ToString("F4");
                    if (res.Length >= 9)
                    {
                        return res;
                    }
                    else
                    {
                        return ed.Substring(0, 9 - res.Length) + res;
                    }
                }
            }

            /// <summary>
            /// Цвет шрифта для адрес-отправителя. Если у адреса нет координат, то возвращается кисть для адреса без координат
            /// </summary>
            public Brush SRCAdrForegroundBrush
            {
                get
                {
                    // Looks the brushes up in application resources at read time, so both keys
                    // must be defined there; a missing key gives null, since the result is cast
                    // with "as".
                    return ((SRCLoc.IsEmpty) ? Application.Current.Resources["AddressWithoutLocationBrush"] : Application.Current.Resources["AddressBrush"]) as Brush;
                }
            }
            
            /// <summary>
            /// Цвет шрифта для адрес-получателя. Если у адреса нет координат, то возвращается кисть для адреса без координат
            /// </summary>
            public Brush DSTAdrForegroundBrush
            {
                get
                {
                    return ( (DSTLoc.IsEmpty) ? Application.Current.Resources["AddressWithoutLocationBrush"] : Application.Current.Resources["AddressBrush"]) as Brush;
                }
            }
        }



    }


}
