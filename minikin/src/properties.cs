/*
 * Shows one variant of a reaction schema for editing, in two grids: reactants with their current
 * concentrations, and reactions with their rate constants. LoadSchemaParameters takes names from
 * SCHEMA and values from VARIANT. Each cell edit, constraint toggle and time change is written
 * straight back to VARIANT. The isLoad flag is shared by every handler, so that filling controls
 * in code is not taken as a user edit. Time appears in the unit chosen in ddl_time, but it is
 * stored in seconds: index 0 uses a factor of 1, index 1 uses 60, and any other index uses 3600.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataGridViewRichTextBox;
using GUI;
using minikin.Properties;

namespace minikin
{
	public class properties : DevExpress.XtraEditors.XtraForm
	{
		private Schema SCHEMA;
		public Variant VARIANT;
		public System.Windows.Forms.DataGridView listReactants;
		public System.Windows.Forms.DataGridView listReactions;
		public TimePanel TIMEPANEL;
		private bool isLoad;
		/// <summary>
		/// Text of txtTime at the moment it got focus; Escape restores this text.
		/// </summary>
		private string txtTimeOldValue = "";
		private System.Globalization.NumberFormatInfo formatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.GetCultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString()).NumberFormat.Clone();
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraTab.XtraTabControl tab;
		private DevExpress.XtraTab.XtraTabPage tab_reactants;
		private DevExpress.XtraTab.XtraTabPage tab_reactions;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.Utils.ImageCollection imageCollection1;
		private DataGridViewRichTextBoxColumn Column1;
		private DataGridViewRichTextBoxColumn Column2;
		private DataGridViewImageColumn Column3;
		private DataGridViewCheckBoxColumn Column4;
		private DataGridViewRichTextBoxColumn dataGridViewRichTextBoxColumn3;
		private DataGridViewRichTextBoxColumn dataGridViewRichTextBoxColumn4;
		private DataGridViewRichTextBoxColumn Column5;
		public DevExpress.XtraEditors.TextEdit txtTime;
		public DevExpress.XtraEditors.ComboBoxEdit ddl_time;

		/// <summary>
		/// Signature for callbacks that are queued with BeginInvoke after a failed cell edit; it
		/// takes a column index and a row index.
		/// </summary>
		private delegate void SetColumnIndex(int index, int rowIndex);

		public properties(ref Schema schema, ref Variant variant)
		{
			// Set before InitializeComponent so that events raised while the controls are built
			// are ignored. Only the object references are kept, so reassigning the caller's
			// variables later has no effect here.
			this.isLoad = true;
			this.InitializeComponent();
			this.SCHEMA = schema;
			this.VARIANT = variant;
			this.LoadSchemaParameters();
		}

		public void LoadSchemaParameters()
		{
			this.isLoad = true;
			this.listReactants.Rows.Clear();
			this.listReactions.Rows.Clear();
			this.txtTime.Text = "0";
			// With no schema text or no variant, the grids stay empty and the time shows 0. The
			// method returns here, before isLoad is reset, so it stays true.
			if (this.SCHEMA.getText(true).Length == 0 || this.VARIANT == null)
			{
				return;
			}
			List<CItem> list = new List<CItem>();
			this.SCHEMA.GetReactantNames(ref list);
			// Constraint flags are read by position, so index must advance only for rows actually
			// added; a failed reactant shifts no index.
			int index = 0;
			foreach (CItem cItem in list)
			{
				try
				{
					// An empty data string means no experimental points, so the row gets the gray
					// clock icon.
					if (this.VARIANT.getData(cItem.Name).Length == 0)
					{
						this.listReactants.Rows.Add(new object[]
						{
							cItem.Name,
							this.VARIANT.getCurConc(cItem.Name, false),
							Resources.clock_gray,
							this.VARIANT.isConstraint(index)
						});
					}
					else
					{
						this.listReactants.Rows.Add(new object[]
						{
							cItem.Name,
							this.VARIANT.getCurConc(cItem.Name, false),
							Resources.clock,
							this.VARIANT.isConstraint(index)
						});
					}
					index++;
				}
				catch
				{
					MessageBox.Show(cItem.Name);
				}
			}
			this.SCHEMA.GetReactionNames(ref list);
			foreach (CItem cItem in list)
			{
				// Orders 1 to 3 each pick an RTF units string for the third column; any other
				// order leaves that cell empty.
				int order = this.SCHEMA.getRCOrder(cItem.Name);
				string format = "";
				switch (order)
				{
				case 1:
					format = "{\\rtf1 1/\\u1089;}";
					break;
				case 2:
					format = "{\\rtf1 \\u1083;/\\u1084;\\u1086;\\u1083;\\u1100;/\\u1089; }";
					break;
				case 3:
					format = "{\\rtf1 \\u1083;\\super 2\\nosupersub/\\u1084;\\u1086;\\u1083;\\u1100;/\\super 2\\nosupersub\\u1089;}";
					break;
				}
				this.listReactions.Rows.Add(new object[]
				{
					cItem.Name,
					this.VARIANT.getRateQuot(cItem.Name, false),
					format
				});
			}
			// This runs while isLoad is still true, so ddl_time_SelectedIndexChanged does not
			// convert the time again.
			this.ddl_time.SelectedIndex = this.SCHEMA.time_unit;
			// Converts stored seconds to the schema's unit. For example, 7200 s shows as 120 with
			// index 1 and as 2 with index 2.
			this.txtTime.Text = ((this.SCHEMA.time_unit == 1) ? (this.VARIANT.getTime() / 60.0).ToString() : ((this.SCHEMA.time_unit == 2) ? (this.VARIANT.getTime() / 60.0 / 60.0).ToString() : this.VARIANT.getTime().ToString()));
			this.isLoad = false;
			this.tab_reactions.Focus();
		}

		protected override bool GetAllowSkin()
		{
			if (base.DesignMode)
			{
				return false;
			}
			if (this.AllowFormSkin != DevExpress.Skins.SkinManager.AllowFormSkins)
			{
				return base.GetAllowSkin();
			}
			// Skins the form only when it has a border, when the ControlBox flag differs from
			// whether the caption is empty, and when the active look-and-feel style is WindowsXP.
			return this.FormBorderStyle != FormBorderStyle.None && this.ControlBox != string.IsNullOrEmpty(base.Text) && base.LookAndFeel.ActiveStyle == DevExpress.LookAndFeel.ActiveLookAndFeelStyle.WindowsXP;
		}

		private void listReactants_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (this.isLoad)
			{
				return;
			}
			string name = this.listReactants.Rows[e.RowIndex].Cells[0].Value.ToString();
			string value = this.listReactants.Rows[e.RowIndex].Cells[1].Value.ToString();
			try
			{
				// VARIANT parses the text and may throw. The message is shown, and SetReactantCell
				// is posted so that it runs after this end-edit event has finished.
				this.VARIANT.setValue(name, value);
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
				properties.SetColumnIndex method = new properties.SetColumnIndex(this.SetReactantCell);
				this.listReactants.BeginInvoke(method, new object[]
				{
					1,
					e.RowIndex
				});
			}
		}

		private void listReactions_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (this.isLoad)
			{
				return;
			}
			try
			{
				string name = this.listReactions.Rows[e.RowIndex].Cells[0].Value.ToString();
				string value = this.listReactions.Rows[e.RowIndex].Cells[1].Value.ToString();
				this.VARIANT.setValue(name, value);
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
				properties.SetColumnIndex method = new properties.SetColumnIndex(this.SetReactionCell);
				this.listReactions.BeginInvoke(method, new object[]
				{
					1,
					e.RowIndex
				});
			}
		}

		private void listReactants_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (this.isLoad)
			{
				return;
			}
			// Shared by both grids. Selecting all the text means that typing replaces the old
			// value instead of being added to it.
			RichTextBox richTextBox = (RichTextBox)((DataGridView)sender).EditingControl;
			richTextBox.SelectAll();
		}

		private void listReactants_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void listReactions_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void SetReactantCell(int index, int rowIndex)
		{
		}

		private void SetReactionCell(int index, int rowIndex)
		{
		}

		private void properties_Load(object sender, EventArgs e)
		{
			this.isLoad = false;
		}

		private void listReactants_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == 1 || e.ColumnIndex == 0)
			{
				// A click on the name cell or the value cell opens the value cell for editing.
				this.listReactants.Rows[e.RowIndex].Cells[1].Selected = true;
				this.listReactants.BeginEdit(true);
			}
			if (e.ColumnIndex == 2)
			{
				DataGridView dataGridView = (DataGridView)sender;
				DataGridViewImageCell dataGridViewImageCell = (DataGridViewImageCell)dataGridView.Rows[e.RowIndex].Cells[2];
				this.TIMEPANEL = new TimePanel(ref this.VARIANT, ref this.listReactants, this.ddl_time.SelectedIndex);
				this.TIMEPANEL.treeExpList.Nodes.Clear();
				// The data is "scale|points". For example, "60|0 1.5,10 0.8," gives scale 60 and
				// the nodes (0, "1.5") and (10, "0.8"). The text after the last comma is skipped
				// by the loop bound. Without a '|', the whole string is used both as the scale and
				// as the points.
				string[] data = this.VARIANT.getData(this.listReactants.Rows[e.RowIndex].Cells[0].Value.ToString()).Trim().Split(new char[]
				{
					'|'
				});
				string scale = data[0];
				string pointText = (data.Length > 1) ? data[1] : data[0];
				if (scale == "60")
				{
					this.TIMEPANEL.ddl_time.SelectedIndex = 1;
				}
				else if (scale == "3600")
				{
					this.TIMEPANEL.ddl_time.SelectedIndex = 2;
				}
				else
				{
					this.TIMEPANEL.ddl_time.SelectedIndex = 0;
				}
				if (pointText.Length > 1)
				{
					string[] points = pointText.Split(new char[]
					{
						','
					});
					for (int i = 0; i < points.Length - 1; i++)
					{
						string[] pair = points[i].Trim().Split(new char[]
						{
							' '
						});
						// Times are parsed with the invariant culture, so the decimal separator is
						// always '.'. Values are kept as text.
						double value = Convert.ToDouble(pair[0], System.Globalization.CultureInfo.InvariantCulture);
						this.TIMEPANEL.treeExpList.AppendNode(new object[]
						{
							value,
							pair[1]
						}, -1);
					}
				}
				// An empty row is added after the existing points.
				this.TIMEPANEL.treeExpList.AppendNode(new object[]
				{
					"",
					""
				}, -1);
				this.TIMEPANEL.ShowDialog();
				this.TIMEPANEL.Dispose();
				// The data is read again after the dialog closes, and the icon shows whether a
				// non-empty points section is now stored.
				string[] newData = this.VARIANT.getData(dataGridView.Rows[e.RowIndex].Cells[0].Value.ToString()).Split(new char[]
				{
					'|'
				});
				dataGridViewImageCell.Value = ((newData.Length > 1 && newData[1].Length > 0) ? Resources.clock : Resources.clock_gray);
				return;
			}
			if (e.ColumnIndex == 3)
			{
				// The check box is toggled by hand and sent to VARIANT by reactant name. Note that
				// LoadSchemaParameters reads the same flags by row position.
				this.listReactants.Rows[e.RowIndex].Cells[3].Value = !(bool)this.listReactants.Rows[e.RowIndex].Cells[3].Value;
				this.VARIANT.setConstraint(this.listReactants.Rows[e.RowIndex].Cells[0].Value.ToString(), (bool)this.listReactants.Rows[e.RowIndex].Cells[3].Value);
				this.listReactants.EndEdit();
			}
		}

		private void listReactions_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			this.listReactions.Rows[e.RowIndex].Cells[1].Selected = true;
			this.listReactions.BeginEdit(true);
		}

		private void txtTime_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				try
				{
					// The text is first written through setValue so that VARIANT parses it. The
					// number is then read back with getTime, scaled to seconds and written again.
					// For example, "2" with index 2 is stored as 7200.
					double unit = (this.SCHEMA.time_unit == 0) ? 1.0 : ((this.SCHEMA.time_unit == 1) ? 60.0 : 3600.0);
					double time = 0.0;
					this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + this.txtTime.Text + "}");
					time = this.VARIANT.getTime();
					time *= unit;
					this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + time.ToString() + "}");
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
				}
				this.tab.Focus();
				return;
			}
			if (e.KeyCode == Keys.Escape)
			{
				// Escape discards the typed text without writing anything to VARIANT.
				this.txtTime.Text = this.txtTimeOldValue;
				this.tab.Focus();
			}
		}

		private void ddl_time_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.isLoad)
			{
				return;
			}
			// The new unit is saved in the schema first, so the current text is read in the newly
			// selected unit. For example, "2" becomes 120 s after switching to index 1.
			this.SCHEMA.time_unit = this.ddl_time.SelectedIndex;
			double unit = (this.SCHEMA.time_unit == 0) ? 1.0 : ((this.SCHEMA.time_unit == 1) ? 60.0 : 3600.0);
			double time = 0.0;
			try
			{
				this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + this.txtTime.Text + "}");
				time = this.VARIANT.getTime();
				time *= unit;
				this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + time.ToString() + "}");
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
			}
			this.tab.Focus();
		}

		private void txtTime_Enter(object sender, EventArgs e)
		{
			// The value is saved here for the Escape handler in txtTime_KeyDown.
			this.txtTimeOldValue = this.txtTime.Text;
			this.txtTime.BackColor = Color.White;
		}

		private void txtTime_Leave(object sender, EventArgs e)
		{
			// Leaving the box commits its text using the same three-step conversion as Return.
			this.txtTime.BackColor = Color.FromArgb(243, 248, 255);
			try
			{
				double unit = (this.SCHEMA.time_unit == 0) ? 1.0 : ((this.SCHEMA.time_unit == 1) ? 60.0 : 3600.0);
				double time = 0.0;
				this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + this.txtTime.Text + "}");
				time = this.VARIANT.getTime();
				time *= unit;
				this.VARIANT.setValue("{\\rtf1 time }", "{\\rtf1 " + time.ToString() + "}");
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of the columns fixes the indexes used by the handlers. For reactants these are
		/// 0 name, 1 value, 2 clock image and 3 constraint check box; for reactions they are 0
		/// name, 1 value and 2 units. The three ddl_time items give indexes 0 to 2, which are the
		/// time-unit indexes used everywhere.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(properties));
			this.tab = new DevExpress.XtraTab.XtraTabControl();
			this.tab_reactants = new DevExpress.XtraTab.XtraTabPage();
			this.listReactants = new DataGridView();
			this.Column1 = new DataGridViewRichTextBoxColumn();
			this.Column2 = new DataGridViewRichTextBoxColumn();
			this.Column3 = new DataGridViewImageColumn();
			this.Column4 = new DataGridViewCheckBoxColumn();
			this.tab_reactions = new DevExpress.XtraTab.XtraTabPage();
			this.listReactions = new DataGridView();
			this.dataGridViewRichTextBoxColumn3 = new DataGridViewRichTextBoxColumn();
			this.dataGridViewRichTextBoxColumn4 = new DataGridViewRichTextBoxColumn();
			this.Column5 = new DataGridViewRichTextBoxColumn();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.txtTime = new DevExpress.XtraEditors.TextEdit();
			this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
			this.ddl_time = new DevExpress.XtraEditors.ComboBoxEdit();
			((ISupportInitialize)this.tab).BeginInit();
			this.tab.SuspendLayout();
			this.tab_reactants.SuspendLayout();
			((ISupportInitialize)this.listReactants).BeginInit();
			this.tab_reactions.SuspendLayout();
			((ISupportInitialize)this.listReactions).BeginInit();
			((ISupportInitialize)this.txtTime.Properties).BeginInit();
			((ISupportInitialize)this.imageCollection1).BeginInit();
			((ISupportInitialize)this.ddl_time.Properties).BeginInit();
			base.SuspendLayout();
			this.tab.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.tab.Appearance.BackColor = Color.Transparent;
			this.tab.Appearance.Options.UseBackColor = true;
			this.tab.Location = new Point(12, 12);
			this.tab.Name = "tab";
			this.tab.SelectedTabPage = this.tab_reactants;
			this.tab.Size = new Size(349, 322);
			this.tab.TabIndex = 0;
			this.tab.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
			{
				this.tab_reactants,
				this.tab_reactions
			});
			this.tab_reactants.Controls.Add(this.listReactants);
			this.tab_reactants.Name = "tab_reactants";
			this.tab_reactants.Size = new Size(342, 294);
			this.tab_reactants.Text = "Реагенты";
			this.listReactants.AllowUserToAddRows = false;
			this.listReactants.AllowUserToDeleteRows = false;
			this.listReactants.AllowUserToResizeRows = false;
			dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.listReactants.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
			this.listReactants.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.listReactants.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.listReactants.BackgroundColor = Color.FromArgb(243, 248, 255);
			this.listReactants.BorderStyle = BorderStyle.None;
			this.listReactants.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.listReactants.ColumnHeadersVisible = false;
			this.listReactants.Columns.AddRange(new DataGridViewColumn[]
			{
				this.Column1,
				this.Column2,
				this.Column3,
				this.Column4
			});
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 27.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = Color.White;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			this.listReactants.DefaultCellStyle = dataGridViewCellStyle2;
			this.listReactants.Dock = DockStyle.Fill;
			this.listReactants.GridColor = SystemColors.GradientInactiveCaption;
			this.listReactants.Location = new Point(0, 0);
			this.listReactants.MultiSelect = false;
			this.listReactants.Name = "listReactants";
			this.listReactants.RowHeadersVisible = false;
			this.listReactants.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			this.listReactants.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.listReactants.RowTemplate.Height = 16;
			this.listReactants.RowTemplate.Resizable = DataGridViewTriState.False;
			this.listReactants.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.listReactants.Size = new Size(342, 294);
			this.listReactants.TabIndex = 0;
			this.listReactants.CellEndEdit += new DataGridViewCellEventHandler(this.listReactants_CellEndEdit);
			this.listReactants.CellClick += new DataGridViewCellEventHandler(this.listReactants_CellClick);
			this.listReactants.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.listReactants_EditingControlShowing);
			this.listReactants.CellEnter += new DataGridViewCellEventHandler(this.listReactants_CellEnter);
			this.Column1.FillWeight = 101.1144f;
			this.Column1.HeaderText = "Реагент";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column2.FillWeight = 101.1144f;
			this.Column2.HeaderText = "Значение";
			this.Column2.Name = "Column2";
			this.Column2.Resizable = DataGridViewTriState.True;
			this.Column2.SortMode = DataGridViewColumnSortMode.Automatic;
			this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.Column3.FillWeight = 20f;
			this.Column3.HeaderText = "Эксперимент";
			this.Column3.Image = Resources.clock_gray;
			this.Column3.MinimumWidth = 20;
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			this.Column3.Resizable = DataGridViewTriState.False;
			this.Column3.SortMode = DataGridViewColumnSortMode.Automatic;
			this.Column3.ToolTipText = "Экспериментальные данные";
			this.Column3.Width = 20;
			this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.Column4.FillWeight = 20f;
			this.Column4.HeaderText = "Константа";
			this.Column4.MinimumWidth = 20;
			this.Column4.Name = "Column4";
			this.Column4.Width = 20;
			this.tab_reactions.Controls.Add(this.listReactions);
			this.tab_reactions.Name = "tab_reactions";
			this.tab_reactions.Size = new Size(342, 294);
			this.tab_reactions.Text = "Константы";
			this.listReactions.AllowUserToAddRows = false;
			this.listReactions.AllowUserToDeleteRows = false;
			this.listReactions.AllowUserToResizeRows = false;
			this.listReactions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.listReactions.BackgroundColor = Color.FromArgb(243, 248, 255);
			this.listReactions.BorderStyle = BorderStyle.None;
			this.listReactions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.listReactions.ColumnHeadersVisible = false;
			this.listReactions.Columns.AddRange(new DataGridViewColumn[]
			{
				this.dataGridViewRichTextBoxColumn3,
				this.dataGridViewRichTextBoxColumn4,
				this.Column5
			});
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = SystemColors.Window;
			dataGridViewCellStyle3.Font = new Font("Tahoma", 8.25f);
			dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = Color.White;
			dataGridViewCellStyle3.SelectionForeColor = Color.Black;
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
			this.listReactions.DefaultCellStyle = dataGridViewCellStyle3;
			this.listReactions.Dock = DockStyle.Fill;
			this.listReactions.GridColor = SystemColors.GradientInactiveCaption;
			this.listReactions.Location = new Point(0, 0);
			this.listReactions.MultiSelect = false;
			this.listReactions.Name = "listReactions";
			this.listReactions.RowHeadersVisible = false;
			this.listReactions.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			this.listReactions.RowTemplate.Height = 16;
			this.listReactions.RowTemplate.Resizable = DataGridViewTriState.False;
			this.listReactions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.listReactions.Size = new Size(342, 294);
			this.listReactions.TabIndex = 2;
			this.listReactions.CellEndEdit += new DataGridViewCellEventHandler(this.listReactions_CellEndEdit);
			this.listReactions.CellClick += new DataGridViewCellEventHandler(this.listReactions_CellClick);
			this.listReactions.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.listReactants_EditingControlShowing);
			this.listReactions.CellEnter += new DataGridViewCellEventHandler(this.listReactions_CellEnter);
			this.dataGridViewRichTextBoxColumn3.HeaderText = "Реагент";
			this.dataGridViewRichTextBoxColumn3.Name = "dataGridViewRichTextBoxColumn3";
			this.dataGridViewRichTextBoxColumn3.ReadOnly = true;
			dataGridViewCellStyle4.SelectionBackColor = Color.White;
			dataGridViewCellStyle4.SelectionForeColor = Color.Black;
			this.dataGridViewRichTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridViewRichTextBoxColumn4.HeaderText = "Значение";
			this.dataGridViewRichTextBoxColumn4.Name = "dataGridViewRichTextBoxColumn4";
			this.Column5.HeaderText = "Ед. Изм.";
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			this.labelControl1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.labelControl1.Location = new Point(249, 13);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new Size(34, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Время:";
			this.txtTime.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.txtTime.Location = new Point(289, 9);
			this.txtTime.Name = "txtTime";
			this.txtTime.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.txtTime.Properties.Appearance.BackColor = Color.FromArgb(243, 248, 255);
			this.txtTime.Properties.Appearance.Options.UseBackColor = true;
			this.txtTime.Size = new Size(37, 20);
			this.txtTime.TabIndex = 2;
			this.txtTime.Leave += new EventHandler(this.txtTime_Leave);
			this.txtTime.Enter += new EventHandler(this.txtTime_Enter);
			this.txtTime.KeyDown += new KeyEventHandler(this.txtTime_KeyDown);
			this.imageCollection1.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)componentResourceManager.GetObject("imageCollection1.ImageStream");
			this.imageCollection1.Images.SetKeyName(0, "accept.png");
			this.ddl_time.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.ddl_time.EditValue = "С";
			this.ddl_time.Location = new Point(328, 9);
			this.ddl_time.Name = "ddl_time";
			this.ddl_time.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			this.ddl_time.Properties.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
			this.ddl_time.Properties.Items.AddRange(new object[]
			{
				"С",
				"М",
				"Ч"
			});
			this.ddl_time.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ddl_time.Size = new Size(30, 20);
			this.ddl_time.TabIndex = 2;
			this.ddl_time.SelectedIndexChanged += new EventHandler(this.ddl_time_SelectedIndexChanged);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(373, 346);
			base.Controls.Add(this.ddl_time);
			base.Controls.Add(this.txtTime);
			base.Controls.Add(this.labelControl1);
			base.Controls.Add(this.tab);
			base.Name = "properties";
			base.ShowIcon = false;
			this.Text = "Свойства схемы";
			base.Load += new EventHandler(this.properties_Load);
			((ISupportInitialize)this.tab).EndInit();
			this.tab.ResumeLayout(false);
			this.tab_reactants.ResumeLayout(false);
			((ISupportInitialize)this.listReactants).EndInit();
			this.tab_reactions.ResumeLayout(false);
			((ISupportInitialize)this.listReactions).EndInit();
			((ISupportInitialize)this.txtTime.Properties).EndInit();
			((ISupportInitialize)this.imageCollection1).EndInit();
			((ISupportInitialize)this.ddl_time.Properties).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
