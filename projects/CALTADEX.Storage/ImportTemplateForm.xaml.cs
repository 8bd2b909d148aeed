/*
 * Turns a spreadsheet into order-import requests, one grid row at a time, in a two-step wizard.
 * The first worksheet of an Excel file is read on a background thread into a grid, and the user
 * binds an importer to each grid column and fills default values. The column bindings and defaults
 * are restored from the template in DataContext when the page loads, and a save callback writes
 * them back. Step 2 checks the column bindings, and step 3 shows, for three importers, whether a
 * column or a default supplies their value. The import itself is a chain of requests: each
 * response callback updates CurrentImportLine, ImportErrors and the three order counters, then
 * sends the next row until the grid is exhausted.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;
using Infragistics.Collections;
using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;
using System.Collections.Generic;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.CalcEngine;
using System.IO;
using CALTADEX.Router;
using Infragistics.Controls.Grids.Validation;
using System.Windows.Input;
using System.ComponentModel;
using Infragistics.Controls.Grids.AutoGeneration;

namespace CALTADEX.Storage
{
    [Form (typeof(ImportTemplate))]
    public partial class ImportTemplateForm : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// One entry in the Step2Errors list; Error holds an already localized message.
        /// </summary>
        public class BindingError
        {
            public String Error { get; set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Step2 and Step3 are plain auto-properties, so bindings only see their new values once
        /// this is raised after they are set, as both step buttons do.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A direct cast of DataContext: a null DataContext gives null, which the slider handler
        /// checks for, while a DataContext of another type throws.
        /// </summary>
        public ImportTemplateRef Ref
        {
            get
            {
                return (ImportTemplateRef)DataContext;
            }
        }

        /// <summary>
        /// The start line that row styling last used; the slider handler restyles rows up to the
        /// larger of this and the new start line, then stores the new value here.
        /// </summary>
        int OldStartLine;
        public Visibility Step2 { get; set; }
        public Visibility Step3 { get; set; }

        public ImportTemplateForm()
        {
            // The wizard opens on step 2, with step 3 hidden.
            Step2 = Visibility.Visible;
            Step3 = Visibility.Collapsed;
            InitializeComponent();
            // Everything that reads Ref runs here rather than in the constructor, because Ref
            // comes from DataContext. OldStartLine is captured before any file rows exist.
            Loaded += (Sender, Args) =>
            {
                HideImportErrors();

				ImportedDataGrid.SortingSettings.AllowSorting = false;

                // The registered callback copies the grid's column bindings and the default
                // editors' values back into Ref.
                SavePage.Set(this, () =>
                {
                    SaveImporters();
                    SaveDefaults();
                });
                LoadImporters();
                LoadDefaults();
                OldStartLine = Ref.StartLine;
                if (Ref.XLSFile != null)
                {
                    // Rows arrive later from a background thread, so the step-2 check just below
                    // only reflects the bindings restored by LoadImporters.
                    ImportFromXLS(Ref.XLSFile);
                }
                UpdateStep2Errors();
                // Date and time default editors are hooked individually, so picking a value
                // refreshes the step-3 statuses. StringLink editors and other controls are skipped
                // by the continue.
                Ref.OnDefaultsChanged += () => { UpdateStep3Errors(); };
                foreach (var IpmVar in ImporterSelector.AllImporters)
                {
                    if (IpmVar.Importer == null)
                        continue;
                    var ctrl = FindDefaultControl(IpmVar.Importer.Id);
                    if (ctrl is DateLink)
                    {
                        (ctrl as DateLink).DateChanged += () => { UpdateStep3Errors(); };
                    }
                    else if (ctrl is TimeLink)
                    {
                        (ctrl as TimeLink).TimeChanged += () => { UpdateStep3Errors(); };
                    }
                    else
                        continue;
                }
                UpdateStep3Errors();
            };
            ImportedDataGrid.InitializeRow += ImportedDataGrid_InitializeRow;
        }

        /// <summary>
        /// Compares the exact runtime type of each column's attached importer, so an importer of a
        /// derived type does not count as ImpType. It returns at the first match and gives false
        /// when no column has one.
        /// </summary>
        bool ImporterBinded(Type ImpType)
        {
            foreach (var clVar in ImportedDataGrid.Columns)
                {
                dynamic Imp = clVar.GetValue(ImporterSelector.ImporterProperty);
                if (Imp == null)
                    continue;
                if (Imp.GetType() == ImpType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Step 2 is revalidated before the early return, so it also runs when no cell is active.
        /// The sender must sit inside a column header, because its HeaderCellControl supplies the
        /// column.
        /// </summary>
        public void ColumnBindingChanged(object Sender, EventArgs Args)
        {
            UpdateStep2Errors();
            if (ImportedDataGrid.ActiveCell == null)
                return;
            var def = Sender as ImporterSelector;
            var hdr = DependencyObjectHelper.FindParentOfType<HeaderCellControl>(def);
            var col = hdr.Column;
            int Index = ImportedDataGrid.Columns.IndexOf(col);
            // Scrolls toward the column three places to the right so a few following columns
            // become visible. For example, with 10 columns and a change on column 8, the index 11
            // is clamped to 9. A column that is not a plain Column yields null and nothing
            // scrolls.
            Index += 3;
            if (Index >= ImportedDataGrid.Columns.Count)
                Index = ImportedDataGrid.Columns.Count - 1;
            var cellCol = ImportedDataGrid.Columns[Index] as Infragistics.Controls.Grids.Column;
            if (cellCol == null)
                return;
            ImportedDataGrid.ScrollCellIntoView(ImportedDataGrid.ActiveCell.Row.Cells[cellCol]);
        }

        /// <summary>
        /// Relies on naming conventions: a TextBlock named "&lt;type name&gt;Status", a Rectangle
        /// named "&lt;type name&gt;Back", and application styles named StatusStyleName plus
        /// "TextBlockStyle" or "BackRectangleStyle". For OrderDateImporter with "StatusError",
        /// these are OrderDateImporterStatus and StatusErrorTextBlockStyle. A missing element makes
        /// FindName return null and the assignment throw.
        /// </summary>
        void SetImpStatus(Type imp, string StatusText, string StatusStyleName)
        {
            TextBlock StatusTextBlock = FindName(imp.Name + "Status") as TextBlock;
            StatusTextBlock.Text = StatusText;
            StatusTextBlock.Style = Application.Current.Resources[StatusStyleName + "TextBlockStyle"] as Style;

            Rectangle StatusBack = FindName(imp.Name + "Back") as Rectangle;
            StatusBack.Style = Application.Current.Resources[StatusStyleName + "BackRectangleStyle"] as Style;
        }

        /// <summary>
        /// Only the case where no column is bound and no default is set gives the error style.
        /// Every other combination of bound column and present default gets an OK style with a
        /// message that says which of the two will supply the value.
        /// </summary>
        void UpdateStep3Errors()
        {
            string OptionalMsg = Localization.Localize("BindedNoDefault");
            string CanDefaultMsg = Localization.Localize("BindedCanDefault");
            string DefaulMsg = Localization.Localize("BindedDefault");

            string NoColumnCanDefaultMsg = Localization.Localize("NotBindedCanDefault");
            string NoColumnDefaultMsg = Localization.Localize("NotBindedDefault");
            string NoColumnDefaultRequiredMsg = Localization.Localize("NotBindedMustDefault");

            string StatusOK = "StatusOK";
            string StatusError = "StatusError";

            #region OrderDateImporter
            var od = typeof(OrderDateImporter);
            if (ImporterBinded(od))
            {
                // OrderDateImporter.Date is static; DateTime.MinValue means no default date has
                // been picked.
                if (OrderDateImporter.Date == DateTime.MinValue)
                {
                    SetImpStatus(od, CanDefaultMsg, StatusOK);
                }
                else
                {
                    SetImpStatus(od, DefaulMsg, StatusOK);
                }
            }
            else
            {
                if (OrderDateImporter.Date == DateTime.MinValue)
                {
                    SetImpStatus(od, NoColumnDefaultRequiredMsg, StatusError);
                }
                else
                {
                    SetImpStatus(od, NoColumnDefaultMsg, StatusOK);
                }
            }
            #endregion
            #region DepartureCustomerImporter
            var dc = typeof(DepartureCustomerImporter);
            if (ImporterBinded(dc))
            {
                // An empty customer reference counts as no default.
                if (DepartureCustomer.Ref.IsEmpty)
                {
                    SetImpStatus(dc, CanDefaultMsg, StatusOK);
                }
                else
                {
                    SetImpStatus(dc, DefaulMsg, StatusOK);
                }
            }
            else
            {
                if (DepartureCustomer.Ref.IsEmpty)
                {
                    SetImpStatus(dc, NoColumnDefaultRequiredMsg, StatusError);
                }
                else
                {
                    SetImpStatus(dc, NoColumnDefaultMsg, StatusOK);
                }
            }
            #endregion
            #region DepartureAddressImporter
            var da = typeof(DepartureAddressImporter);
            if (ImporterBinded(da))
            {
                // When a column supplies the departure address, its default editor is hidden and
                // the status is the plain "no default" message; otherwise the editor is shown and
                // a null or empty Ref.SRCADR is an error.
                SetImpStatus(da, OptionalMsg, StatusOK);
                DepartureAddress.Visibility = Visibility.Collapsed;
            }
            else
            {
                DepartureAddress.Visibility = Visibility.Visible;
                if ((Ref.SRCADR == null) || Ref.SRCADR.IsEmpty)
                {
                    SetImpStatus(da, NoColumnDefaultRequiredMsg, StatusError);
                }
                else
                {
                    SetImpStatus(da, NoColumnDefaultMsg, StatusOK);
                }
            }
        #endregion
        }

        void UpdateStep2Errors()
        {
            // A fresh list is built on every call, so assigning it to ItemsSource always refreshes
            // the error list.
            List<BindingError> be = new List<BindingError>();
            
            // 1. Проверка на наличие ExternalId.
            if (!ImporterBinded(typeof(OrderExternalIdImporter)))
            {
                be.Add( new BindingError { Error = Localization.Localize("ImportTemplateFormNoExternalIdError") });
            }

            // 2. Проверка lon/lat назначения (должны быть выбраны оба или ни одного).
            if (ImporterBinded(typeof(ArrivalLatImporter)))
            {
                if (!ImporterBinded(typeof(ArrivalLonImporter)))
                {
                    be.Add(new BindingError { Error = Localization.Localize("ImportTemplateFormNoArrivalLonError") });
                }
            }
            else
            {
                if (ImporterBinded(typeof(ArrivalLonImporter)))
                {
                    be.Add(new BindingError { Error = Localization.Localize("ImportTemplateFormNoArrivalLatError") });
                }
            }

            // 3. Проверка lon/lat отправления (должны быть выбраны оба или ни одного).
            if (ImporterBinded(typeof(DepartureLatImporter)))
            {
                if (!ImporterBinded(typeof(DepartureLonImporter)))
                {
                    be.Add(new BindingError { Error = Localization.Localize("ImportTemplateFormNoDepartureLonError") });
                }
            }
            else
            {
                if (ImporterBinded(typeof(DepartureLonImporter)))
                {
                    be.Add(new BindingError { Error = Localization.Localize("ImportTemplateFormNoDepartureLatError") });
                }
            }

            // The error header and the next-step button have opposite visibility: any error hides
            // Step2to3Button, so step 3 cannot be reached until all three rules pass.
            Step2Errors.ItemsSource = be;
            Step2ErrorsHeader.Visibility = be.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            Step2to3Button.Visibility = be.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Server errors for the whole run, each stamped with the grid row it came from; they are
        /// cleared when a new run starts.
        /// </summary>
        List<ImportDataResponse.Error> ImportErrors = new List<ImportDataResponse.Error>();
        void ShowImportErrors()
        {
            // Clearing ItemsSource first makes the grid rebind to the same list instance, since a
            // List raises no change notifications of its own.
            ErrorsGrid.ItemsSource = null;
            ErrorsGrid.ItemsSource = ImportErrors;
            ErrorsPanel.Visibility = Visibility.Visible;
            // The errors panel takes the second layout row, so the data grid shrinks to one row;
            // HideImportErrors gives it both rows back.
            Grid.SetRowSpan(ImportedDataGrid, 1);
        }

        void HideImportErrors()
        {
            ErrorsPanel.Visibility = Visibility.Collapsed;
            Grid.SetRowSpan(ImportedDataGrid, 2);
        }

        /// <summary>
        /// The row's index is the position of its data item in the ItemsSource list. Rows before
        /// Ref.StartLine, which the import skips, get the bad-cell style. With UpdateControls
        /// false, only cell styles are set and rows at or after the start line are left untouched.
        /// For example, with StartLine 2, rows 0 and 1 are marked.
        /// </summary>
        void SetRowStyle(Infragistics.Controls.Grids.Row Row, bool UpdateControls )
        {
			if (Row.RowType != RowType.DataRow) return;
            // This cast expects ItemsSource to be a List<ImportDataRow>, which is what
            // LoadImporters and ImportFromXLS assign. A data item not found in the list gives -1
            // and the method returns.
            int NewRowIndex = (ImportedDataGrid.ItemsSource as List<ImportDataRow>).IndexOf(Row.Data as ImportDataRow);
			if (NewRowIndex < 0)
				return;
			var ErrorStyle = Application.Current.Resources["igCellControlBadCell"] as Style;
			if (NewRowIndex < Ref.StartLine)
			{
				foreach (var c in Row.Cells)
				{
					c.Style = ErrorStyle;
					if (UpdateControls && (c.Control != null))
					{
						c.Control.Style = ErrorStyle;
					}
				}
			}
			else
			{
				if (UpdateControls)
				{
					// The normal look comes from the implicit style keyed by the CellControl type.
					// Nulling the cell Style lets that default apply again.
					var CellStyle = Application.Current.Resources[typeof(CellControl)] as Style;
					foreach (var c in Row.Cells)
					{
						c.Style = null;
						if (c.Control != null)
						{
							c.Control.Style = CellStyle;
						}
					}
				}
			}
		}

        void ImportedDataGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            SetRowStyle(e.Row, false);
        }

        void SaveImporters( )
        {
            int ColIndex = ImportedDataGrid.Columns.Count - 1;
            while (ColIndex >= 0)
            {
                var col = ImportedDataGrid.Columns[ColIndex];
                if (col.GetValue(ImporterSelector.ImporterProperty) != null)
                    break;
                ColIndex--;
            }
            int TotalCount = ColIndex + 1;
            if (Ref.Columns.Count > TotalCount)
            {
                Ref.Columns.RemoveRange(TotalCount, Ref.Columns.Count - TotalCount);
            }
            while (Ref.Columns.Count < TotalCount)
            {
                Ref.Columns.Add(new ImportColumnLine { Id = Guid.NewGuid() });
            }
            ColIndex = 0;
            while (ColIndex < TotalCount)
            {
                var col = ImportedDataGrid.Columns[ColIndex];
                ColumnImporter Imp = col.GetValue(ImporterSelector.ImporterProperty) as ColumnImporter;
                if (Imp == null)
                {
                    Ref.Columns[ColIndex].Importer = "";
                }
                else
                {
                    Ref.Columns[ColIndex].Importer = Imp.Id;
                }
                ColIndex++;
            }
        }

        void LoadImporters()
        {
            // Меняем количество столбоц в гриде в соответсвии с тем, что сохранено в шаблоне.
            int NewCol = Ref.Columns.Count;
            // Trims or extends the grid to the saved column count, then attaches to each column
            // the importer created from its stored Id.
            while (ImportedDataGrid.Columns.Count > NewCol)
            {
                ImportedDataGrid.Columns.RemoveAt(ImportedDataGrid.Columns.Count - 1);
            }
            AddColumnsToGrid(NewCol);
            for (int i = 0; i < NewCol; i++)
            {
                ImportedDataGrid.Columns[i].SetValue(ImporterSelector.ImporterProperty, (ColumnImporter.Create(Ref.Columns[i].Importer)));
            }
            // An empty List<ImportDataRow> means there are no rows until a file is read, and the
            // cast in SetRowStyle holds.
            ImportedDataGrid.ItemsSource = new List<ImportDataRow>();
        }

        /// <summary>
        /// A linear search that returns the first default line for the importer, or null when there
        /// is none.
        /// </summary>
        ImportDefaultLine FindDefault(string ImporterId)
        {
            foreach (var d in Ref.Defaults)
            {
                if (d.Importer == ImporterId)
                    return d;
            }
            return null;
        }

        Control FindDefaultControl ( string ImporterId )
        {
            // Default editors are looked up by the importer's Id as their element name; an element
            // that is missing or not a Control gives null.
            return FindName(ImporterId) as Control;
        }

        /// <summary>
        /// Never returns null. StringLink gives its text; a DateLink or TimeLink gives its string
        /// only when a value other than DateTime.MinValue is set; any other control, or none, gives
        /// "". The result is trimmed, so a value of only spaces becomes "".
        /// </summary>
        string GetDefaultValue ( ColumnImporter Importer )
        {
            string Result = null;
            var Control = FindDefaultControl(Importer.Id);
            if (Control is StringLink)
            {
                Result = (Control as StringLink).Text;
            }
            else if (Control is DateLink)
            {
                if ((Control as DateLink).Date != DateTime.MinValue)
                {
                    Result = (Control as DateLink).DateStr;
                }
            }
            else if (Control is TimeLink)
            {
                if ((Control as TimeLink).Time != DateTime.MinValue)
                {
                    Result = (Control as TimeLink).TimeStr;
                }
            }
            else
                return "";
            if (Result == null)
            {
                Result = "";
            }
            return Result.Trim();
        }

        /// <summary>
        /// A substring match on the Id, so any importer Id containing DateFrom, DateTo or OrderDate
        /// is left out of both SaveDefaults and LoadDefaults, and those editors are never filled
        /// from the template.
        /// </summary>
        bool IsNonPersistent ( ColumnImporter Importer )
        {
            if (Importer.Id.Contains("DateFrom"))
                return true;
            if (Importer.Id.Contains("DateTo"))
                return true;
            if (Importer.Id.Contains("OrderDate"))
                return true;
            return false;
        }

        /// <summary>
        /// Inserts or updates one line per importer Id, and writes empty values too, so clearing an
        /// editor clears the stored default. Lines for importers not listed in AllImporters are
        /// left as they are.
        /// </summary>
        void SaveDefaults()
        {
            foreach (var IpmVar in ImporterSelector.AllImporters)
            {
                if (IpmVar.Importer == null)
                    continue;
                if (IsNonPersistent(IpmVar.Importer))
                {
                    continue;
                }
                string Value = GetDefaultValue(IpmVar.Importer);
                ImportDefaultLine ToSave = FindDefault(IpmVar.Importer.Id);
                if (ToSave == null)
                {
                    ToSave = new ImportDefaultLine { Id = Guid.NewGuid() };
                    Ref.Defaults.Add(ToSave);
                }
                ToSave.Importer = IpmVar.Importer.Id;
                ToSave.Value = Value;
            }
        }

        /// <summary>
        /// Importers without a stored line keep whatever their editor already shows.
        /// </summary>
        void LoadDefaults ( )
        {
            foreach (var IpmVar in ImporterSelector.AllImporters)
            {
                if (IpmVar.Importer == null)
                    continue;
                if (IsNonPersistent(IpmVar.Importer))
                {
                    continue;
                }
                var Default = FindDefault(IpmVar.Importer.Id);
                if (Default == null)
                    continue;
                var Control = FindDefaultControl(IpmVar.Importer.Id);
                if (Control is StringLink)
                {
                    (Control as StringLink).Text = Default.Value;
                }
                else if (Control is DateLink)
                {
                    (Control as DateLink).DateStr = Default.Value;
                }
                else if (Control is TimeLink)
                {
                    (Control as TimeLink).TimeStr = Default.Value;
                }
                else
                    continue;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Removes unbound columns from the end only, stopping at the first bound one, so bound
        /// columns and any unbound columns before them keep their positions.
        /// </summary>
        void DeleteUnusedColumns()
        {
            while ( ImportedDataGrid.Columns.Count > 0)
            {
                var col = ImportedDataGrid.Columns[ImportedDataGrid.Columns.Count - 1];
                if (col.GetValue(ImporterSelector.ImporterProperty) != null)
                {
                    return;
                }
                ImportedDataGrid.Columns.Remove(col);
            }
        }

        /// <summary>
        /// Only adds columns. Each key is "C" plus the column count at the moment of adding, so
        /// with three columns the next key is "C3"; ErrorsGrid_ActiveCellChanged_1 uses these keys
        /// to locate cells.
        /// </summary>
        void AddColumnsToGrid ( int NewCount )
        {
            while (ImportedDataGrid.Columns.Count < NewCount)
            {
                var col = new TextColumn();
				col.Key = "C" + ImportedDataGrid.Columns.Count.ToString();
                ImportedDataGrid.Columns.Add(col);
            }
        }

        void ImportFromXLS(FileInfo FI)
        {
            int Cols = 0;
            List<ImportDataRow> ImportData = new List<ImportDataRow>();
            // Waiting shows a busy state until the dispatcher callback below resets it, which also
            // happens when reading fails.
            ImportBox.Waiting = true;
            System.Threading.Thread RestoreThread = new System.Threading.Thread(() =>
            {
                Exception ImportError = null;
                try
                {
                    using (FileStream fs = FI.OpenRead())
                    {
                        var BU = Workbook.Load(fs);
                        var Work = BU.Worksheets[0];
                        int rows = Work.Rows.Count();
                        for (int r = 1; r <= rows; r++)
                        {
                            var row = Work.Rows[r - 1];
                            if (row.Cells.Count() > Cols)
                                Cols = row.Cells.Count();
                        }
                        // Cols becomes the width of the widest row plus one, so the grid always
                        // gets one extra column beyond the data.
                        Cols++;
                        for (int r = 1; r <= rows; r++)
                        {
                            ImportDataRow dr = new ImportDataRow();
                            // Each row array is at least as wide as the current grid, so indexing
                            // a row by a bound column's position in SaveNextLine stays in range
                            // even when the file is narrower than the saved template.
                            dr.Data = new string[Math.Max(Cols, ImportedDataGrid.Columns.Count)];
                            for (int c = 1; c <= Cols; c++)
                            {
                                try
                                {
                                    var cell = Work.Rows[r - 1].Cells[c - 1];
                                    // Cells with a formula are imported as empty text rather than
                                    // as a computed value, and empty cells become "".
                                    if (cell.Formula != null)
                                    {
                                        dr.Data[c - 1] = "";
                                    }
                                    else if (cell.Value == null)
                                    {
                                        dr.Data[c - 1] = "";
                                    }
                                    else
                                    {
                                        var fmt = cell.GetResolvedCellFormat().FormatString.ToLower();
                                        // A number whose format contains h, m or y is treated as
                                        // an Excel date serial. Values below 1 are a time of day
                                        // only; 2000 days are added to make a usable date before
                                        // the time part is kept. For example, 0.5 is half a day,
                                        // which gives noon in the current culture's short time
                                        // format.
                                        if ( (cell.Value is double) && (fmt.Contains('h') || fmt.Contains('m') || fmt.Contains('y') ))
                                        {
                                            var d = (double)cell.Value;
                                            dr.Data[c - 1] = d < 1 ?
                                                ExcelCalcValue.ExcelDateToDateTime(BU, d + 2000).Value.ToShortTimeString() :
                                                Convert.ToString(ExcelCalcValue.ExcelDateToDateTime(BU, d ));
                                        }
                                        else
                                            dr.Data[c - 1] = Convert.ToString(cell.Value);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            ImportData.Add(dr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors in single cells are swallowed and leave that entry null. A failure to
                    // open or load the file ends the whole read and is shown to the user on the UI
                    // thread.
                    ImportError = ex;
                }
                Dispatcher.BeginInvoke(() =>
                {
                    ImportBox.Waiting = false;
                    if (ImportError != null)
                    {
                        Desktop.ShowException(this, ImportError, null);
                        return;
                    }
                    // Grid changes are made only on the UI thread, after the background read has
                    // filled Cols and ImportData.
                    DeleteUnusedColumns();
                    AddColumnsToGrid(Cols);
                    ImportedDataGrid.ItemsSource = ImportData;
                    HideImportErrors();
                });
            });
            RestoreThread.Start();
        }

        void ImportFromXLSButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Localization.Localize("ExcelFiles") + " (*.xls, *.xlsx)|*.xls; *.xlsx";
            // ShowDialog returns a nullable bool, so both cancel and null stop here.
            if (ofd.ShowDialog() != true )
                return;
            ImportFromXLS(ofd.File);
        }

        /// <summary>
        /// Index of the grid row being sent. It starts at Ref.StartLine and only advances after a
        /// response arrives, so a retry after a transport error resends the same row.
        /// </summary>
        int CurrentImportLine;

        void ShowProgress()
        {
            ProgressPage.SetProgress(this, Localization.Localize("ImportLine"), Localization.Localize("From"), CurrentImportLine + 1, ImportedDataGrid.Rows.Count);
        }

        void SaveNextLine()
        {
            #region Формирование запроса.
            ImportDataRequest Rq = new ImportDataRequest
            {
                APIKey = StorageCache.Current.APIKey
            };
            #region Строки условия
            {
                // Template-level departure and arrival values are added first as new importer
                // instances. Coordinates are written with the invariant culture, so the decimal
                // separator is always a dot.
                var Template = Ref.Data as ImportTemplate;
                if (!Template.SRCCustomer.IsEmpty)
                {
                    Rq.Data.Add(new DepartureCustomerRefImporter { Value = Template.SRCCustomer.Id.ToString() });
                }
                if (!Template.SRCDeliveryPoint.IsEmpty)
                {
                    Rq.Data.Add(new DepartureDeliveryPointRefImporter { Value = Template.SRCDeliveryPoint.Id.ToString() });
                }
                if (!string.IsNullOrWhiteSpace(Template.SRCADR.Raw))
                {
                    Rq.Data.Add(new DepartureAddressImporter { Value = Template.SRCADR.Raw });
                }
                if (!Template.SRCADR.Location.IsEmpty)
                {
                    Rq.Data.Add(new DepartureLatImporter { Value = Template.SRCADR.Location.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) });
                    Rq.Data.Add(new DepartureLonImporter { Value = Template.SRCADR.Location.Lon.ToString(System.Globalization.CultureInfo.InvariantCulture) });
                }
                if (!Template.DSTCustomer.IsEmpty)
                {
                    Rq.Data.Add(new ArrivalCustomerRefImporter { Value = Template.DSTCustomer.Id.ToString() });
                }
                if (!Template.DSTDeliveryPoint.IsEmpty)
                {
                    Rq.Data.Add(new ArrivalDeliveryPointRefImporter { Value = Template.DSTDeliveryPoint.Id.ToString() });
                }
                if (!string.IsNullOrWhiteSpace(Template.DSTADR.Raw))
                {
                    Rq.Data.Add(new ArrivalAddressImporter { Value = Template.DSTADR.Raw });
                }
                if(!Template.DSTADR.Location.IsEmpty)
                {
                    Rq.Data.Add(new ArrivalLatImporter { Value = Template.DSTADR.Location.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture)});
                    Rq.Data.Add(new ArrivalLonImporter { Value = Template.DSTADR.Location.Lon.ToString(System.Globalization.CultureInfo.InvariantCulture)});
                }
            }
            #endregion
            #region Добавление "пустых" значений.
            var Data = ImportedDataGrid.Rows[CurrentImportLine].Data as ImportDataRow;
            // Clears values left on the selector's importers by the previous line; the defaults
            // pass below treats a blank Value as "not filled from a column".
            foreach (var cl in ImporterSelector.AllImporters)
            {
                var IpmVar = cl;
                if (IpmVar.Importer != null)
                {
                    IpmVar.Importer.Value = null;
                }
            }
            foreach (var clVar in ImportedDataGrid.Columns)
            {
                ColumnImporter Imp = clVar.GetValue(ImporterSelector.ImporterProperty) as ColumnImporter;
                if( Imp == null)
                    continue;
                // The cell value is taken by the column's position in the row array, and the
                // column's own importer object is added to the request.
                Imp.Value = Data.Data[ImportedDataGrid.Columns.IndexOf(clVar)];
                Rq.Data.Add(Imp);
            }
            // An importer with a non-blank default gets that default when its value is still blank
            // after the column pass. It is also added to the request if Rq.Data does not already
            // contain it.
            foreach (var cl in ImporterSelector.AllImporters)
            {
                var IpmVar = cl;
                if (IpmVar.Importer == null)
                    continue;
                string DefVal = GetDefaultValue(IpmVar.Importer);
                if (string.IsNullOrWhiteSpace(DefVal))
                    continue;
                if (string.IsNullOrWhiteSpace(IpmVar.Importer.Value))
                {
                    IpmVar.Importer.Value = DefVal;
                }
                if (!Rq.Data.Contains(IpmVar.Importer))
                {
                    Rq.Data.Add(IpmVar.Importer);
                }
            }
            #endregion
            #endregion
            // The callback does its UI work through the Dispatcher. On a transport exception, the
            // retry callback sends the same line again. A response with a non-empty order counts
            // toward the totals, split into geocoded and not geocoded.
            Rq.Send((ImportDataResponse Response, Exception Exception) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    if (Exception != null)
                    {
                        Desktop.ShowException(this, Exception, () => { SaveNextLine(); });
                        return;
                    }
                    foreach (var e in Response.Errors)
                    {
                        e.LineNumber = CurrentImportLine;
                        ImportErrors.Add(e);
                    }
                    CurrentImportLine++;
                    if (!Response.Order.IsEmpty)
                    {
                        TotalOrders++;
                        if (Response.GeoState == DeliveryOrderGeoState.Geocoded)
                        {
                            GeocodedOrders++;
                        }
                        else
                        {
                            NotGeocodedOrders++;
                        }
                    }
                    ShowProgress();
                    // Each row is sent only after the previous response, so rows reach the server
                    // in grid order. After the last row, the errors panel opens only if there are
                    // errors, then progress ends and the report is shown.
                    if (CurrentImportLine < ImportedDataGrid.Rows.Count)
                    {
                        SaveNextLine();
                    }
                    else
                    {
                        if (ImportErrors.Count > 0)
                        {
                            ShowImportErrors();
                        }
                        ProgressPage.EndLoading(this);
                        ShowReport();
                    }
                });
            }
                );
        }

        /// <summary>
        /// Run totals for the report; they are reset each time an import starts.
        /// </summary>
        int TotalOrders = 0;
        int GeocodedOrders = 0;
        int NotGeocodedOrders = 0;

        void ShowReport ( )
        {
            // The report's date is the static default order date, and the counts are passed as
            // strings.
            ImportReport Report = new ImportReport
            {
                ImportDate = OrderDateImporter.Date,
                TotalOrders = TotalOrders.ToString(),
                GeocodedOrders = GeocodedOrders.ToString(),
                NotGeocodedOrders = NotGeocodedOrders.ToString()
            };
            ShowModalOnPageHelper.ShowModalOnPage(this, Report, null);
        }

        void SaveImportedDataButton_Click(object sender, EventArgs e)
        {
            // Resets all run state before anything is sent. If StartLine is at or past the row
            // count, for example StartLine 5 with 5 rows, the method returns without showing
            // progress.
            HideImportErrors();
            ImportErrors.Clear();
            CurrentImportLine = Ref.StartLine;
            TotalOrders = 0;
            GeocodedOrders = 0;
            NotGeocodedOrders = 0;
            if (CurrentImportLine >= ImportedDataGrid.Rows.Count)
                return;
            CALTADEX.GUI.ProgressPage.BeginLoading(this, Localization.Localize("ImportData"));
            ShowProgress();
            SaveNextLine();
        }

        private void ImportedDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Compares the template's StartLine with OldStartLine and restyles rows 0 to the larger of
        /// the two minus one, bounded by the row count. Going from 2 to 5 marks rows 0 to 4; going
        /// from 5 to 2 keeps rows 0 and 1 marked and resets rows 2 to 4.
        /// </summary>
        private void SkipFirstLinesSlider_ThumbValueChanged(object sender, ThumbValueChangedEventArgs<double> e)
        {
            if (Ref == null)
                return;
            if (Ref.StartLine == OldStartLine)
                return;
            for (int i = 0; i < Math.Max(OldStartLine, Ref.StartLine); i++)
            {
                if (i >= ImportedDataGrid.Rows.Count)
                    break;
                SetRowStyle(ImportedDataGrid.Rows[i], true);
            }
            OldStartLine = Ref.StartLine;
        }

        private void DefaultsScrollViewer_LayoutUpdated(object sender, EventArgs e)
        {
            // Rechecks scrollbar visibility on every layout pass of the defaults panel.
            ScrollViewerHelper.UpdateScrollbarsVisibility(DefaultsScrollViewer);
        }

        private void DownloadSampleButton_Click(object sender, EventArgs e)
        {
            // The sample path is built on the host's address; when the app runs from a local file,
            // a fixed web address is used as the base instead.
            var Uri = Application.Current.Host.Source;
            if (Uri.Scheme == "file")
            {
                Uri = new Uri("http://orders-sample.example/sl", UriKind.Absolute);
            }
            Uri Unirs = new Uri(Uri.AbsoluteUri + "/import/Orders.xls", UriKind.Absolute);
            System.Net.WebClient dc = new System.Net.WebClient();
            dc.OpenReadCompleted += (Sender, Args) =>
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        // Reading Result throws when the download failed, and the catch turns that
                        // into a silent return, as does an empty stream.
                        if (Args.Result.Length == 0)
                            return;
                    }
                    catch ( Exception )
                    {
                        return;
                    }
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.DefaultExt = "xls";
                    sfd.Filter = Localization.Localize("ExcelFiles") + " (*.xls)|*.xls";
                    if (sfd.ShowDialog() == true)
                    {
                        // The whole download is read into memory, then written to the chosen file,
                        // which is closed even if the write throws.
                        var arr = new byte[Args.Result.Length];
                        Args.Result.Read(arr, 0, (int)Args.Result.Length);
                        var writer = sfd.OpenFile();
                        try
                        {
                            writer.Write(arr, 0, arr.Length);
                        }
                        finally
                        {
                            writer.Close();
                        }
                    }
                });
            };
            dc.OpenReadAsync(Unirs);
        }

        private void SetDefaultTemplateButton_Click(object sender, EventArgs e)
        {
        }

        private void ErrorsGrid_ActiveCellChanged_1(object sender, EventArgs e)
        {
            // Each null check stops early when no error row is selected.
            if (ErrorsGrid.ActiveCell == null)
                return;
            if (ErrorsGrid.ActiveCell.Row == null)
                return;
            if (ErrorsGrid.ActiveCell.Row.Data == null)
                return;
            ImportDataResponse.Error Error = ErrorsGrid.ActiveCell.Row.Data as ImportDataResponse.Error;
            // LineNumber is a grid row index set in SaveNextLine. The code activates the cell
            // whose column importer has the same Id as the error's importer; when no column
            // matches, it selects the whole row instead.
            ImportedDataGrid.ScrollCellIntoView(ImportedDataGrid.Rows[Error.LineNumber].Cells[0]);
            foreach ( var c in ImportedDataGrid.Columns)
            {
                var col = c.GetValue(ImporterSelector.ImporterProperty) as ColumnImporter;
                if (col == null)
                    continue;
                if (Error.Importer.Id == col.Id)
                {
                    ImportedDataGrid.ActiveCell = ImportedDataGrid.Rows[Error.LineNumber].Cells[c.Key];
                    return;
                }
            }
            ImportedDataGrid.ActiveItem = ImportedDataGrid.Rows[Error.LineNumber].Data;
        }

        private void CloseButton_Click_1(object sender, EventArgs e)
        {
        }

        private void Step2to3Button_Click_1(object sender, EventArgs e)
        {
            // Step 3 statuses are refreshed on entry, because the bindings may have changed while
            // step 2 was shown.
            Step2 = Visibility.Collapsed;
            Step3 = Visibility.Visible;
            NotifyPropertyChanged ("Step2");
            NotifyPropertyChanged("Step3");
            UpdateStep3Errors();
        }

        private void FinishButton_Click_1(object sender, EventArgs e)
        {
        }

        private void DefaultsHelpButton_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void Step3to2Button_Click_1(object sender, EventArgs e)
        {
            // No revalidation is needed here, because ColumnBindingChanged keeps the step-2 errors
            // current.
            Step2 = Visibility.Visible;
            Step3 = Visibility.Collapsed;
            NotifyPropertyChanged("Step2");
            NotifyPropertyChanged("Step3");
        }

        private void Step2ErrorsScrollViewer_LayoutUpdated_1(object sender, EventArgs e)
        {
            // Same scrollbar check as for the defaults panel, applied to the step-2 error list.
            ScrollViewerHelper.UpdateScrollbarsVisibility(Step2ErrorsScrollViewer);
        }
    }
}
