/*
 * Holds one address: the raw string, its parts (region, city, street, house, building), a GeoPoint
 * and two geocoding flags. Attributes expose the members to DataContract serialization, to storage
 * with column lengths (250 or 50), and to display labels. Several values are computed from the
 * stored members and never stored themselves: FullHouseNumber, GeoState, AddressBrush and IsEmpty.
 * CopyFrom copies from another instance member by member. MarkAsImported passes each stored name,
 * with a caller-supplied prefix, to a DataRef.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace CALTADEX.Data
{
    /// <summary>
    /// Представляет информацию об адресе для хранения в структуре данных или передачи
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddressInfo
    {
        /// <summary>
        /// Исходная строка адреса
        /// </summary>
        [DataMember]
        [DatabaseField(250)]
        [Display(Name = "Адрес:", Description = "Адрес")]
        public string Raw
        {
            get { return _Raw; }
            set
            {
                // No change notification follows, so this comparison only skips assigning the same
                // value again. Strings are compared by content, so "Москва" replacing an equal
                // "Москва" does nothing.
                if (value != _Raw)
                {
                    _Raw = value;
                }
            }
        }

        /// <summary>
        /// Исходная строка адреса
        /// </summary>
        string _Raw;

        ///<summary>
        ///Строка адреса до преобразования
        ///</summary>
        [DatabaseField(250)]
        [Display(Name = "Адрес:", Description = "Адрес")]
        [DataMember]

        public string OriginalRaw
        {
            get { return _OriginalRaw; }
            set
            {
                if (value != _OriginalRaw)
                {
                    _OriginalRaw = value;
                }
            }
        }

        ///<summary>
        ///Строка адреса до преобразования
        ///</summary>
        string _OriginalRaw;
        /// <summary>
        /// Регион
        /// </summary>
        [Display(Name = "Регион:", Description = "Регион")]
        [DataMember]
        [DatabaseField(250)]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (value != _Region)
                {
                    _Region = value;
                }
            }
        }

        /// <summary>
        /// Регион
        /// </summary>
        string _Region;
        /// <summary>
        /// Населенный пункт
        /// </summary>
        [DatabaseField(250)]
        [Display(Name = "Населенный пункт:", Description = "Населенный пункт")]
        [DataMember]
        public string City
        {
            get { return _City; }
            set
            {
                if (value != _City)
                {
                    _City = value;
                }
            }
        }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        string _City;

        /// <summary>
        /// Улица
        /// </summary>
        [DatabaseField(250)]
        [DataMember]
        [Display(Name = "Улица:", Description = "Улица")]
        public string Street
        {
            get { return _Street; }
            set
            {
                if (value != _Street)
                {
                    _Street = value;
                }
            }
        }

        /// <summary>
        /// Улица
        /// </summary>
        string _Street;
        /// <summary>
        /// Дом
        /// </summary>
        [DatabaseField(50)]
        [Display(Name = "Дом:", Description = "Дом")]
        [DataMember]
        public string House
        {
            get { return _House; }
            set
            {
                if (value != _House)
                {
                    _House = value;
                }
            }
        }

        /// <summary>
        /// Дом
        /// </summary>
        string _House;
        /// <summary>
        /// Корпус дома
        /// </summary>
        [DataMember]
        [Display(Name = "Корпус:", Description = "Корпус")]
        [DatabaseField(50)]
        public string Building
        {
            get { return _Building; }
            set
            {
                if (value != _Building)
                {
                    _Building = value;
                }
            }
        }

        /// <summary>
        /// Корпус дома
        /// </summary>
        string _Building;

        /// <summary>
        /// Возвращает номер дома с уточнением строения
        /// </summary>
        public string FullHouseNumber
        {
            get
            {
                // Building adds a " к" suffix only when it holds something other than whitespace.
                // House "12" with Building "3" gives "12 к3". With Building "" or null it gives
                // "12". If House is null, the result is null.
                if (String.IsNullOrWhiteSpace(Building)) return House;
                else return House + " к" + Building;
            }
        }

        /// <summary>
        /// Координаты
        /// </summary>
        [Display(Name = "Координаты:", Description = "Координаты")]
        [DataMember]
        [DatabaseField]
        public GeoPoint Location = new GeoPoint();

        /// <summary>
        /// Флаг ручного задания координат
        /// </summary> 
        [DatabaseField]
        [DataMember]
        public bool LocSetManually = false;

        /// <summary>
        /// Приблизительные координаты
        /// </summary>
        [DataMember]
        [DatabaseField]
        public bool FuzzyGeocoded = false;

        /// <summary>
        /// Тип состояния определения местоположения
        /// </summary>
        public DeliveryOrderGeoState GeoState
        {
            get
            {
                // The checks run in a fixed order. Missing coordinates come first and always mean
                // NotGeocoded. Next, a manual flag makes the point FullyGeocoded even if
                // FuzzyGeocoded is also set. Only after that does a fuzzy point count as
                // NotGeocoded, which is the same result as having no coordinates.
                if (Location.IsEmpty) return DeliveryOrderGeoState.NotGeocoded;
                if (LocSetManually) return DeliveryOrderGeoState.FullyGeocoded;
                if (FuzzyGeocoded) return DeliveryOrderGeoState.NotGeocoded;
                else return DeliveryOrderGeoState.FullyGeocoded;
            }
        }

        /// <summary>
        /// Кисть адреса, пустых координат не имеет или имеет
        /// </summary>
        public System.Windows.Media.Brush AddressBrush
        {
            get
            {
                // The choice depends only on whether Location is empty. Neither flag is considered
                // here, so a fuzzy point still gets the normal brush.
                if (Location.IsEmpty)
                {
                    // This reads the brush from the running WPF application's resources by key.
                    // Application.Current must exist, so calling this outside a WPF application
                    // fails. The "as" cast gives null when the resource is not a Brush.
                    return System.Windows.Application.Current.Resources["AddressWithoutLocationBrush"] as System.Windows.Media.Brush;
                }
                else
                {
                    return System.Windows.Application.Current.Resources["AddressBrush"] as System.Windows.Media.Brush;
                }
            }
        }

        /// <summary>
        /// Копирует адрес из другого объекта
        /// </summary>
        public void CopyFrom(AddressInfo Source)
        {
            // Source must not be null. The strings and flags are assigned directly. Location is
            // updated through its own CopyFrom instead of being reassigned, so this object keeps
            // its existing GeoPoint instance.
            Raw = Source.Raw;
            Region = Source.Region;
            City = Source.City;
            Street = Source.Street;
            House = Source.House;
            Building = Source.Building;
            Location.CopyFrom(Source.Location);
            LocSetManually = Source.LocSetManually;
            FuzzyGeocoded = Source.FuzzyGeocoded;
        }

        /// <summary>
        /// Пуст ли адрес
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Only Raw decides emptiness. The parts and coordinates are ignored, so an address
                // with Raw " " and a City value still counts as empty.
                return string.IsNullOrWhiteSpace(Raw);
            }
        }

        /// <summary>
        /// Пометить поля адреса как полученные при синхронизации
        /// </summary>
        public void MarkAsImported(DataRef Ref, string Field)
        {
            // Every name is the prefix plus a member name. For example, Field "ADR" gives "ADRRaw"
            // and "ADRCity". A newly stored member is marked only if it gets its own line here.
            Ref.MarkFieldAsImported(Field + "IsNull"); // метка IsEmpty
            Ref.MarkFieldAsImported(Field + "Raw");

            Ref.MarkFieldAsImported(Field + "OriginalRaw");
            Ref.MarkFieldAsImported(Field + "FuzzyGeocoded");

            Ref.MarkFieldAsImported(Field + "Region");
            Ref.MarkFieldAsImported(Field + "City");
            Ref.MarkFieldAsImported(Field + "Street");
            Ref.MarkFieldAsImported(Field + "House");
            Ref.MarkFieldAsImported(Field + "Building");

            // Location is marked as three names, an IsNull marker plus Lat and Lon, rather than
            // one name. This matches the two IsNull markers and separate coordinates used for the
            // address itself.
            Ref.MarkFieldAsImported(Field + "LocationIsNull"); // пометка IsEmpty
            Ref.MarkFieldAsImported(Field + "LocationLat");
            Ref.MarkFieldAsImported(Field + "LocationLon");
            Ref.MarkFieldAsImported(Field + "LocSetManually");
        }
    }
}
