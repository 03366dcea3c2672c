// Stand-in for DevExpress WinForms (not served by any package registry), written for this project:
// Utils, LookAndFeel, Skins, XtraEditors (+ Controls, Repository) and XtraTab on plain Windows Forms.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
    }

    /// <summary>Font and back colour; when it belongs to a control, setting them applies to it.</summary>
    public class AppearanceObject
    {
        readonly Control owner;
        Font font;
        Color backColor;
        internal AppearanceObject(Control owner) { this.owner = owner; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Font Font
        {
            get => font ?? owner?.Font;
            set { font = value; if (owner != null && value != null) owner.Font = value; }
        }
        public Color BackColor
        {
            get => backColor;
            set { backColor = value; if (owner != null && value.A == 255) owner.BackColor = value; }
        }
    }

    public class ImageCollectionStreamer { }

    /// <summary>
    /// ImageStream, BeginInit and EndInit do nothing, and Images keeps only key names, so this
    /// collection never holds an image, unlike the DevExpress ImageCollection, which holds the
    /// images it is given.
    /// </summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionStreamer ImageStream { get; set; }
        public ImageKeys Images { get; } = new ImageKeys();
        public void BeginInit() { }
        public void EndInit() { }

        public class ImageKeys
        {
            readonly Dictionary<int, string> keys = new Dictionary<int, string>();
            public void SetKeyName(int index, string name) { keys[index] = name; }
        }
    }

    public class ToolTipTitleItem
    {
        public string Text { get; set; }
    }

    public class SuperToolTip
    {
        /// <summary>
        /// AllowHtmlText is only stored: SetSuperTip joins the item texts as plain lines, whereas
        /// DevExpress renders HTML tags in the tip when this is True.
        /// </summary>
        public DefaultBoolean AllowHtmlText { get; set; }
        public List<ToolTipTitleItem> Items { get; } = new List<ToolTipTitleItem>();
    }

    /// <summary>A Windows Forms ToolTip that remembers the control of its super tip as the target of ShowHint.</summary>
    public class ToolTipController : ToolTip
    {
        Control target;
        public ToolTipController(IContainer container) : base(container) { }
        public DefaultBoolean CloseOnClick { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }

        public void SetSuperTip(Control control, SuperToolTip tip)
        {
            target = control;
            SetToolTip(control, string.Join("\n", tip.Items.Select(i => i.Text)));
        }

        /// <summary>
        /// The location argument is ignored here and only point places the tip; ShowBeak,
        /// CloseOnClick and ToolTipLocation are likewise only stored, while DevExpress uses them to
        /// shape and place its hint.
        /// </summary>
        public void ShowHint(string text, string title, ToolTipLocation location, Point point)
        {
            if (target == null) return;
            ToolTipTitle = title;
            SetToolTip(target, text);
            Show(text, target, point, AutoPopDelay);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum ActiveLookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    /// <summary>
    /// SkinName and ActiveStyle are only stored and nothing is painted with a skin, unlike
    /// DevExpress, where they choose how controls are drawn.
    /// </summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public ActiveLookAndFeelStyle ActiveStyle { get; set; } = ActiveLookAndFeelStyle.Skin;
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static bool AllowFormSkins { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, DropDown, Ellipsis, Glyph, Close, Delete, OK }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public bool AutoHeight { get; set; } = true;
        public string Name { get; set; }
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit() : this(null) { }
        internal RepositoryItemTextEdit(Control owner) { Appearance = new AppearanceObject(owner); }
        public DefaultBoolean AllowNullInput { get; set; }
        public AppearanceObject Appearance { get; }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }

    /// <summary>The settings of a ComboBoxEdit; Items is the combo box's own item list.</summary>
    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        readonly ComboBoxEdit owner;
        TextEditStyles textEditStyle;
        internal RepositoryItemComboBox(ComboBoxEdit owner) : base(owner) { this.owner = owner; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public HighlightStyle HighlightedItemStyle { get; set; }
        public ComboBox.ObjectCollection Items => owner.Items;
        public TextEditStyles TextEditStyle
        {
            get => textEditStyle;
            set
            {
                textEditStyle = value;
                owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                owner.ApplyEditValue();
            }
        }
        public override void EndInit() => owner.ApplyEditValue();
    }
}

namespace DevExpress.XtraEditors
{
    public enum HighlightStyle { Default, Skinned, Standard }

    public class XtraForm : Form
    {
        public bool AllowFormSkin { get; set; } = true;
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        protected virtual bool GetAllowSkin() => false;
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows a plain Windows Forms message box, not the skinned DevExpress dialog.
        /// </summary>
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show(text, caption, buttons, icon);
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; }
    }

    /// <summary>A ComboBox whose EditValue selects the matching item, also when the items come later.</summary>
    public class ComboBoxEdit : ComboBox
    {
        object editValue;
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }
        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            get => SelectedItem ?? (DropDownStyle == ComboBoxStyle.DropDownList ? editValue : Text);
            set { editValue = value; ApplyEditValue(); }
        }

        internal void ApplyEditValue()
        {
            if (editValue == null) return;
            int i = Items.IndexOf(editValue);
            if (i >= 0) SelectedIndex = i;
            else if (DropDownStyle != ComboBoxStyle.DropDownList) Text = editValue.ToString();
        }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage pending;
        public new AppearanceObject Appearance { get; } = new AppearanceObject(null);

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage ?? pending;
            set { pending = value; if (value != null && TabPages.Contains(value)) SelectedTab = value; }
        }

        public void BeginInit() { }
        public void EndInit() { SelectedTabPage = pending; }
    }
}
