// Stand-in for DevExpress WinForms (not served by any package registry), written for this project:
// DevExpress.XtraTreeList as a flat list of nodes shown in a DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptions
    {
        internal TreeList owner;
        protected void Set<T>(ref T field, T value) { field = value; owner?.ApplyOptions(); }
    }

    public class TreeListOptionsBehavior : TreeListOptions
    {
        bool editable = true;
        public bool Editable { get => editable; set => Set(ref editable, value); }
    }

    public class TreeListOptionsSelection : TreeListOptions
    {
        bool multiSelect;
        /// <summary>
        /// Only stored; the grid's focused cell looks the same whatever this is set to.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get => multiSelect; set => Set(ref multiSelect, value); }
    }

    public class TreeListOptionsView : TreeListOptions
    {
        bool showIndicator = true;
        /// <summary>
        /// ShowFocusedFrame and ShowRoot are only stored; unlike DevExpress, they change nothing in
        /// how the rows are drawn.
        /// </summary>
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowIndicator { get => showIndicator; set => Set(ref showIndicator, value); }
        public bool ShowRoot { get; set; } = true;
    }

    /// <summary>Columns and root nodes (appended or bound from a DataView) shown in a grid; user edits go into the nodes.</summary>
    public class TreeList : Control, ISupportInitialize
    {
        readonly DataGridView grid;
        internal readonly List<TreeListColumn> visible = new List<TreeListColumn>();
        object dataSource;
        bool initializing, filling;

        public TreeList()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = System.Drawing.SystemColors.Window,
            };
            grid.CellValueChanged += OnCellValueChanged;
            // Mono's editor keeps Enter and Tab to itself, so they end the edit here.
            grid.EditingControlShowing += (s, e) => { e.Control.KeyDown -= OnEditorKey; e.Control.KeyDown += OnEditorKey; };
            Controls.Add(grid);
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this);
            OptionsBehavior.owner = OptionsSelection.owner = OptionsView.owner = this;
            ApplyOptions();
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        /// <summary>A DataView (or DataTable): one node per row, each column's value read by its FieldName.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                // The rows are copied into nodes once, when this is set: later changes to the
                // DataView do not show, user edits go into the nodes and not back into the rows,
                // and no key or parent field builds a hierarchy, unlike DevExpress data binding.
                dataSource = value;
                Nodes.list.Clear();
                DataView view = value as DataView ?? (value as DataTable)?.DefaultView;
                if (view != null)
                    foreach (DataRowView row in view)
                        Nodes.list.Add(new TreeListNode(this, Nodes.list.Count, Columns.list.Select(c =>
                            c.FieldName != null && view.Table.Columns.Contains(c.FieldName) && !(row[c.FieldName] is DBNull) ? row[c.FieldName] : null)));
                Rebuild();
            }
        }

        /// <summary>The nodes of the selected rows, in row order.</summary>
        public IReadOnlyList<TreeListNode> Selection =>
            grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(i => i < Nodes.Count)
                .OrderBy(i => i).Select(i => Nodes[i]).ToList();

        /// <summary>
        /// parentNodeId is ignored and every node is a root in one flat list, unlike DevExpress,
        /// where the new node goes under the parent with that id.
        /// </summary>
        public TreeListNode AppendNode(object[] values, int parentNodeId)
        {
            var node = new TreeListNode(this, Nodes.list.Count, values ?? new object[0]);
            Nodes.list.Add(node);
            if (!initializing) AddRow(node);
            return node;
        }

        public int VisibleColumnCount => visible.Count;

        public TreeListColumn GetColumnByVisibleIndex(int index) => index >= 0 && index < visible.Count ? visible[index] : null;

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Rebuild(); }

        internal void ApplyOptions()
        {
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
        }

        /// <summary>Puts a column at a place among the visible columns, or hides it when the place is negative.</summary>
        internal void Place(TreeListColumn column, int index)
        {
            visible.Remove(column);
            if (index >= 0) visible.Insert(Math.Min(index, visible.Count), column);
            Rebuild();
        }

        internal void Rebuild()
        {
            if (initializing) return;
            filling = true;
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (TreeListColumn c in visible)
                grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = c.Caption, Name = c.Name, Tag = c, SortMode = DataGridViewColumnSortMode.NotSortable });
            filling = false;
            foreach (TreeListNode node in Nodes) AddRow(node);
        }

        void AddRow(TreeListNode node)
        {
            if (grid.Columns.Count == 0) return;
            filling = true;
            grid.Rows.Add(visible.Select(c => node.GetValue(c)).ToArray());
            filling = false;
        }

        internal void UpdateHeader(TreeListColumn column)
        {
            foreach (DataGridViewColumn c in grid.Columns) if (c.Tag == column) c.HeaderText = column.Caption;
        }

        internal void UpdateCell(TreeListNode node, int absoluteIndex)
        {
            int row = Nodes.list.IndexOf(node);
            if (row < 0 || row >= grid.Rows.Count) return;
            foreach (DataGridViewColumn c in grid.Columns)
                if (((TreeListColumn)c.Tag).AbsoluteIndex == absoluteIndex)
                {
                    filling = true;
                    grid.Rows[row].Cells[c.Index].Value = node.GetValue(absoluteIndex);
                    filling = false;
                }
        }

        /// <summary>Pushes a cell that is being typed into the node, so that reading the node sees it.</summary>
        internal void CommitEdit()
        {
            // Mono does not mark the typed cell dirty, so an open editor is committed whenever there is one.
            if (!grid.InvokeRequired && grid.IsCurrentCellInEditMode) grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        void OnEditorKey(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) { grid.EndEdit(); e.Handled = true; }
        }

        void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.RowIndex >= Nodes.Count || e.ColumnIndex < 0) return;
            var column = (TreeListColumn)grid.Columns[e.ColumnIndex].Tag;
            Nodes[e.RowIndex].Store(column.AbsoluteIndex, grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        string caption;
        bool visible;
        int visibleIndex = -1;

        public TreeList TreeList { get; internal set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int AbsoluteIndex => TreeList?.Columns.list.IndexOf(this) ?? -1;

        public string Caption
        {
            get => caption;
            set { caption = value; TreeList?.UpdateHeader(this); }
        }

        public bool Visible
        {
            get => TreeList != null ? TreeList.visible.Contains(this) : visible;
            set
            {
                visible = value;
                if (!value) visibleIndex = -1;
                if (TreeList != null && value != Visible) TreeList.Place(this, value ? int.MaxValue : -1);
            }
        }

        /// <summary>The column's place among the visible columns; -1 when hidden.</summary>
        public int VisibleIndex
        {
            get => TreeList != null ? TreeList.visible.IndexOf(this) : visibleIndex;
            set
            {
                visibleIndex = value;
                visible = value >= 0;
                TreeList?.Place(this, value);
            }
        }

        internal void Attach(TreeList tree)
        {
            TreeList = tree;
            if (visibleIndex >= 0) tree.visible.Insert(Math.Min(visibleIndex, tree.visible.Count), this);
            else if (visible) tree.visible.Add(this);
        }
    }

    public class TreeListColumnCollection
    {
        readonly TreeList tree;
        internal readonly List<TreeListColumn> list = new List<TreeListColumn>();
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }

        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn c in columns)
            {
                list.Add(c);
                c.Attach(tree);
            }
            tree.Rebuild();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly List<object> values;

        internal TreeListNode(TreeList tree, int id, IEnumerable<object> values)
        {
            TreeList = tree;
            Id = id;
            this.values = values.ToList();
        }

        public int Id { get; }
        public TreeList TreeList { get; }

        static int IndexOf(object column) => column is TreeListColumn c ? c.AbsoluteIndex : column is int i ? i : -1;

        /// <summary>The value in a column, given as a TreeListColumn or its absolute index.</summary>
        public object GetValue(object column)
        {
            TreeList.CommitEdit();
            int i = IndexOf(column);
            return i >= 0 && i < values.Count ? values[i] : null;
        }

        public void SetValue(object column, object value)
        {
            int i = IndexOf(column);
            if (i < 0) return;
            Store(i, value);
            TreeList.UpdateCell(this, i);
        }

        public string GetDisplayText(TreeListColumn column) => column == null ? "" : GetValue(column)?.ToString() ?? "";

        internal void Store(int index, object value)
        {
            while (values.Count <= index) values.Add(null);
            values[index] = value;
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeList tree;
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        internal TreeListNodes(TreeList tree) { this.tree = tree; }

        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];

        public void Clear()
        {
            list.Clear();
            tree.Rebuild();
        }

        public IEnumerator<TreeListNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
