/*
 * Modal dialog that lists each reaction with its current constant. On Shown it hands itself to
 * Schema.fOptim, and Stop marks btnStop.Tag. Save writes the tree's constants back to the variant.
 * Save and Cancel start disabled and the control box is hidden, so the dialog cannot be closed
 * until Schema.startOptimize enables them after SchemaOptimize returns.
 */
using System;
using System.Collections.Generic;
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
	/// Fits the rate constants to the experimental data. GUI.Schema.stModifyForm finds
	/// treeElements, btnStop, btnSave and btnCancel on this form by name.
	/// </summary>
	public class frmOptim : XtraForm
	{
		private Schema SCHEMA;
		private Variant VARIANT;

		private TreeList treeElements;
		private TreeListColumn colReaction;
		private TreeListColumn colConst;
		private SimpleButton btnStop;
		private SimpleButton btnSave;
		private SimpleButton btnCancel;
		private LabelControl lblStep;

		public frmOptim(ref Schema schema, ref Variant variant)
		{
			this.InitializeComponent();
			this.SCHEMA = schema;
			this.VARIANT = variant;
			List<CItem> list = new List<CItem>();
			this.SCHEMA.GetReactionNames(ref list);
			foreach (CItem cItem in list)
			{
				// Column 0 holds the name and column 1 a boxed double. A parent of -1 makes the
				// node a root node.
				this.treeElements.AppendNode(new object[]
				{
					cItem.XMLName,
					Convert.ToDouble(this.VARIANT.getRateQuot(cItem.Name, true), CultureInfo.InvariantCulture)
				}, -1);
			}
		}

		private void frmOptim_Shown(object sender, EventArgs e)
		{
			XtraForm form = this;
			this.SCHEMA.fOptim(ref form);
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			// stModifyForm compares the Tag with this literal by reference.
			this.btnStop.Tag = "1";
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			foreach (TreeListNode node in this.treeElements.Nodes)
			{
				// The cast needs column 1 to hold a double, as written here and by UpdForm. "R"
				// keeps the value round-trippable.
				this.VARIANT.setValue(node.GetValue(0).ToString(), ((double)node.GetValue(1)).ToString("R", CultureInfo.InvariantCulture));
			}
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			this.treeElements = new TreeList();
			this.colReaction = new TreeListColumn();
			this.colConst = new TreeListColumn();
			this.btnStop = new SimpleButton();
			this.btnSave = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.lblStep = new LabelControl();
			((ISupportInitialize)this.treeElements).BeginInit();
			base.SuspendLayout();
			this.treeElements.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.treeElements.Columns.AddRange(new TreeListColumn[] { this.colReaction, this.colConst });
			this.treeElements.Location = new Point(12, 12);
			this.treeElements.Name = "treeElements";
			this.treeElements.OptionsBehavior.Editable = false;
			this.treeElements.OptionsView.ShowIndicator = false;
			this.treeElements.Size = new Size(376, 180);
			this.treeElements.TabIndex = 0;
			this.colReaction.Caption = "Реакция";
			this.colReaction.FieldName = "reaction";
			this.colReaction.Name = "colReaction";
			this.colReaction.Visible = true;
			this.colReaction.VisibleIndex = 0;
			this.colConst.Caption = "Константа";
			this.colConst.FieldName = "constant";
			this.colConst.Name = "colConst";
			this.colConst.Visible = true;
			this.colConst.VisibleIndex = 1;
			this.lblStep.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.lblStep.Location = new Point(12, 200);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new Size(376, 13);
			this.btnStop.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnStop.Location = new Point(152, 222);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new Size(75, 23);
			this.btnStop.TabIndex = 1;
			this.btnStop.Text = "Стоп";
			this.btnStop.Click += new EventHandler(this.btnStop_Click);
			this.btnSave.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnSave.Enabled = false;
			this.btnSave.Location = new Point(233, 222);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(75, 23);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "Сохранить";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new Point(314, 222);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(400, 257);
			base.Controls.Add(this.treeElements);
			base.Controls.Add(this.lblStep);
			base.Controls.Add(this.btnStop);
			base.Controls.Add(this.btnSave);
			base.Controls.Add(this.btnCancel);
			base.Name = "frmOptim";
			base.ControlBox = false;
			base.ShowIcon = false;
			this.Text = "Оптимизация констант";
			base.Shown += new EventHandler(this.frmOptim_Shown);
			((ISupportInitialize)this.treeElements).EndInit();
			base.ResumeLayout(false);
		}
	}
}
