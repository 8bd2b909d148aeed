/*
 * Holds one row of tab-separated import text and the reference objects that column importers fill
 * in for that row. MakeRows splits raw text into rows and skips blank ones. Expand pads a row to a
 * fixed cell count, and C0–C29 read and write cells by position. CreateData gives the driver,
 * customers, vehicle and order new Guids and adds a loading task and an unloading task to the
 * order. BindDriver and SetDate copy values across and mark the changed fields as imported.
 */
using System;
using System.Collections.Generic;
using CALTADEX.Data;

namespace CALTADEX.Data
{
    /// <summary>
    /// Строка с данными (один ряд)
    /// </summary>
    public class ImportDataRow
    {
        /// <summary>
        /// Индекс строки с данными
        /// </summary>
        public int Index;

        /// <summary>
        /// Данные в строке
        /// </summary>
        public string[] Data;

        /// <summary>
        /// Распарсить строку с данными
        /// </summary>
        public static List<ImportDataRow> MakeRows(string RawData)
        {
            List<ImportDataRow> Rows = new List<ImportDataRow>();
            // Lines are split only on '\n', so CRLF text leaves a trailing '\r' in each line's
            // last cell. A line that holds only '\r' is then dropped by the whitespace test below.
            foreach (string t_Row in RawData.Split('\n'))
            {
                string[] t_Vals = t_Row.Split('\t');
                if (t_Vals.Length == 0) continue;

                // A row is kept once any cell has non-whitespace text. For example, "\t \t" splits
                // into three blank cells and is skipped.
                bool t_IsGood = false;
                foreach (string t_V in t_Vals)
                {
                    if (!(string.IsNullOrWhiteSpace(t_V)))
                    {
                        t_IsGood = true;
                        break;
                    }
                }
                if (!t_IsGood) continue;

                // Each row keeps its own cell count, which can differ from line to line. Index is
                // not set here and stays 0.
                Rows.Add(new ImportDataRow()
                {
                    Data = t_Vals
                });
            }
            return Rows;
        }

        /// <summary>
        /// Расширить до указанного размера
        /// </summary>
        public void Expand(int DataSize)
        {
            // Expand only grows a row. A row already DataSize cells or longer is left untouched,
            // and its cells are not trimmed.
            if (Data.Length >= DataSize) return;
            string[] t_Old = Data;
            Data = new string [DataSize];

            int i = 0;
            for (; i < t_Old.Length; i++)
            {
                // Existing cells are trimmed as they are copied. For example, [" a ", "b"]
                // expanded to 4 gives ["a", "b", "", ""].
                Data[i] = t_Old[i].Trim();
            }
            for (; i < DataSize; i++)
            {
                Data[i] = "";
            }
        }

        /// <summary>
        /// Создать данные заново
        /// </summary>
        public void CreateData()
        {
            // Each reference gets a fresh Guid before its CreateData call, so calling this method
            // again gives the row new identities.
            this.Driver.Id = Guid.NewGuid(); 
            this.Driver.CreateData();

            this.DepartureCustomer.Id = Guid.NewGuid();
            this.DepartureCustomer.CreateData();

            this.ArrivalCustomer.Id = Guid.NewGuid();
            this.ArrivalCustomer.CreateData();

            this.Vehicle.Id = Guid.NewGuid();
            this.Vehicle.CreateData();

            this.DeliveryOrder.Id = Guid.NewGuid();
            this.DeliveryOrder.CreateData();

            // The loading task is added first and the unloading task second. The order of these
            // Add calls fixes their positions in PrimaryTasks.
            DeliveryTask t_Task1 = new DeliveryTask();
            t_Task1.Id = Guid.NewGuid();
            t_Task1.Type.CopyFrom(DeliveryTaskType.GetLoadingTaskType());
            // Marks the Type field on the task's reference as imported, after it has been copied
            // from the loading task type.
            t_Task1.Ref.MarkFieldAsImported("Type");
            t_Task1.DeliveryPoint.Id = Guid.NewGuid();
            t_Task1.DeliveryPoint.CreateData();
            this.DeliveryOrder.PrimaryTasks.Add(t_Task1);
            this.DeliveryOrder.DepartureTask.MarkFieldAsImported("Order");
            this.DeliveryOrder.MarkFieldAsImported("PrimaryTask");

            DeliveryTask t_Task2 = new DeliveryTask();
            t_Task2.Id = Guid.NewGuid();
            t_Task2.Type.CopyFrom(DeliveryTaskType.GetUnloadingTaskType());
            t_Task2.Ref.MarkFieldAsImported("Type");
            t_Task2.DeliveryPoint.Id = Guid.NewGuid();
            t_Task2.DeliveryPoint.CreateData();
            this.DeliveryOrder.PrimaryTasks.Add(t_Task2);
            this.DeliveryOrder.ArrivalTask.MarkFieldAsImported("Order");
            this.DeliveryOrder.MarkFieldAsImported("SecondaryTask");
        }

        /// <summary>
        /// Импортировать данные
        /// </summary>
        public void Import(ColumnImporter[] Importers, int ImportersCount)
        {
            // Calls CreateData on each reference, including VehicleType, but assigns no new Guids,
            // unlike CreateData of this row.
            this.Driver.CreateData();
            this.DepartureCustomer.CreateData();
            this.ArrivalCustomer.CreateData();
            this.VehicleType.CreateData();
            this.Vehicle.CreateData();
            this.DeliveryOrder.CreateData();
        }

        /// <summary>
        /// Установить связь водителя с машиной
        /// </summary>
        public void BindDriver()
        {
            // CopyFrom copies the driver as it is at this call. The driver columns must therefore
            // be imported before this call for the vehicle to carry them.
            this.Vehicle.Driver.CopyFrom(this.Driver);
            this.Vehicle.MarkFieldAsImported("Driver");
        }

        /// <summary>
        /// Установить связи заказчиков
        /// </summary>
        public void BindCustomer()
        {
        }

        /// <summary>
        /// Установить связь машинного заказа
        /// </summary>
        public void BindVehicle()
        {
        }

        /// <summary>
        /// Установить связь заказа
        /// </summary>
        public void BindDeliveryOrder()
        {
        }

        /// <summary>
        /// Задать дату для импорта
        /// </summary>
        public void SetDate(DateTime ImportDate)
        {
            // ToShortDateString uses the current culture's format, so the stored text depends on
            // the machine's regional settings. The source and destination time fields are marked
            // as imported together with the date.
            this.DeliveryOrder.DateStr = ImportDate.ToShortDateString();
            this.DeliveryOrder.MarkFieldAsImported("Date");
            this.DeliveryOrder.MarkFieldAsImported("SRCIsNull");
            this.DeliveryOrder.MarkFieldAsImported("SRCStartTime");
            this.DeliveryOrder.MarkFieldAsImported("SRCEndTime");
            this.DeliveryOrder.MarkFieldAsImported("DSTIsNull");
            this.DeliveryOrder.MarkFieldAsImported("DSTStartTime");
            this.DeliveryOrder.MarkFieldAsImported("DSTEndTime");
        }

        /// <summary>
        /// Навязать источник всем точкам загрузки
        /// </summary>
        public void SetSourceStore(StoreRef SourceStore)
        {
        }

        /// <summary>
        /// C0 to C29 read and write Data by fixed index. Reading a column past Data's length
        /// throws, so call Expand(30) before using the higher columns.
        /// </summary>
        public string C0 
        {
            get { return Data[ 0]; }
            set { Data [ 0] = value; }
        }
        public string C1
        {
            get { return Data[ 1]; }
            set { Data [ 1] = value; }
        }
        public string C2
        {
            get { return Data[ 2]; }
            set { Data [ 2] = value; }
        }
        public string C3
        {
            get { return Data[ 3]; }
            set { Data [ 3] = value; }
        }
        public string C4
        {
            get { return Data[ 4]; }
            set { Data [ 4] = value; }
        }
        public string C5
        {
            get { return Data[ 5]; }
            set { Data [ 5] = value; }
        }
        public string C6
        {
            get { return Data[ 6]; }
            set { Data [ 6] = value; }
        }
        public string C7
        {
            get { return Data[ 7]; }
            set { Data [ 7] = value; }
        }
        public string C8
        {
            get { return Data[ 8]; }
            set { Data [ 8] = value; }
        }
        public string C9
        {
            get { return Data[ 9]; }
            set { Data [ 9] = value; }
        }
        public string C10
        {
            get { return Data[10]; }
            set { Data [10] = value; }
        }
        public string C11
        {
            get { return Data[11]; }
            set { Data [11] = value; }
        }
        public string C12
        {
            get { return Data[12]; }
            set { Data [12] = value; }
        }
        public string C13
        {
            get { return Data[13]; }
            set { Data [13] = value; }
        }
        public string C14
        {
            get { return Data[14]; }
            set { Data [14] = value; }
        }
        public string C15
        {
            get { return Data[15]; }
            set { Data [15] = value; }
        }
        public string C16
        {
            get { return Data[16]; }
            set { Data [16] = value; }
        }
        public string C17
        {
            get { return Data[17]; }
            set { Data [17] = value; }
        }
        public string C18
        {
            get { return Data[18]; }
            set { Data [18] = value; }
        }
        public string C19
        {
            get { return Data[19]; }
            set { Data [19] = value; }
        }
        public string C20
        {
            get { return Data[20]; }
            set { Data [20] = value; }
        }
        public string C21
        {
            get { return Data[21]; }
            set { Data [21] = value; }
        }
        public string C22
        {
            get { return Data[22]; }
            set { Data [22] = value; }
        }
        public string C23
        {
            get { return Data[23]; }
            set { Data [23] = value; }
        }
        public string C24
        {
            get { return Data[24]; }
            set { Data [24] = value; }
        }
        public string C25
        {
            get { return Data[25]; }
            set { Data [25] = value; }
        }
        public string C26
        {
            get { return Data[26]; }
            set { Data [26] = value; }
        }
        public string C27
        {
            get { return Data[27]; }
            set { Data [27] = value; }
        }
        public string C28
        {
            get { return Data[28]; }
            set { Data [28] = value; }
        }
        public string C29
        {
            get { return Data[29]; }
            set { Data [29] = value; }
        }
        
        /// <summary>
        /// Перевозчик наемный
        /// </summary>
        public DriverRef Driver = new DriverRef();

        /// <summary>
        /// Importers write into these customer references. For example, the arrival customer
        /// importer sets ArrivalCustomer.Name, and the reference importer copies ArrivalCustomer
        /// into the arrival task.
        /// </summary>
        public CustomerRef DepartureCustomer = new CustomerRef();
        public CustomerRef ArrivalCustomer = new CustomerRef();

        /// <summary>
        /// Only Import calls CreateData on this reference; CreateData of this row does not touch
        /// it.
        /// </summary>
        public VehicleTypeRef VehicleType = new VehicleTypeRef();

        /// <summary>
        /// Машина
        /// </summary>
        public VehicleRef Vehicle = new VehicleRef();        

        /// <summary>
        /// The order whose departure and arrival tasks the importers and SetDate fill in and mark
        /// as imported.
        /// </summary>
        public DeliveryOrderExRef DeliveryOrder = new DeliveryOrderExRef();       
    }
}
