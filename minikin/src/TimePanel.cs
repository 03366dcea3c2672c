/*
 * Dialog that edits one reactant's points in a two-column tree with a time-unit box. OK writes the
 * built string to the variant under the grid's current row name, and Cancel closes without
 * writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using GUI;

namespace minikin
{
	/// <summary>
	/// The experimental data of the reactant in the grid's current row: time and value points and
	/// the unit of time. OK stores them as "scale|t v, t v, ..." with scale 1, 60 or 3600.
	/// </summary>
	public class TimePanel : XtraForm
	{
		private Variant VARIANT;
		private DataGridView listReactants;

		public TreeList treeExpList;
		public ComboBoxEdit ddl_time;
		private TreeListColumn colTime;
		private TreeListColumn colValue;
		private SimpleButton btnOK;
		private SimpleButton btnCancel;

		public TimePanel(ref Variant variant, ref DataGridView listReactants, int timeUnit)
		{
			this.InitializeComponent();
			this.VARIANT = variant;
			this.listReactants = listReactants;
			this.ddl_time.SelectedIndex = timeUnit;
		}

		/// <summary>The cell's number, with a point or a comma as the decimal separator.</summary>
		private static bool TryNumber(object cell, out double value)
		{
			// A null cell becomes "" and fails to parse. "1,5" becomes "1.5" and parses as 1.5.
			string text = Convert.ToString(cell, CultureInfo.InvariantCulture).Trim().Replace(',', '.');
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string data = (this.ddl_time.SelectedIndex == 1) ? "60|" : ((this.ddl_time.SelectedIndex == 2) ? "3600|" : "1|");
			foreach (TreeListNode node in this.treeExpList.Nodes)
			{
				double time, value;
				// Rows where either cell is not a number are left out.
				if (TryNumber(node.GetValue(0), out time) && TryNumber(node.GetValue(1), out value))
				{
					// "R" keeps each double round-trippable. Every pair ends with a comma, for
					// example "60|0 2.5,30 1.25,".
					data += time.ToString("R", CultureInfo.InvariantCulture) + " " + value.ToString("R", CultureInfo.InvariantCulture) + ",";
				}
			}
			// Needs a current row in the grid; its cell 0 holds the reactant name that keys the
			// data.
			this.VARIANT.setData(this.listReactants.CurrentRow.Cells[0].Value.ToString(), data);
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			this.treeExpList = new TreeList();
			this.colTime = new TreeListColumn();
			this.colValue = new TreeListColumn();
			this.ddl_time = new ComboBoxEdit();
			this.btnOK = new SimpleButton();
			this.btnCancel = new SimpleButton();
			((ISupportInitialize)this.treeExpList).BeginInit();
			((ISupportInitialize)this.ddl_time.Properties).BeginInit();
			base.SuspendLayout();
			this.treeExpList.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.treeExpList.Columns.AddRange(new TreeListColumn[] { this.colTime, this.colValue });
			this.treeExpList.Location = new Point(12, 12);
			this.treeExpList.Name = "treeExpList";
			this.treeExpList.OptionsView.ShowIndicator = false;
			this.treeExpList.Size = new Size(236, 200);
			this.treeExpList.TabIndex = 0;
			this.colTime.Caption = "Время";
			this.colTime.FieldName = "time";
			this.colTime.Name = "colTime";
			this.colTime.Visible = true;
			this.colTime.VisibleIndex = 0;
			this.colValue.Caption = "Значение";
			this.colValue.FieldName = "value";
			this.colValue.Name = "colValue";
			this.colValue.Visible = true;
			this.colValue.VisibleIndex = 1;
			this.ddl_time.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.ddl_time.Location = new Point(12, 222);
			this.ddl_time.Name = "ddl_time";
			this.ddl_time.Properties.Items.AddRange(new object[] { "С", "М", "Ч" });
			this.ddl_time.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ddl_time.Size = new Size(40, 20);
			this.ddl_time.TabIndex = 1;
			this.btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOK.Location = new Point(92, 222);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.Location = new Point(173, 222);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(260, 257);
			base.Controls.Add(this.treeExpList);
			base.Controls.Add(this.ddl_time);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.Name = "TimePanel";
			base.ShowIcon = false;
			this.Text = "Экспериментальные данные";
			((ISupportInitialize)this.treeExpList).EndInit();
			((ISupportInitialize)this.ddl_time.Properties).EndInit();
			base.ResumeLayout(false);
		}
	}
}
