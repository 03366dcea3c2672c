// Stand-in for the DataGridViewRichTextBox component, which no package registry serves; written for this project.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataGridViewRichTextBox
{
	public class DataGridViewRichTextBoxColumn : DataGridViewColumn
	{
		public DataGridViewRichTextBoxColumn() : base(new DataGridViewRichTextBoxCell())
		{
		}
	}

	// The cell's Value is an RTF string; the grid shows its plain text.
	public class DataGridViewRichTextBoxCell : DataGridViewTextBoxCell
	{
		private static RichTextBox converter;

		public override Type EditType => typeof(DataGridViewRichTextBoxEditingControl);
		public override Type ValueType => typeof(string);

		public static bool IsRtf(string s) => s != null && s.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal);

		public static string GetPlainText(string s)
		{
			if (!IsRtf(s))
				return s;
			if (converter == null)
				converter = new RichTextBox();
			try
			{
				converter.Rtf = s;
				return converter.Text.Trim();
			}
			catch (ArgumentException)
			{
				return s;
			}
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			if (value is string s)
				return GetPlainText(s);
			return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		// Mono's text cell draws nothing in a row lower than its text with padding, and Mono doesn't
		// grow the rows for AutoSizeRowsMode, so the text is drawn here, clipped to the cell.
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, null, errorText, cellStyle, advancedBorderStyle, paintParts);
			if (formattedValue != null && !IsInEditMode && (paintParts & DataGridViewPaintParts.ContentForeground) != 0)
			{
				Color color = (cellState & DataGridViewElementStates.Selected) != 0 ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
				TextRenderer.DrawText(graphics, formattedValue.ToString(), cellStyle.Font, cellBounds, color,
					TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			}
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
			TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			return formattedValue as string ?? formattedValue?.ToString();
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			// Mono's DataGridViewTextBoxCell puts its own TextBox in place of the grid's editing control,
			// so its base method is skipped there; on .NET it only adds the control to the grid.
			if (Type.GetType("Mono.Runtime") == null)
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			if (DataGridView?.EditingControl is DataGridViewRichTextBoxEditingControl box)
				box.Load(GetValue(rowIndex)?.ToString() ?? "");
		}
	}

	// Edits the cell in a RichTextBox; its Rtf becomes the cell's Value when the edit ends.
	public class DataGridViewRichTextBoxEditingControl : RichTextBox, IDataGridViewEditingControl
	{
		private bool loading;

		// The cell's value as loaded; it is given back unchanged when nothing was typed, because
		// Mono's grid commits every edit and Mono's own RTF loses non-ASCII text when read back.
		private string original;

		public DataGridViewRichTextBoxEditingControl()
		{
			BorderStyle = BorderStyle.None;
		}

		public DataGridView EditingControlDataGridView { get; set; }
		public int EditingControlRowIndex { get; set; }
		public bool EditingControlValueChanged { get; set; }
		public Cursor EditingPanelCursor => Cursors.Default;
		public bool RepositionEditingControlOnValueChange => false;

		public object EditingControlFormattedValue
		{
			get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
			set
			{
				// Mono's grid sets this, after the edit begins, to what the getter returned.
				if (!Equals(value, original))
					Load(value as string ?? "");
			}
		}

		internal void Load(string s)
		{
			original = s;
			loading = true;
			try
			{
				if (DataGridViewRichTextBoxCell.IsRtf(s))
					Rtf = s;
				else
					Text = s;
			}
			finally
			{
				loading = false;
			}
			EditingControlValueChanged = false;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) =>
			EditingControlValueChanged || original == null ? Rtf : original;

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
		{
			Font = style.Font;
			ForeColor = style.ForeColor;
			if (style.BackColor.A == 255)
				BackColor = style.BackColor;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.Delete: case Keys.Back:
					return true;
				default:
					return !dataGridViewWantsInputKey;
			}
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			if (selectAll)
				SelectAll();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!loading && EditingControlDataGridView != null)
			{
				EditingControlValueChanged = true;
				EditingControlDataGridView.NotifyCurrentCellDirty(true);
			}
		}
	}
}
