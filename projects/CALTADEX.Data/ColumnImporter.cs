using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    /// <summary>
    /// Импортер значений колонок
    /// </summary>
    [DataContract]
    public class ColumnImporter
    {
        /// <summary>
        /// Установленное значение, на случай если оно жёстко прописано в выделенную колонку
        /// </summary>
        [DataMember]
        public string Value;

        /// <summary>
        /// Подготовить строку
        /// </summary>
        public virtual string Prepare(string Str)
        {
            // The base class passes the string through unchanged.
            return Str;
        }

        /// <summary>
        /// Установить значение
        /// </summary>
        public virtual void Set(ImportDataRow Row, string Str)
        {
        }

        /// <summary>
        /// Скопировать настройки и данные из объекта
        /// </summary>
        public virtual void CopyFrom(ColumnImporter Source)
        {
        }

        /// <summary>
        /// Создать новый объект
        /// </summary>
        public ColumnImporter NewObj()
        {
            // The new object is of the same subtype; it needs a constructor without parameters.
            return (ColumnImporter)Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// Получить идентификатор меппинга
        /// </summary>
        public string Id
        {
            get
            {
                // The short type name holds no namespace, so Replace does nothing; Id is simply
                // the class name, which is the name Create expects.
                return this.GetType().Name.Replace("CALTADEX.Data.", "");
            }
        }

        /// <summary>
        /// Создать меппинг
        /// </summary>
        public static ColumnImporter Create(string Id)
        {
            if (string.IsNullOrWhiteSpace(Id)) return null;
            Type t_TypeObj;
            try
            {
                // The type is looked up only in the CALTADEX.Data namespace. An unknown name gives
                // a null type, and CreateInstance throws on it, so null is returned.
                t_TypeObj = Type.GetType("CALTADEX.Data." + Id);
                return (ColumnImporter)Activator.CreateInstance(t_TypeObj);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Выполнить парсинг даты
        /// </summary>
        public DateTime ParseDate(string Str)
        {
            if (string.IsNullOrWhiteSpace(Str)) return DateTime.MinValue;
            // DateTime.Parse uses the current culture and throws on bad text; an empty cell gives
            // MinValue.
            return DateTime.Parse(Str);
        }

        /// <summary>
        /// Выполнить парсинг времени
        /// </summary>
        public DateTime ParseTime(string Str)
        {
            if (string.IsNullOrWhiteSpace(Str)) return DateTime.MinValue;
            return DateTime.Parse(Str);
        }

        /// <summary>
        /// Выполнить парсинг числа
        /// </summary>
        public double ParseDouble(string Str)
        {
            if (string.IsNullOrWhiteSpace(Str)) return 0;
            // Commas become dots, so both "1,5" and "1.5" give 1.5. Digit groups like "1,234.5"
            // then fail to parse.
            return double.Parse(Str.Replace(',','.'), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Строка водителя
    /// </summary>
    [DataContract]
    public class DriverImporter : ColumnImporter
    {
        /// <summary>
        /// Установить значение
        /// </summary>
        public override void Set(ImportDataRow Row, string Str)
        {
            // With exactly three parts split on dots, they go to last name, first name and
            // patronymic in that order.
            string[] t_Fio = Str.Split('.');
            if (t_Fio.Length == 3)
            {
                Row.Driver.PD.LastNameChecked = t_Fio[0].Trim();
                Row.Driver.PD.FirstName = t_Fio[1].Trim();
                Row.Driver.PD.Patronymic = t_Fio[2].Trim();

                Row.Driver.MarkFieldAsImported("PDIsNull");
                Row.Driver.MarkFieldAsImported("PDFirstName");
                Row.Driver.MarkFieldAsImported("PDLastName");
                Row.Driver.MarkFieldAsImported("PDPatronymic");
            }
            else
            {
                // Any other count of parts puts the whole string, untrimmed, into the last name.
                Row.Driver.PD.LastNameChecked = Str;

                Row.Driver.MarkFieldAsImported("PDIsNull");
                Row.Driver.MarkFieldAsImported("PDLastName");
            }
            Row.Driver.MarkFieldAsImported("Name");
        }
    }

    /// <summary>
    /// Импортер адреса прибытия
    /// </summary>
    [DataContract]
    public class ArrivalAddressImporter : ColumnImporter
    {
        /// <summary>
        /// Установить значение
        /// </summary>
        public override void Set(ImportDataRow Row, string Str)
        {
            Row.DeliveryOrder.ArrivalTask.ADR.Raw = Str;
            Row.DeliveryOrder.ArrivalTask.ADR.OriginalRaw = Str;

            Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRIsNull");
            Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRRaw");
            Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADROriginalRaw");
        }
    }

    /// <summary>
    /// Импортер заказчика прибытия
    /// </summary>
    [DataContract]
    public class ArrivalCustomerImporter : ColumnImporter
    {
        /// <summary>
        /// Установить значение
        /// </summary>
        public override void Set(ImportDataRow Row, string Str)
        {
            Row.ArrivalCustomer.Name = Str;
            Row.ArrivalCustomer.MarkFieldAsImported("Name");
        }
    }

    /// <summary>
    /// Импортер заказчика прибытия
    /// </summary>
    [DataContract]
    public class ArrivalCustomerRefImporter : ColumnImporter
    {
        /// <summary>
        /// Установить значение
        /// </summary>
        public override void Set(ImportDataRow Row, string Str)
        {
                // Throws FormatException if the cell is not a GUID.
                Row.ArrivalCustomer.Id = Guid.Parse(Str);

                // The customer must get its Id before it is copied into the arrival task.
                Row.DeliveryOrder.ArrivalTask.Customer.CopyFrom(Row.ArrivalCustomer);
                Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("Customer");
        }
    }

    /// <summary>
    /// Импортер даты дизапазона загрузки
    /// </summary>
    [DataContract]
    public class ArrivalDateFromImporter : ColumnImporter
    {
        /// <summary>
        /// Установить значение
        /// </summary>
        public override void Set(ImportDataRow Row, string Str)
        {
            // An empty cell gives DateTime.MinValue as the start date.
            Row.DeliveryOrder.ArrivalTask.StartDate = ParseDate(Str);
            Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("StartDate");
        }
    }
}
