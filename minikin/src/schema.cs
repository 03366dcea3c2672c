/*
 * Shows a GUI.Schema's RTF text in a rich text box that starts read-only. btnEdit switches the
 * toolbar to edit mode, where bold, italic, superscript, subscript and symbol insertion act on the
 * selection. Save runs GUI.Schema.CheckSyntax on the box's RTF. Only if that passes does it store
 * the text with setText and raise ChangeSchemaEvent. Cancel reloads the stored text instead. Three
 * flags share the form's state: isLoad hides the constructor's own load from TextChanged,
 * isUpdated records edits, and first_time records an empty starting text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using kin;
namespace minikin
{
	/// <summary>
	/// Shows the text of a GUI.Schema read-only and switches to an edit mode with formatting and
	/// symbol insertion.
	/// </summary>
	public class schema : XtraForm
	{
		/// <summary>
		/// Raised after Save has stored a new text that passed the syntax check, so handlers can
		/// read it back from the shared GUI.Schema.
		/// </summary>
		public delegate void ChangeSchema(object sender);

		/// <summary>
		/// Raised once edit mode is set up, with the box already writable and focused.
		/// </summary>
		public delegate void BeginEditSchema(object sender);

		private IContainer components;

		private RichTextBox txtSchema;

		private PanelControl panelControl1;

		private DevExpress.XtraBars.BarManager barManager1;

		private DevExpress.XtraBars.Bar bar1;

		private DevExpress.XtraBars.BarButtonItem btnEdit;

		private DevExpress.XtraBars.BarButtonItem btnSave;

		private DevExpress.XtraBars.BarDockControl barDockControlTop;

		private DevExpress.XtraBars.BarDockControl barDockControlBottom;

		private DevExpress.XtraBars.BarDockControl barDockControlLeft;

		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		private DevExpress.Utils.ToolTipController toolTipController1;

		private DevExpress.XtraBars.BarButtonItem cmdBold;

		private DevExpress.XtraBars.BarButtonItem cmdItalic;

		private DevExpress.XtraBars.BarButtonItem cmdSuper;

		private DevExpress.XtraBars.BarButtonItem cmdSub;

		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

		private DevExpress.XtraBars.BarButtonItem btnCancel;

		private DevExpress.XtraBars.BarButtonItem cmdInsert;

		private DevExpress.XtraBars.PopupControlContainer popupContainer;

		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;

		private SimpleButton cmdArrow;
		private SimpleButton cmdBeta;
		private SimpleButton cmdAlpha;
		private SimpleButton cmdPoint;

		/// <summary>
		/// Invoked directly by btnSave_ItemClick, so a handler must be attached before a save that
		/// has edits, or the call throws NullReferenceException.
		/// </summary>
		public event ChangeSchema ChangeSchemaEvent;

		/// <summary>
		/// Invoked directly by btnEdit_ItemClick, so a handler must be attached before the user can
		/// click Edit.
		/// </summary>
		public event BeginEditSchema BeginEditSchemaEvent;

		/// <summary>
		/// The same object the caller passed in; this form reads it with getText and changes it
		/// only through setText on a successful save.
		/// </summary>
		private GUI.Schema SCHEMA;

		/// <summary>
		/// True only while the constructor assigns the first Rtf, so TextChanged does not count
		/// that load as an edit.
		/// </summary>
		private bool isLoad;

		private bool first_time;

		/// <summary>
		/// Set by every TextChanged outside the load and cleared by Save and Cancel. It decides
		/// whether Save checks and stores the text and whether Cancel asks for confirmation.
		/// </summary>
		private bool isUpdated;

		private INI ini;

		/// <summary>
		/// Disposes the components container, which holds popupContainer, barManager1 and
		/// toolTipController1. The shared GUI.Schema is not disposed here and stays with its owner.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Every bar item except btnEdit starts with Visibility Never, and txtSchema starts
		/// ReadOnly with the light blue colour, which together form read-only mode. cmdInsert has
		/// no click handler of its own. It opens popupContainer as its dropdown, and that popup's
		/// four buttons do the inserting.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(minikin.schema));
            DevExpress.Utils.SuperToolTip superToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem = new DevExpress.Utils.ToolTipTitleItem();
            this.txtSchema = new RichTextBox();
            this.panelControl1 = new PanelControl();
            this.popupContainer = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.cmdPoint = new SimpleButton();
            this.cmdBeta = new SimpleButton();
            this.cmdAlpha = new SimpleButton();
            this.cmdArrow = new SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
            this.btnCancel = new DevExpress.XtraBars.BarButtonItem();
            this.btnSave = new DevExpress.XtraBars.BarButtonItem();
            this.cmdBold = new DevExpress.XtraBars.BarButtonItem();
            this.cmdItalic = new DevExpress.XtraBars.BarButtonItem();
            this.cmdSub = new DevExpress.XtraBars.BarButtonItem();
            this.cmdSuper = new DevExpress.XtraBars.BarButtonItem();
            this.cmdInsert = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.popupContainer)).BeginInit();
            this.popupContainer.SuspendLayout();
            ((ISupportInitialize)(this.barManager1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            this.SuspendLayout();
            this.txtSchema.BackColor = Color.FromArgb(227, 239, 255);
            this.txtSchema.BorderStyle = BorderStyle.None;
            this.txtSchema.Dock = DockStyle.Fill;
            this.txtSchema.Font = new Font("Arial", 12f);
            this.txtSchema.Location = new Point(2, 2);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.ReadOnly = true;
            this.txtSchema.Size = new Size(456, 237);
            this.txtSchema.TabIndex = 0;
            this.txtSchema.Text = "";
            this.txtSchema.SelectionChanged += new EventHandler(this.txtSchema_SelectionChanged);
            this.txtSchema.TextChanged += new EventHandler(this.txtSchema_TextChanged);
            this.panelControl1.Controls.Add(this.popupContainer);
            this.panelControl1.Controls.Add(this.txtSchema);
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new Point(0, 25);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(460, 241);
            this.panelControl1.TabIndex = 1;
            this.popupContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupContainer.Controls.Add(this.cmdPoint);
            this.popupContainer.Controls.Add(this.cmdBeta);
            this.popupContainer.Controls.Add(this.cmdAlpha);
            this.popupContainer.Controls.Add(this.cmdArrow);
            this.popupContainer.Location = new Point(341, 2);
            this.popupContainer.Manager = this.barManager1;
            this.popupContainer.Name = "popupContainer";
            this.popupContainer.Size = new Size(98, 69);
            this.popupContainer.TabIndex = 3;
            this.popupContainer.Visible = false;
            this.cmdPoint.Appearance.Font = new Font("Consolas", 12f);
            this.cmdPoint.Appearance.Options.UseFont = true;
            this.cmdPoint.Location = new Point(4, 36);
            this.cmdPoint.LookAndFeel.SkinName = "Office 2007 Silver";
            this.cmdPoint.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cmdPoint.Name = "cmdPoint";
            this.cmdPoint.Size = new Size(30, 30);
            this.cmdPoint.TabIndex = 1;
            this.cmdPoint.Text = "·";
            this.cmdPoint.Click += new EventHandler(this.cmdPoint_Click);
            this.cmdBeta.Appearance.Font = new Font("Arial", 12f);
            this.cmdBeta.Appearance.Options.UseFont = true;
            this.cmdBeta.Location = new Point(67, 4);
            this.cmdBeta.LookAndFeel.SkinName = "Office 2007 Silver";
            this.cmdBeta.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cmdBeta.Name = "cmdBeta";
            this.cmdBeta.Size = new Size(30, 30);
            this.cmdBeta.TabIndex = 0;
            this.cmdBeta.Text = "ᵝ";
            this.cmdBeta.Click += new EventHandler(this.cmdBeta_Click);
            this.cmdAlpha.Appearance.Font = new Font("Arial", 12f);
            this.cmdAlpha.Appearance.Options.UseFont = true;
            this.cmdAlpha.Location = new Point(35, 4);
            this.cmdAlpha.LookAndFeel.SkinName = "Office 2007 Silver";
            this.cmdAlpha.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cmdAlpha.Name = "cmdAlpha";
            this.cmdAlpha.Size = new Size(30, 30);
            this.cmdAlpha.TabIndex = 0;
            this.cmdAlpha.Text = "ᵅ";
            this.cmdAlpha.Click += new EventHandler(this.cmdAlpha_Click);
            this.cmdArrow.Appearance.Font = new Font("Arial", 12f);
            this.cmdArrow.Appearance.Options.UseFont = true;
            this.cmdArrow.Location = new Point(4, 4);
            this.cmdArrow.LookAndFeel.SkinName = "Office 2007 Silver";
            this.cmdArrow.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cmdArrow.Name = "cmdArrow";
            this.cmdArrow.Size = new Size(30, 30);
            this.cmdArrow.TabIndex = 0;
            this.cmdArrow.Text = "→";
            this.cmdArrow.Click += new EventHandler(this.cmdArrow_Click);
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[]
			{
				this.bar1
			});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[]
			{
				this.btnEdit,
				this.btnSave,
				this.cmdBold,
				this.cmdItalic,
				this.cmdSuper,
				this.cmdSub,
				this.btnCancel,
				this.cmdInsert
			});
            this.barManager1.MaxItemId = 18;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
			{
				this.repositoryItemTextEdit1,
				this.repositoryItemPopupContainerEdit1
			});
            this.bar1.BarName = "Custom 3";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.FloatLocation = new Point(359, 171);
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
			{
				new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnEdit, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
				new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnCancel, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
				new DevExpress.XtraBars.LinkPersistInfo(this.btnSave),
				new DevExpress.XtraBars.LinkPersistInfo(this.cmdBold, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.cmdItalic),
				new DevExpress.XtraBars.LinkPersistInfo(this.cmdSub, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.cmdSuper),
				new DevExpress.XtraBars.LinkPersistInfo(this.cmdInsert, true)
			});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 3";
            this.btnEdit.Caption = "Изменить схему";
            this.btnEdit.Glyph = ((Image)(componentResourceManager.GetObject("btnEdit.Glyph")));
            this.btnEdit.Id = 0;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEdit_ItemClick);
            this.btnCancel.Caption = "Отмена ";
            this.btnCancel.Glyph = ((Image)(componentResourceManager.GetObject("btnCancel.Glyph")));
            this.btnCancel.Id = 12;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCancel_ItemClick);
            this.btnSave.Caption = "Сохранить";
            this.btnSave.Glyph = ((Image)(componentResourceManager.GetObject("btnSave.Glyph")));
            this.btnSave.Id = 2;
            this.btnSave.Name = "btnSave";
            this.btnSave.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSave_ItemClick);
            this.cmdBold.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.cmdBold.Caption = "Bold";
            this.cmdBold.Glyph = ((Image)(componentResourceManager.GetObject("cmdBold.Glyph")));
            this.cmdBold.Id = 3;
            this.cmdBold.Name = "cmdBold";
            this.cmdBold.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.cmdBold.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cmdBold_ItemClick);
            this.cmdItalic.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.cmdItalic.Caption = "Italic";
            this.cmdItalic.Glyph = ((Image)(componentResourceManager.GetObject("cmdItalic.Glyph")));
            this.cmdItalic.Id = 4;
            this.cmdItalic.Name = "cmdItalic";
            this.cmdItalic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.cmdItalic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cmdItalic_ItemClick);
            this.cmdSub.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.cmdSub.Caption = "Нижний индекс";
            this.cmdSub.Glyph = ((Image)(componentResourceManager.GetObject("cmdSub.Glyph")));
            this.cmdSub.Id = 6;
            this.cmdSub.Name = "cmdSub";
            this.cmdSub.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.cmdSub.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cmdSub_ItemClick);
            this.cmdSuper.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.cmdSuper.Caption = "Super";
            this.cmdSuper.Glyph = ((Image)(componentResourceManager.GetObject("cmdSuper.Glyph")));
            this.cmdSuper.Id = 5;
            this.cmdSuper.Name = "cmdSuper";
            this.cmdSuper.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.cmdSuper.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cmdSuper_ItemClick);
            this.cmdInsert.ActAsDropDown = true;
            this.cmdInsert.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.cmdInsert.Caption = "ba";
            this.cmdInsert.DropDownControl = this.popupContainer;
            this.cmdInsert.Glyph = ((Image)(componentResourceManager.GetObject("cmdInsert.Glyph")));
            this.cmdInsert.Id = 13;
            this.cmdInsert.Name = "cmdInsert";
            this.cmdInsert.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlRight.CausesValidation = false;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.toolTipController1.AutoPopDelay = 10000;
            this.toolTipController1.CloseOnClick = DevExpress.Utils.DefaultBoolean.True;
            this.toolTipController1.ShowBeak = true;
            this.toolTipController1.ToolTipLocation = DevExpress.Utils.ToolTipLocation.LeftCenter;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(460, 266);
            base.Controls.Add(this.panelControl1);
            base.Controls.Add(this.barDockControlLeft);
            base.Controls.Add(this.barDockControlRight);
            base.Controls.Add(this.barDockControlBottom);
            base.Controls.Add(this.barDockControlTop);
            base.Name = "schema";
            base.ShowIcon = false;
            superToolTip.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem.Text = "Устеряны  следующие данные";
            superToolTip.Items.Add(toolTipTitleItem);
            this.toolTipController1.SetSuperTip(this, superToolTip);
            this.Text = " Текст схемы";
            base.Leave += new EventHandler(this.schema_Leave);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.popupContainer)).EndInit();
            this.popupContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.barManager1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            this.ResumeLayout(false);
            
		}
		/// <summary>
		/// The ref parameters are only copied into fields, so the form shares the caller's
		/// GUI.Schema and INI objects. The title in the caption is read once here and does not
		/// follow later setTitle calls.
		/// </summary>
		public schema(ref GUI.Schema SCHEMA, ref INI ini)
		{
			this.InitializeComponent();
			this.SCHEMA = SCHEMA;
			this.ini = ini;
			this.Text = " Текст схемы - " + SCHEMA.getTitle();
			// isLoad must be set before Rtf is assigned, because assigning Rtf raises TextChanged.
			// Without it the form would start with isUpdated true, and Cancel would ask for
			// confirmation before anything was edited.
			this.isLoad = true;
			this.txtSchema.Rtf = SCHEMA.getText(false);
			// first_time is true when getText(true) returns an empty string; only the first
			// successful save clears it, and apart from that both save branches act the same.
			this.first_time = (SCHEMA.getText(true).Length == 0);
			this.isLoad = false;
		}
		/// <summary>
		/// The hint position is built from the form's width and height, for example (460, 266) at
		/// the designer's client size.
		/// </summary>
		public void ShowToolTop(string text)
		{
			this.toolTipController1.ShowHint(text, "Утеряны следующие данные", DevExpress.Utils.ToolTipLocation.Default, new Point(base.Size));
		}
		/// <summary>
		/// Chooses whether the form paints with a skin. When the global AllowFormSkins setting
		/// equals this form's own setting, a borderless form gets no skin. A form whose ControlBox
		/// flag equals "caption is empty" also gets none, and otherwise the look-and-feel style
		/// decides. Any other case falls back to the base class.
		/// </summary>
		protected override bool GetAllowSkin()
		{
			bool result;
			if (base.DesignMode)
			{
				result = false;
			}
			else
			{
				if (DevExpress.Skins.SkinManager.AllowFormSkins == this.AllowFormSkin)
				{
					if (this.FormBorderStyle == FormBorderStyle.None)
					{
						result = false;
						return result;
					}
					// For example, the constructor sets a non-empty caption, so with ControlBox
					// true the two sides are true and false, this test fails, and the
					// look-and-feel style decides.
					if (base.ControlBox == string.IsNullOrEmpty(this.Text))
					{
						result = false;
						return result;
					}
					result = (base.LookAndFeel.ActiveStyle == DevExpress.LookAndFeel.ActiveLookAndFeelStyle.Skin);
				}
				else
				{
					result = base.GetAllowSkin();
				}
			}
			return result;
		}
		private void schema_Leave(object sender, EventArgs e)
		{
		}
		private void btnEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The same items are switched back by Save and Cancel, so any item added here must be
			// added to both of those as well.
			this.btnEdit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnSave.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.btnCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.cmdBold.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.cmdItalic.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.cmdSuper.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.cmdSub.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.cmdInsert.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.txtSchema.ReadOnly = false;
			// White marks edit mode; the read-only colour set in the designer is restored on save
			// and cancel and must match it.
			this.txtSchema.BackColor = Color.FromArgb(255, 255, 255);
			this.txtSchema.Focus();
			// Handlers run with the form already in edit mode.
			this.BeginEditSchemaEvent(this);
		}
		private void btnSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// With no edits, Save skips the syntax check and ChangeSchemaEvent and only leaves
			// edit mode.
			if (this.isUpdated)
			{
				if (this.first_time)
				{
					try
					{
						// CheckSyntax returns an empty string when the text is accepted. A message
						// or an exception returns early, which keeps edit mode and isUpdated so
						// the user can correct the text.
						string error = GUI.Schema.CheckSyntax(this.txtSchema.Rtf);
						if (error.Length == 0)
						{
							// CheckSyntax parsed the text into a temporary native schema, so
							// SCHEMA's own native schema receives the text only here, after it
							// passed. ChangeSchemaEvent comes after setText, so handlers see the
							// new text.
							this.SCHEMA.setText(this.txtSchema.Rtf);
							this.first_time = false;
							this.ChangeSchemaEvent(this);
						}
						else
						{
							XtraMessageBox.Show(error);
							return;
						}
					}
					catch (System.Exception ex)
					{
						XtraMessageBox.Show(ex.Message);
						return;
					}
				}
				else
				{
					try
					{
						string error = GUI.Schema.CheckSyntax(this.txtSchema.Rtf);
						if (error.Length == 0)
						{
							this.SCHEMA.setText(this.txtSchema.Rtf);
							this.ChangeSchemaEvent(this);
						}
						else
						{
							XtraMessageBox.Show(error);
							return;
						}
					}
					catch (System.Exception ex)
					{
						XtraMessageBox.Show(ex.Message);
						return;
					}
				}
			}
			// Clearing isUpdated means a later Cancel will not ask for confirmation.
			this.isUpdated = false;
			this.btnEdit.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.btnSave.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.cmdBold.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.cmdItalic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.cmdSuper.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.cmdSub.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.cmdInsert.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.txtSchema.ReadOnly = true;
			this.txtSchema.BackColor = Color.FromArgb(227, 239, 255);
		}
		private void txtSchema_TextChanged(object sender, EventArgs e)
		{
			// Typing raises this, but so do programmatic assignments to SelectedText and
			// SelectedRtf. Symbol insertion and the superscript and subscript rewrites therefore
			// count as edits too.
			if (!this.isLoad)
			{
				this.isUpdated = true;
			}
		}
		private void txtSchema_SelectionChanged(object sender, EventArgs e)
		{
			// SelectionFont is null when the selection spans more than one font; the toggle
			// buttons then keep their previous state.
			if (this.txtSchema.SelectionFont != null)
			{
				// These reflect the selection's single common font.
				this.cmdBold.Down = this.txtSchema.SelectionFont.Bold;
				this.cmdItalic.Down = this.txtSchema.SelectionFont.Italic;
				// Superscript and subscript are read from the selected RTF, because SelectionFont
				// does not report them.
				this.cmdSuper.Down = (this.txtSchema.SelectedRtf.Contains("\\super\\") || this.txtSchema.SelectedRtf.Contains("\\super "));
				this.cmdSub.Down = (this.txtSchema.SelectedRtf.Contains("\\sub\\") || this.txtSchema.SelectedRtf.Contains("\\sub "));
				return;
			}
		}
		private void cmdBold_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Bold cannot be toggled over a selection that mixes fonts.
			if (this.txtSchema.SelectionFont == null)
			{
				return;
			}
			// The new style is built from the current one, so toggling one flag keeps the rest,
			// for example Bold|Italic with bold on becomes Italic.
			FontStyle style = this.txtSchema.SelectionFont.Style;
			if (this.txtSchema.SelectionFont.Bold)
			{
				// Only the bold bit changes, so italic and other style bits are kept.
				style &= ~FontStyle.Bold;
			}
			else
			{
				style |= FontStyle.Bold;
			}
			// The new Font takes the old one as prototype, so family and size are kept. With an
			// empty selection it applies to text typed next at the caret.
			this.txtSchema.SelectionFont = new Font(this.txtSchema.SelectionFont, style);
		}
		/// <summary>
		/// Same scheme as bold on the italic bit, for example Bold with italic off becomes
		/// Bold|Italic.
		/// </summary>
		private void cmdItalic_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.txtSchema.SelectionFont == null)
			{
				return;
			}
			FontStyle style = this.txtSchema.SelectionFont.Style;
			if (this.txtSchema.SelectionFont.Italic)
			{
				style &= ~FontStyle.Italic;
			}
			else
			{
				style |= FontStyle.Italic;
			}
			this.txtSchema.SelectionFont = new Font(this.txtSchema.SelectionFont, style);
		}
		/// <summary>
		/// When Down is true the selection is rewritten as superscript; when false it is rewritten
		/// at the baseline. Both paths keep only bold and italic.
		/// </summary>
		private void cmdSuper_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.txtSchema.SelectionFont == null)
			{
				return;
			}
			if (this.cmdSuper.Down)
			{
				string selectedText = this.txtSchema.SelectedText;
				string selectedRtf = this.txtSchema.SelectedRtf;
				string[] words = new string[]
				{
					"\\b",
					"\\i",
					"\\super",
					"\\sub"
				};
				bool bold = false;
				bool italic = false;
				for (int i = 0; i < words.Length; i++)
				{
					// A control word only counts when a backslash or space follows it, so longer
					// words that begin with the same letters do not match. Bold or italic found
					// anywhere in the selection is carried over to the whole selection.
					if ((words[i] == "\\b" && (selectedRtf.Contains("\\b\\") || selectedRtf.Contains("\\b "))) || (words[i] == "\\i" && (selectedRtf.Contains("\\i\\") || selectedRtf.Contains("\\i "))))
					{
						if (words[i] == "\\b" && (selectedRtf.Contains("\\b\\") || selectedRtf.Contains("\\b ")))
						{
							bold = true;
						}
						if (words[i] == "\\i" && (selectedRtf.Contains("\\i\\") || selectedRtf.Contains("\\i ")))
						{
							italic = true;
						}
					}
				}
				// The selection is replaced with a bare RTF group holding only bold, italic and
				// the script flag. SelectedText is plain text, written as RTF by GetRtfFrom, so any
				// other formatting in the selection is not carried over.
				string text = "{\\rtf1 ";
				if (bold)
				{
					text += "\\b";
				}
				if (italic)
				{
					text += "\\i";
				}
				text += "\\super ";
				// GetRtfFrom returns "{\rtf1 " plus the escaped text plus "}". The Substring drops
				// that 7-character opening and keeps the closing brace, which closes the group
				// opened in text. For a bold selection "A2" the result is "{\rtf1 \b\super A2}".
				text = text + Tools.GetRtfFrom(this.txtSchema.SelectedText).Substring("{\\rtf1 ".Length);
				this.txtSchema.SelectedRtf = text;
				// After SelectedRtf is set, the caret sits at the end of the inserted text, so
				// stepping back by the old length reselects it. For example, a selection at 10 of
				// length 3 leaves the caret at 13, and Select(10, 3) follows.
				this.txtSchema.Select(this.txtSchema.SelectionStart - selectedText.Length, selectedText.Length);
				return;
			}
			string selectedText2 = this.txtSchema.SelectedText;
			string selectedRtf2 = this.txtSchema.SelectedRtf;
			string[] words2 = new string[]
			{
				"\\b",
				"\\i",
				"\\super",
				"\\sub"
			};
			bool bold2 = false;
			bool italic2 = false;
			for (int j = 0; j < words2.Length; j++)
			{
				if ((words2[j] == "\\b" && (selectedRtf2.Contains("\\b\\") || selectedRtf2.Contains("\\b "))) || (words2[j] == "\\i" && (selectedRtf2.Contains("\\i\\") || selectedRtf2.Contains("\\i "))))
				{
					if (words2[j] == "\\b" && (selectedRtf2.Contains("\\b\\") || selectedRtf2.Contains("\\b ")))
					{
						bold2 = true;
					}
					if (words2[j] == "\\i" && (selectedRtf2.Contains("\\i\\") || selectedRtf2.Contains("\\i ")))
					{
						italic2 = true;
					}
				}
			}
			// For an italic selection "x" this branch builds "{\rtf1 \i\nosupersub x}".
			string text2 = "{\\rtf1 ";
			if (bold2)
			{
				text2 += "\\b";
			}
			if (italic2)
			{
				text2 += "\\i";
			}
			// \nosupersub switches off both superscript and subscript, so this branch returns the
			// text to the baseline whichever one it had.
			text2 += "\\nosupersub ";
			text2 = text2 + Tools.GetRtfFrom(this.txtSchema.SelectedText).Substring("{\\rtf1 ".Length);
			this.txtSchema.SelectedRtf = text2;
			this.txtSchema.Select(this.txtSchema.SelectionStart - selectedText2.Length, selectedText2.Length);
		}
		/// <summary>
		/// Mirrors cmdSuper_ItemClick with \sub in place of \super. Because the rewrite writes a
		/// single script flag, subscripting superscripted text replaces the superscript. The
		/// closing Select raises SelectionChanged, which re-reads both toggle states from the new
		/// RTF.
		/// </summary>
		private void cmdSub_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.txtSchema.SelectionFont == null)
			{
				return;
			}
			if (this.cmdSub.Down)
			{
				string selectedText = this.txtSchema.SelectedText;
				string selectedRtf = this.txtSchema.SelectedRtf;
				string[] words = new string[]
				{
					"\\b",
					"\\i",
					"\\super",
					"\\sub"
				};
				bool bold = false;
				bool italic = false;
				for (int i = 0; i < words.Length; i++)
				{
					if ((words[i] == "\\b" && (selectedRtf.Contains("\\b\\") || selectedRtf.Contains("\\b "))) || (words[i] == "\\i" && (selectedRtf.Contains("\\i\\") || selectedRtf.Contains("\\i "))))
					{
						if (words[i] == "\\b" && (selectedRtf.Contains("\\b\\") || selectedRtf.Contains("\\b ")))
						{
							bold = true;
						}
						if (words[i] == "\\i" && (selectedRtf.Contains("\\i\\") || selectedRtf.Contains("\\i ")))
						{
							italic = true;
						}
					}
				}
				string text = "{\\rtf1 ";
				if (bold)
				{
					text += "\\b";
				}
				if (italic)
				{
					text += "\\i";
				}
				// For a selection "2" with no bold or italic, the result is "{\rtf1 \sub 2}".
				text += "\\sub ";
				text = text + Tools.GetRtfFrom(this.txtSchema.SelectedText).Substring("{\\rtf1 ".Length);
				this.txtSchema.SelectedRtf = text;
				this.txtSchema.Select(this.txtSchema.SelectionStart - selectedText.Length, selectedText.Length);
				return;
			}
			string selectedText2 = this.txtSchema.SelectedText;
			string selectedRtf2 = this.txtSchema.SelectedRtf;
			string[] words2 = new string[]
			{
				"\\b",
				"\\i",
				"\\super",
				"\\sub"
			};
			bool bold2 = false;
			bool italic2 = false;
			for (int j = 0; j < words2.Length; j++)
			{
				if ((words2[j] == "\\b" && (selectedRtf2.Contains("\\b\\") || selectedRtf2.Contains("\\b "))) || (words2[j] == "\\i" && (selectedRtf2.Contains("\\i\\") || selectedRtf2.Contains("\\i "))))
				{
					if (words2[j] == "\\b" && (selectedRtf2.Contains("\\b\\") || selectedRtf2.Contains("\\b ")))
					{
						bold2 = true;
					}
					if (words2[j] == "\\i" && (selectedRtf2.Contains("\\i\\") || selectedRtf2.Contains("\\i ")))
					{
						italic2 = true;
					}
				}
			}
			string text2 = "{\\rtf1 ";
			if (bold2)
			{
				text2 += "\\b";
			}
			if (italic2)
			{
				text2 += "\\i";
			}
			text2 += "\\nosupersub ";
			text2 = text2 + Tools.GetRtfFrom(this.txtSchema.SelectedText).Substring("{\\rtf1 ".Length);
			this.txtSchema.SelectedRtf = text2;
			this.txtSchema.Select(this.txtSchema.SelectionStart - selectedText2.Length, selectedText2.Length);
		}
		/// <summary>
		/// Confirmed cancel restores the text last stored in SCHEMA, which is the text from
		/// construction when nothing has been saved. Formatting changes are discarded along with
		/// typed ones.
		/// </summary>
		private void btnCancel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool confirmed = true;
			if (this.isUpdated)
			{
				// The prompt appears only after edits; answering No leaves edit mode and the text
				// as they are.
				confirmed = (XtraMessageBox.Show("Сделанные изменения будут отменены. Продолжить?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes);
			}
			if (confirmed)
			{
				// isLoad is not set here, so this reload raises TextChanged and sets isUpdated
				// again. The reset on the next line must stay after this assignment.
				this.txtSchema.Rtf = this.SCHEMA.getText(false);
				this.isUpdated = false;
				this.btnEdit.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.btnSave.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.btnCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.cmdBold.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.cmdItalic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.cmdSuper.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.cmdSub.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.cmdInsert.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.txtSchema.ReadOnly = true;
				this.txtSchema.BackColor = Color.FromArgb(227, 239, 255);
			}
		}
		/// <summary>
		/// Each symbol replaces the current selection, or is inserted at the caret, and then the
		/// popup closes.
		/// </summary>
		private void cmdArrow_Click(object sender, EventArgs e)
		{
			this.txtSchema.SelectedText = "→";
			// Closing the dropdown that cmdInsert opened makes each click insert exactly one
			// symbol. The inserted character stays in the plain text that setText later hands to
			// the core.
			this.popupContainer.HidePopup();
		}
		private void cmdAlpha_Click(object sender, EventArgs e)
		{
			this.txtSchema.SelectedText = "ᵅ";
			this.popupContainer.HidePopup();
		}
		private void cmdBeta_Click(object sender, EventArgs e)
		{
			this.txtSchema.SelectedText = "ᵝ";
			this.popupContainer.HidePopup();
		}
		/// <summary>
		/// cmdInsert, the only way to open this popup, is visible only in edit mode, so these
		/// inserts happen only while the box is writable.
		/// </summary>
		private void cmdPoint_Click(object sender, EventArgs e)
		{
			this.txtSchema.SelectedText = "·";
			this.popupContainer.HidePopup();
		}
	}
}
