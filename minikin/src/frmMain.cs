/*
 * Main window that owns one Schema and the Variant built on it, plus settings read from
 * minikin.ini. The bar opens the schema editor, one reused properties window, a results table
 * computed on each click, and a modal optimization dialog. The schema editor's begin and change
 * events bracket an edit: the first snapshots every name, and the second reports the names that
 * disappeared. After each step that can change the schema, the status bar is refreshed from
 * Schema.Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using GUI;
using kin;

namespace minikin
{
	/// <summary>
	/// The main window: one Schema and its Variant, a bar that opens the schema, properties,
	/// results and optimization windows, the columns of the results table and the schema's status.
	/// </summary>
	public class frmMain : XtraForm
	{
		private Schema SCHEMA;
		private Variant VARIANT;
		private INI ini;
		private properties PROPERTIES;
		// Reactant and reaction names from before the schema was edited.
		private List<string> oldNames = new List<string>();

		private IContainer components;
		private BarManager barManager1;
		private Bar bar1;
		private Bar bar2;
		private BarButtonItem btnSchema;
		private BarButtonItem btnProperties;
		private BarButtonItem btnTable;
		private BarButtonItem btnOptim;
		private BarStaticItem txtStatus;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private LabelControl labelControl1;
		private TextEdit txtP;

		public frmMain()
		{
			this.InitializeComponent();
			this.SCHEMA = new Schema();
			this.VARIANT = new Variant(this.SCHEMA);
			// The file sits next to the assembly. INI reads it in its constructor, so a missing
			// file throws while the window is being built.
			this.ini = new INI(Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "minikin.ini"));
			this.ShowStatus();
		}

		private void ShowStatus()
		{
			this.txtStatus.Caption = this.SCHEMA.Status;
		}

		/// <summary>
		/// Returns reactant names first and, when asked, reaction names after them. GetNames clears
		/// the list, so the second call replaces its contents.
		/// </summary>
		private List<string> Names(bool reactions)
		{
			List<CItem> list = new List<CItem>();
			this.SCHEMA.GetReactantNames(ref list);
			List<string> names = list.ConvertAll(item => item.XMLName);
			if (reactions)
			{
				this.SCHEMA.GetReactionNames(ref list);
				names.AddRange(list.ConvertAll(item => item.XMLName));
			}
			return names;
		}

		private void ReloadProperties()
		{
			if (this.PROPERTIES != null && !this.PROPERTIES.IsDisposed)
			{
				this.PROPERTIES.LoadSchemaParameters();
			}
		}

		private void btnSchema_ItemClick(object sender, ItemClickEventArgs e)
		{
			schema form = new schema(ref this.SCHEMA, ref this.ini);
			form.BeginEditSchemaEvent += new schema.BeginEditSchema(this.schema_BeginEditSchemaEvent);
			form.ChangeSchemaEvent += new schema.ChangeSchema(this.schema_ChangeSchemaEvent);
			form.Show(this);
		}

		private void schema_BeginEditSchemaEvent(object sender)
		{
			this.oldNames = this.Names(true);
		}

		private void schema_ChangeSchemaEvent(object sender)
		{
			this.txtP.Text = string.Join(", ", this.Names(false));
			List<string> names = this.Names(true);
			// Names are compared by string equality, ignoring order. For example, old [A, B, k1]
			// and new [A, k1] give lost [B]; names that were only added give nothing.
			List<string> lost = this.oldNames.FindAll(name => !names.Contains(name));
			if (lost.Count > 0)
			{
				((schema)sender).ShowToolTop(string.Join(", ", lost));
			}
			this.ReloadProperties();
			this.ShowStatus();
		}

		private void btnProperties_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Makes a new window only when none exists or the last one was closed; otherwise the
			// open one is brought forward.
			if (this.PROPERTIES == null || this.PROPERTIES.IsDisposed)
			{
				this.PROPERTIES = new properties(ref this.SCHEMA, ref this.VARIANT);
				this.PROPERTIES.Show(this);
			}
			this.PROPERTIES.Activate();
		}

		private void btnTable_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The core gives time in seconds, concentration and rate for each point and reactant.
			double unit = (this.SCHEMA.time_unit == 0) ? 1.0 : ((this.SCHEMA.time_unit == 1) ? 60.0 : 3600.0);
			// time_unit 0, 1 or 2 gives a divisor of 1, 60 or 3600, so 7200 s shows as 2 when the
			// unit is 2.
			List<ResultItem> rows = new List<ResultItem>();
			using (OUTPUT output = this.SCHEMA.Calculate(this.VARIANT))
			{
				// Reads time, concentration and rate triples. The i + 2 bound skips an incomplete
				// tail: size 7 gives rows from i = 0 and 3, and element 6 is dropped.
				for (int i = 0; i + 2 < output.size(); i += 3)
				{
					rows.Add(new ResultItem(output.op_Subscript(i) / unit, output.op_Subscript(i + 1), output.op_Subscript(i + 2)));
				}
			}
			frmTable table = new frmTable(ref rows, ref this.SCHEMA, ref this.ini, this.txtP.Text);
			table.Show(this);
			table.UpdateData();
			this.ShowStatus();
		}

		private void btnOptim_ItemClick(object sender, ItemClickEventArgs e)
		{
			// ShowDialog blocks until the dialog closes, so properties are reloaded only after any
			// constants were saved.
			using (frmOptim form = new frmOptim(ref this.SCHEMA, ref this.VARIANT))
			{
				form.ShowDialog(this);
			}
			this.ReloadProperties();
			this.ShowStatus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.barManager1 = new BarManager(this.components);
			this.bar1 = new Bar();
			this.bar2 = new Bar();
			this.btnSchema = new BarButtonItem();
			this.btnProperties = new BarButtonItem();
			this.btnTable = new BarButtonItem();
			this.btnOptim = new BarButtonItem();
			this.txtStatus = new BarStaticItem();
			this.barDockControlTop = new BarDockControl();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			this.labelControl1 = new LabelControl();
			this.txtP = new TextEdit();
			((ISupportInitialize)this.barManager1).BeginInit();
			((ISupportInitialize)this.txtP.Properties).BeginInit();
			base.SuspendLayout();
			this.barManager1.Bars.AddRange(new Bar[] { this.bar1, this.bar2 });
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new BarItem[] { this.btnSchema, this.btnProperties, this.btnTable, this.btnOptim, this.txtStatus });
			this.barManager1.MaxItemId = 5;
			this.barManager1.StatusBar = this.bar2;
			this.bar1.BarName = "Main";
			this.bar1.DockStyle = BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[]
			{
				new LinkPersistInfo(this.btnSchema),
				new LinkPersistInfo(this.btnProperties),
				new LinkPersistInfo(this.btnTable),
				new LinkPersistInfo(this.btnOptim)
			});
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Main";
			this.bar2.BarName = "Status bar";
			this.bar2.DockStyle = BarDockStyle.Bottom;
			this.bar2.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.txtStatus) });
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Status bar";
			this.btnSchema.Caption = "Схема";
			this.btnSchema.Id = 0;
			this.btnSchema.Name = "btnSchema";
			this.btnSchema.ItemClick += new ItemClickEventHandler(this.btnSchema_ItemClick);
			this.btnProperties.Caption = "Свойства";
			this.btnProperties.Id = 1;
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.ItemClick += new ItemClickEventHandler(this.btnProperties_ItemClick);
			this.btnTable.Caption = "Таблица";
			this.btnTable.Id = 2;
			this.btnTable.Name = "btnTable";
			this.btnTable.ItemClick += new ItemClickEventHandler(this.btnTable_ItemClick);
			this.btnOptim.Caption = "Оптимизация";
			this.btnOptim.Id = 3;
			this.btnOptim.Name = "btnOptim";
			this.btnOptim.ItemClick += new ItemClickEventHandler(this.btnOptim_ItemClick);
			this.txtStatus.Id = 4;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.TextAlignment = StringAlignment.Near;
			this.labelControl1.Location = new Point(12, 40);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new Size(110, 13);
			this.labelControl1.Text = "Столбцы таблицы:";
			this.txtP.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txtP.Location = new Point(128, 37);
			this.txtP.Name = "txtP";
			this.txtP.Size = new Size(320, 20);
			this.txtP.TabIndex = 0;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(460, 100);
			base.Controls.Add(this.txtP);
			base.Controls.Add(this.labelControl1);
			base.Controls.Add(this.barDockControlLeft);
			base.Controls.Add(this.barDockControlRight);
			base.Controls.Add(this.barDockControlBottom);
			base.Controls.Add(this.barDockControlTop);
			base.Name = "frmMain";
			this.Text = "minikin";
			((ISupportInitialize)this.barManager1).EndInit();
			((ISupportInitialize)this.txtP.Properties).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
