/*
 * Shows simulation results as a flat, read-only table in a DevExpress tree list and lets the user
 * copy the selected rows with Ctrl+C. The constructor takes the shared result list, the schema,
 * the settings and a comma-separated list of species, and mkTableArea builds the time column, one
 * data column per listed species, and two hidden ID columns. UpdateData must then be called to
 * fill the rows. It reads OUTPUT as consecutive groups with one entry per schema reactant, and
 * each group becomes one table row. Numbers are formatted from the "Таблица" settings, and copying
 * rewrites decimal separators to match the current culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using kin;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using System.Data;
using GUI;
using System.Globalization;

namespace minikin
{
    public partial class frmTable : XtraForm
    {
        #region /*******  Объявление переменных  *******/

        /// <summary>
        /// Reactant positions in the schema list, one per species data column and in the same order
        /// as those columns, so entry n feeds data column n+1.
        /// </summary>
        List<int> index;
        List<ResultItem> OUTPUT;
        public Schema SCHEMA;
        /// <summary>
        /// Comma-separated species names, also used as the window title; each trimmed entry that
        /// names a reactant becomes a column name exactly as written.
        /// </summary>
        string p;
        DataTable dt;
        DataColumn column;
        /// <summary>
        /// Row being filled; it stays assigned across loop iterations in UpdateData until a whole
        /// group of OUTPUT entries has been written into it.
        /// </summary>
        DataRow row;
        System.Globalization.NumberFormatInfo formatInfo =
        (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.
        GetCultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString()).
        NumberFormat.Clone();
        INI ini;

        #endregion /*******  Объявление переменных  *******/

        #region /*******  Методы обработки формы  *******/

        public frmTable(ref List<ResultItem> OUTPUT, ref Schema SCHEMA, ref INI ini, String p)
        {
            InitializeComponent();

            this.OUTPUT = OUTPUT;
            this.SCHEMA = SCHEMA;
            this.ini = ini;
            this.p = p;
            this.Text = p;
            dt = new DataTable();
            // Only the columns are built here; rows appear once UpdateData is called.
            mkTableArea();

        }

        public void UpdateData()
        {          
            // The time caption is recomputed on each refresh: time_unit 0 gives seconds, 1 gives
            // minutes, and any other value gives hours.
            treeList1.Columns[0].Caption = SCHEMA.time_unit == 0 ? "Время, c." : (SCHEMA.time_unit == 1 ? "Время, мин." : "Время, ч.");
            // The tree is detached while the table is cleared and refilled, and it is bound again
            // to dt.DefaultView at the end.
            treeList1.DataSource = null;

            List<CItem> cit = new List<CItem>();
            SCHEMA.GetReactantNames(ref cit);

            dt.Rows.Clear();
            treeList1.Nodes.Clear();

            // i counts the data columns already filled in the current row, and k is the position
            // of the current OUTPUT entry within its group of cit.Count entries.
            int i = 0;
            int k = 0;
            for (int j = 0; j < OUTPUT.Count; j++)
            {
                
                if (k == 0)
                {
                    row = dt.NewRow();
                }
                // index is in ascending reactant order, like the columns, so matches arrive in
                // column order and i lands on the right column. Example: reactants A, B, C and p
                // "C, A'" give columns time, A', C and index [0, 2]; entry k=0 writes A's rate
                // into column 1 and k=2 writes C's concentration into column 2.
                foreach (int item in index)
                {
                    if (item == k)
                    {
                        // A column name ending in an apostrophe selects the rate instead of the
                        // concentration.
                        bool isObs = dt.Columns[i + 1].ColumnName.Contains("'");
                        // The row's time is overwritten by each matching entry, so it ends up as
                        // the time of the last matched entry in the group; with no matching
                        // species it stays empty.
                        row[0] = formatDouble(OUTPUT[j].time, 3);
                        row[i + 1] = isObs ? formatDouble(OUTPUT[j].rate, 3) : formatDouble(OUTPUT[j].conc, 3);
                        i++;
                    }
                }
                k++;
                // After cit.Count entries the row is complete and added, with ID set to the OUTPUT
                // index of the group's last entry and ParentID set to -1. A trailing group shorter
                // than cit.Count is never added.
                if (k >= cit.Count)
                {
                    k = 0;
                    i = 0;
                    row["ID"] = j;
                    row["ParentID"] = -1;
                    dt.Rows.Add(row);                    
                }
            }

            treeList1.DataSource = dt.DefaultView;

        }
        #endregion /*******  Методы обработки формы  *******/
        #region /*******  Методы отрисовки и форматирования значений  *******/
        /// <summary>
        /// Форматтивание значений для таблицы.
        /// </summary>
        /// <param name="d">Значение</param>
        /// <param name="dz">Количество десятичных знаков</param>
        /// <returns>Строку со значением</returns>
        private string formatDouble(double d, int dz)
        {
            //'организуем формирование формата для значения с учетом разделителя целой и десятичной части числа
            //'для замены десятичных знаков так, как указано в настройках программы
            String
                ff = ini.ReadValue("Таблица", "формат") == "Фиксированная запятая" ? "f" : (ini.ReadValue("Таблица", "формат") == "Экспоненциальный" ? "e" : "f"),
                ss = ini.ReadValue("Таблица", "мантисса");
            // The format letter comes from the "формат" setting, "e" for exponential and "f"
            // otherwise, and the "мантисса" setting is appended as the digit count. So "f" with
            // "3" gives "f3", and 1.5 prints as "1,500" under the Russian standard or as "1.500"
            // otherwise.
            if (ini.ReadValue("Таблица", "стандарт") == "русский")
                return d.ToString(ff + ss, CultureInfo.CreateSpecificCulture("ru-ru"));
            else
                return d.ToString(ff + ss, CultureInfo.CreateSpecificCulture("en-us"));
        }
        /// <summary>
        /// Форматтивание значений для таблицы.
        /// </summary>
        /// <param name="d">Значение</param>
        /// <returns>Строку со значением</returns>
        private string formatTime(double d)
        {
            String
                ss = "f5";
            // Time always gets five fixed decimals, and only the separator follows the "стандарт"
            // setting; for example, 2.5 becomes "2,50000" for Russian.
            if (ini.ReadValue("Таблица", "стандарт") == "русский")
                return d.ToString(ss, CultureInfo.CreateSpecificCulture("ru-ru"));
            else
                return d.ToString(ss, CultureInfo.CreateSpecificCulture("en-us"));
        }
        #endregion /*******  Методы отрисовки и форматирования значений  *******/
        #region /*******  Методы обработки области построения результатов  *******/

        /// <summary>
        /// Builds the DataTable and its matching tree columns in a fixed order: time, then the
        /// species columns, then hidden ID and ParentID. index is rebuilt here, so UpdateData
        /// depends on this having run.
        /// </summary>
        private void mkTableArea()
        {

            dt = new DataTable();
            column = new DataColumn();
            column.ColumnName = "time";
            column.Caption = SCHEMA.time_unit == 0 ? "Время, c." : (SCHEMA.time_unit == 1 ? "Время, мин." : "Время, ч.");
            dt.Columns.Add(column);

            TreeListColumn tc = new TreeListColumn();
            tc.Caption = SCHEMA.time_unit == 0 ? "Время, c." : (SCHEMA.time_unit == 1 ? "Время, мин." : "Время, ч.");
            tc.FieldName = "time";
            tc.Name = "time";
            tc.Visible = true;
            tc.VisibleIndex = 0;
            treeList1.Columns.AddRange(new TreeListColumn[] { tc });

            index = new List<int>();
            List<CItem> cit = new List<CItem>();
            SCHEMA.GetReactantNames(ref cit);
            for (int j = 0; j < cit.Count; j++)
            {
                // Each entry of p is compared with each reactant, so an entry list naming one
                // reactant twice, such as "A, A'", yields two columns and two index entries for
                // that reactant.
                for (int i = 0; i < p.Split(new char[] { ',' }).Length; i++)
                {
                    String s1 = Tools.GetTextFrom(cit[j].Name).Trim();
                    String s2 = p.Split(new char[] { ',' })[i].Trim();
                    // Only the text before the first apostrophe is compared, so "A'" matches
                    // reactant A while its column keeps the full name "A'". Entries naming no
                    // reactant get no column.
                    if (s1 == s2.Split('\'')[0])
                    {
                        index.Add(j);
                        column = new DataColumn();
                        column.ColumnName = p.Split(new char[] { ',' })[i].Trim();
                        column.Caption = p.Split(new char[] { ',' })[i].Trim();
                        dt.Columns.Add(column);

                        tc = new TreeListColumn();
                        tc.Caption = p.Split(new char[] { ',' })[i].Trim();
                        tc.FieldName = p.Split(new char[] { ',' })[i].Trim();
                        tc.Name = p.Split(new char[] { ',' })[i].Trim();
                        tc.Visible = true;
                        // Each species column is shown at the place of its data column, after time.
                        tc.VisibleIndex = dt.Columns.Count - 1;
                        treeList1.Columns.AddRange(new TreeListColumn[] { tc });
                    }

                }
            }
            // ID and ParentID are hidden (VisibleIndex -1), so they do not appear on screen and
            // are left out of copying, which uses visible columns only.
            column = new DataColumn();
            column.ColumnName = "ID";
            column.Caption = "ID";
            dt.Columns.Add(column);

            tc = new TreeListColumn();
            tc.Caption = "ID";
            tc.FieldName = "ID";
            tc.Name = "ID";
            tc.Visible = false;
            tc.VisibleIndex = -1;
            treeList1.Columns.AddRange(new TreeListColumn[] { tc });

            column = new DataColumn();
            column.ColumnName = "ParentID";
            column.Caption = "ParentID";
            dt.Columns.Add(column);

            tc = new TreeListColumn();
            tc.Caption = "ParentID";
            tc.FieldName = "ParentID";
            tc.Name = "ParentID";
            tc.Visible = false;
            tc.VisibleIndex = -1;
            treeList1.Columns.AddRange(new TreeListColumn[] { tc });

        }

        #endregion /*******  Методы обработки области построения результатов  *******/

        protected override bool GetAllowSkin()
        {
            // Skinning is off in the designer. When the form follows the global form-skin setting,
            // it is also off for borderless forms and whenever ControlBox equals whether the
            // caption is empty; otherwise it depends on the active look-and-feel style being a
            // skin.
            if (DesignMode) return false;
            if (AllowFormSkin == DevExpress.Skins.SkinManager.AllowFormSkins)
            {
                if (FormBorderStyle == FormBorderStyle.None) return false;
                if (ControlBox == string.IsNullOrEmpty(Text)) return false;
                return LookAndFeel.ActiveStyle == ActiveLookAndFeelStyle.Skin;
            }
            return base.GetAllowSkin();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Ctrl+C is handled here and returns true so the key goes no further; any failure
                // while copying is shown in a plain message box instead of escaping.
                case Keys.C | Keys.Control:
                    try 
                    {
                        CopySelectedToClipboard();
                        XtraMessageBox.Show("Данные скопированы в буфер обмена.", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } 
                    catch (Exception e) 
                    {
                        MessageBox.Show(e.Message);
                    }
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void CopySelectedToClipboard()
        {
            if (treeList1 == null) return;
            if (treeList1.Selection.Count == 0) return;
            string result = string.Empty;
            // Columns are collected by visible index, so copied cells follow the on-screen order
            // and hidden columns are left out.
            TreeListColumn[] columns = new TreeListColumn[treeList1.VisibleColumnCount];
            for (int i = 0; i < treeList1.VisibleColumnCount; i++)
                columns[i] = treeList1.GetColumnByVisibleIndex(i);
            foreach (TreeListNode node in treeList1.Selection)
                result += GetNodeText(node, columns) + "\n";
            // The final newline is removed so the text ends with the last row.
            if (result.EndsWith("\n"))
                result = result.Remove(result.Length - "\n".Length, "\n".Length);
            // All dots become commas when the current culture's currency decimal separator is a
            // comma, and otherwise all commas become dots. For example, "1.500" becomes "1,500" on
            // a comma culture, whatever the table setting.
            string s = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            result = s == "," ? result.Replace(".", ",") : result.Replace(",", ".");
            Clipboard.SetDataObject(result);
        }
        public string GetNodeText(TreeListNode node, TreeListColumn[] columns)
        {
            string result = string.Empty;
            // A null node gives an empty line; otherwise cells are joined by tabs and the trailing
            // tab is removed.
            if (node == null) return result;
            foreach (TreeListColumn col in columns)
                result += node.GetDisplayText(col) + "\t";
            if (result.EndsWith("\t"))
                result = result.Remove(result.Length - "\t".Length, "\t".Length);
            return result;
        }
    }
}
