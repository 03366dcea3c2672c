// Stand-in for DevExpress WinForms (not served by any package registry), written for this project:
// DevExpress.XtraBars on plain Windows Forms; each Bar becomes a ToolStrip in a BarDockControl.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
    public enum BarLinkUserDefines { None, PaintStyle, Caption, Glyph, Width }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>Holds the bars of a form and builds their tool strips in EndInit.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        static readonly DockStyle[] dockOrder = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };

        public BarManager(IContainer container) { container?.Add(this); }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public void BeginInit() { }

        /// <summary>
        /// Dock sides come from each dock control's position in DockControls (Top, then Bottom,
        /// Left, Right), not from its own settings, and strips are built only here; bars or links
        /// added after EndInit get no strip, unlike DevExpress, which keeps its bars in step.
        /// </summary>
        public void EndInit()
        {
            for (int i = 0; i < DockControls.Count && i < dockOrder.Length; i++)
            {
                BarDockControl dc = DockControls[i];
                dc.Dock = dockOrder[i];
                if (dc.Parent == null && Form != null) Form.Controls.Add(dc);
            }
            IEnumerable<Bar> bars = Bars.Concat(StatusBar != null && !Bars.Contains(StatusBar) ? new[] { StatusBar } : new Bar[0]);
            foreach (Bar bar in bars.OrderByDescending(b => b.DockRow))
            {
                // None, Standalone and any other style but Left, Right and Bottom land at the top
                // edge, whereas DevExpress can float a bar or put it in a standalone dock control;
                // CanDockStyle, DockCol, FloatLocation and OptionsBar are never read here.
                BarDockStyle style = bar == StatusBar ? BarDockStyle.Bottom : bar.DockStyle;
                DockStyle dock = style == BarDockStyle.Left ? DockStyle.Left : style == BarDockStyle.Right ? DockStyle.Right
                    : style == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                BarDockControl dc = DockControls.FirstOrDefault(d => d.Dock == dock);
                if (dc == null) continue;
                ToolStrip strip = bar.CreateStrip(bar == StatusBar);
                // A StatusStrip keeps its own Bottom dock: Mono gives it a stack layout that overflows when docked Top.
                if (!(strip is StatusStrip)) strip.Dock = dock == DockStyle.Left || dock == DockStyle.Right ? DockStyle.Left : DockStyle.Top;
                strip.SizeChanged += (s, e) => dc.FitToStrips();
                dc.Controls.Add(strip);
            }
            foreach (BarDockControl dc in DockControls) dc.FitToStrips();
        }
    }

    /// <summary>The strip holder at one edge of the form; sized to its strips, 0 when empty.</summary>
    public class BarDockControl : Panel
    {
        internal void FitToStrips()
        {
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            int size = Controls.OfType<ToolStrip>().Sum(s => vertical ? s.Width : s.Height);
            if (vertical) Width = size; else Height = size;
            Visible = size > 0; // Mono's dock layout widens an empty docked panel to 1 pixel
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
        {
            Item = item; UserDefine = userDefine; PaintStyle = paintStyle;
        }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public BarLinkUserDefines UserDefine { get; }
        /// <summary>
        /// UserDefine and PaintStyle are only stored; each link shows caption and glyph as the tool
        /// strip item's defaults draw them, not as the paint style picks in DevExpress.
        /// </summary>
        public BarItemPaintStyle PaintStyle { get; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public Point FloatLocation { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();

        internal ToolStrip CreateStrip(bool status)
        {
            ToolStrip strip = status ? new StatusStrip { SizingGrip = false, MinimumSize = new Size(0, 22) } : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            strip.Text = Text;
            foreach (LinkPersistInfo info in LinksPersistInfo)
            {
                if (info.Item == null) continue;
                ToolStripSeparator separator = info.BeginGroup ? new ToolStripSeparator() : null;
                if (separator != null) strip.Items.Add(separator);
                strip.Items.Add(info.Item.AddLink(separator));
            }
            return strip;
        }
    }

    /// <summary>A command of the bars; each of its links is a tool strip item that follows its state.</summary>
    public class BarItem
    {
        string caption;
        Image glyph;
        BarItemVisibility visibility;
        internal readonly List<(ToolStripItem item, ToolStripSeparator separator)> links = new List<(ToolStripItem, ToolStripSeparator)>();

        public int Id { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get => caption;
            set { caption = value; foreach (var l in links) l.item.Text = value; }
        }

        public Image Glyph
        {
            get => glyph;
            set { glyph = value; foreach (var l in links) l.item.Image = value; }
        }

        public BarItemVisibility Visibility
        {
            get => visibility;
            set { visibility = value; foreach (var l in links) ShowLink(l.item, l.separator); }
        }

        internal ToolStripItem AddLink(ToolStripSeparator separator)
        {
            ToolStripItem item = CreateItem();
            item.Text = caption;
            item.Image = glyph;
            links.Add((item, separator));
            ShowLink(item, separator);
            return item;
        }

        void ShowLink(ToolStripItem item, ToolStripSeparator separator)
        {
            bool shown = visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime;
            item.Available = shown;
            if (separator != null) separator.Available = shown;
            item.Owner?.PerformLayout(); // Mono lays out newly available items only on a new layout
        }

        internal virtual ToolStripItem CreateItem() => new ToolStripButton();

        internal virtual void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }

    public class BarButtonItem : BarItem
    {
        bool down;
        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupControlContainer DropDownControl { get; set; }

        public bool Down
        {
            get => down;
            set
            {
                down = value;
                foreach (var l in links) if (l.item is ToolStripButton b) b.Checked = value;
            }
        }

        bool IsCheck => ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown;

        internal override ToolStripItem CreateItem()
        {
            bool dropDown = ButtonStyle == BarButtonStyle.DropDown || ButtonStyle == BarButtonStyle.CheckDropDown;
            if (dropDown && DropDownControl != null)
            {
                ToolStripDropDownItem item;
                if (ActAsDropDown) item = new ToolStripDropDownButton();
                else
                {
                    var split = new ToolStripSplitButton();
                    split.ButtonClick += (s, e) => OnClick();
                    item = split;
                }
                item.DropDown = DropDownControl.CreatePopup();
                return item;
            }
            var button = new ToolStripButton { Checked = down };
            button.Click += (s, e) => OnClick();
            return button;
        }

        internal override void OnClick()
        {
            if (IsCheck) Down = !Down;
            base.OnClick();
        }
    }

    public class BarStaticItem : BarItem
    {
        StringAlignment textAlignment;

        public StringAlignment TextAlignment
        {
            get => textAlignment;
            set { textAlignment = value; foreach (var l in links) l.item.TextAlign = Align(value); }
        }

        static ContentAlignment Align(StringAlignment a) =>
            a == StringAlignment.Center ? ContentAlignment.MiddleCenter : a == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;

        internal override ToolStripItem CreateItem() => new ToolStripStatusLabel { Spring = true, TextAlign = Align(textAlignment) };
    }

    /// <summary>A panel shown in a drop-down of a bar button until HidePopup.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        readonly List<ToolStripDropDown> popups = new List<ToolStripDropDown>();
        BorderStyles borderStyle;

        public PopupControlContainer(IContainer container) { container?.Add(this); }
        public BarManager Manager { get; set; }

        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void HidePopup() { foreach (ToolStripDropDown p in popups) p.Close(); }

        internal ToolStripDropDown CreatePopup()
        {
            var popup = new ToolStripDropDown { Padding = Padding.Empty };
            Size size = Size;
            var host = new ToolStripControlHost(this) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = size };
            popup.Items.Add(host);
            popup.Opening += (s, e) => { Visible = true; Location = Point.Empty; host.Size = size; }; // Mono leaves the hosted control where it was
            popups.Add(popup);
            return popup;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
