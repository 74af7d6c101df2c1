// Stand-in for DevExpress.XtraGrid (DevExpress WinForms): GridControl on DataGridView, showing and
// editing its bound list through the columns of its GridView. The view raises ShowingEditor,
// CellValueChanging and CellValueChanged with itself as sender; row handles are row indexes.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// GridView sits on the DataGridView that GridControl derives from here (in DevExpress,
    /// GridControl is not a DataGridView). Setting either GridView.GridControl or
    /// GridControl.MainView links the two. EndInit, or a data source given to a grid with no
    /// columns, turns the view's visible GridColumns into text columns, each tagged with its
    /// GridColumn. The view then turns the grid's edit events into its own events and reads focus
    /// and rows back from the grid.
    /// </summary>
    public class GridColumnOptions
    {
        public DefaultBoolean AllowSort { get; set; }
    }

    public class GridColumn : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public GridColumnOptions OptionsColumn { get; } = new GridColumnOptions();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; }
        public bool AllowSort { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridView : BaseView
    {
        private GridControl _gridControl;
        private object _editStartValue;

        public DXCollection<GridColumn> Columns { get; } = new DXCollection<GridColumn>();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public int RowHeight { get; set; }
        public int ColumnPanelRowHeight { get; set; }

        public event CancelEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CellValueChangedEventHandler CellValueChanged;

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value || value == null)
                {
                    return;
                }
                _gridControl = value;
                value.MainView = this;
                value.CellBeginEdit += (sender, e) =>
                {
                    var args = new CancelEventArgs();
                    ShowingEditor?.Invoke(this, args);
                    e.Cancel = args.Cancel;
                    if (!e.Cancel)
                    {
                        _editStartValue = value[e.ColumnIndex, e.RowIndex].Value;
                        // CellValueChanging is raised once, when the editor opens, and carries the
                        // cell's value from before the edit; in DevExpress it fires as the
                        // editor's value changes during editing.
                        CellValueChanging?.Invoke(this, Args(e.RowIndex, e.ColumnIndex));
                    }
                };
                value.CellValueChanged += (sender, e) =>
                {
                    // Only a real change counts, as the grid may report one for an unchanged cell.
                    if (e.RowIndex < 0 || Equals(value[e.ColumnIndex, e.RowIndex].Value, _editStartValue))
                    {
                        return;
                    }
                    CellValueChanged?.Invoke(this, Args(e.RowIndex, e.ColumnIndex));
                    // The handler may have changed the row's object again.
                    value.InvalidateRow(e.RowIndex);
                };
            }
        }

        private CellValueChangedEventArgs Args(int row, int column)
        {
            return new CellValueChangedEventArgs(row, _gridControl.Columns[column].Tag as GridColumn, _gridControl[column, row].Value);
        }

        /// <summary>
        /// The row of the current cell, or -1 when there is none.
        /// </summary>
        public int FocusedRowHandle => _gridControl?.CurrentCellAddress.Y ?? -1;

        public GridColumn FocusedColumn => _gridControl?.CurrentCell?.OwningColumn.Tag as GridColumn;

        public int DataRowCount => _gridControl?.RowCount ?? 0;

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < DataRowCount ? _gridControl.Rows[rowHandle].DataBoundItem : null;
        }

        /// <summary>
        /// This stub only repaints the grid, unlike DevExpress, where RefreshData reloads the
        /// view's data from its data source.
        /// </summary>
        public void RefreshData()
        {
            _gridControl?.Refresh();
        }

        public void BestFitColumns()
        {
            _gridControl?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        public override void EndInit()
        {
            _gridControl?.BuildColumns();
        }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView, ISupportInitialize
    {
        private GridView _mainView;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            MultiSelect = false;
        }

        public DXCollection<BaseView> ViewCollection { get; } = new DXCollection<BaseView>();
        public DXCollection<RepositoryItem> RepositoryItems { get; } = new DXCollection<RepositoryItem>();

        public GridView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                value.GridControl = this;
            }
        }

        /// <summary>
        /// One text column per visible GridColumn, in VisibleIndex order.
        /// </summary>
        internal void BuildColumns()
        {
            if (_mainView == null)
            {
                return;
            }
            Columns.Clear();
            foreach (var column in _mainView.Columns.Where(x => x.Visible).OrderBy(x => x.VisibleIndex))
            {
                // Every column is a plain text column that cannot be sorted, whatever ColumnEdit
                // or the sort options say, unlike DevExpress, which edits a column through its
                // repository item.
                Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = column.FieldName,
                    DataPropertyName = column.FieldName,
                    HeaderText = column.Caption,
                    Width = column.Width,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Tag = column,
                });
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            BuildColumns();
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            if (Columns.Count == 0)
            {
                BuildColumns();
            }
            base.OnDataSourceChanged(e);
        }
    }
}
