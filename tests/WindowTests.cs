/*
 * Drives frmMain and the windows it opens through their buttons, cells and private fields,
 * checking what each job leaves in the shared Schema and Variant. SaveScheme is the common first
 * step: it opens the schema window from the main bar, edits and saves the text, and returns that
 * window for later checks. Results are read back from TreeList nodes, the clipboard, tooltips and
 * Variant getters.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using GUI;
using minikin;
using Xunit;

namespace tests
{
    /// <summary>The jobs of the windows, done from the main window as a user does them.</summary>
    public class WindowTests
    {
        /// <summary>Types a scheme into the schema window and saves it.</summary>
        static schema SaveScheme(frmMain main, string text)
        {
            Ui.Click(main, "Схема");
            schema form = Ui.Owned<schema>(main);
            Ui.Click(form, "Изменить схему");
            Ui.Field<RichTextBox>(form, "txtSchema").Text = text;
            Ui.Click(form, "Сохранить");
            return form;
        }

        [Fact]
        public void MainWindowSavesSchemeCalculatesTableAndCopiesRows()
        {
            using (frmMain main = new frmMain())
            {
                main.Show();
                schema form = SaveScheme(main, "A + B -> C\nC -> D");
                // The reactant box lists every name of the saved scheme, comma-separated. The
                // status text, which contains 4 here, is also the text of a bar item.
                Assert.Equal("A, B, C, D", Ui.Field<Control>(main, "txtP").Text);
                string status = Ui.Field<Schema>(main, "SCHEMA").Status;
                Assert.Contains("4", status);
                Assert.Contains(status, Ui.All<ToolStrip>(main).SelectMany(s => s.Items.Cast<ToolStripItem>()).Select(i => i.Text));

                Variant variant = Ui.Field<Variant>(main, "VARIANT");
                variant.setValue("A", "1");
                variant.setValue("B", "2");
                variant.setValue("A + B -> C", "1");
                variant.setValue("time", "1");
                // A' adds a column holding d[A]/dt, shown as -2 at time 0 because -1 × 2 = -2.
                Ui.Field<Control>(main, "txtP").Text = "A, B, C, D, A'";
                Ui.Click(main, "Таблица");
                frmTable table = Ui.Owned<frmTable>(main);
                TreeList tree = Ui.Field<TreeList>(table, "treeList1");
                Assert.Equal(101, tree.Nodes.Count);
                // Columns in visible order: time, A, A', B, C, D. d[A]/dt = -[A]([A] + 1), so [A](1) = 1 / (2e - 1).
                Assert.Equal("-2,000", tree.Nodes[0].GetDisplayText(tree.GetColumnByVisibleIndex(2)));
                Assert.Equal("1,000", tree.Nodes[0].GetDisplayText(tree.GetColumnByVisibleIndex(1)));
                Assert.Equal("0,000", tree.Nodes[0].GetDisplayText(tree.GetColumnByVisibleIndex(5)));
                Assert.Equal("0,225", tree.Nodes[100].GetDisplayText(tree.GetColumnByVisibleIndex(1)));
                // [B] stays at [A] + 1 because both fall by the same amount, so [B](1) = 1.225.
                Assert.Equal("1,225", tree.Nodes[100].GetDisplayText(tree.GetColumnByVisibleIndex(3)));

                DataGridView grid = Ui.All<DataGridView>(tree).First();
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                grid.Rows[100].Selected = true;
                table.CopySelectedToClipboard();
                // Sorting puts the time 0.000 row first whatever order the rows were copied in.
                // Exactly two pieces means no empty line follows the last row.
                string[] lines = Clipboard.GetText().Split('\n').OrderBy(line => line).ToArray();
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("0.000\t1.000\t-2.000\t2.000\t0.000\t0.000", lines[0]);
                // At time 1, d[A]/dt = -0.225 × 1.225 ≈ -0.276 and [C] = 1 - 0.225 = 0.775; [D]
                // stays 0 because no rate is set for C -> D.
                Assert.StartsWith("1.000\t0.225\t-0.276\t1.225\t0.775\t0.000", lines[1]);

                // Saving a shorter scheme drops D and the reaction C -> D, and the window lists
                // both in its tooltip.
                form = SaveScheme(main, "A + B -> C");
                Assert.Equal("A, B, C", Ui.Field<Control>(main, "txtP").Text);
                ToolTip tip = Ui.Field<ToolTip>(form, "toolTipController1");
                Assert.Equal("D, C -> D", tip.GetToolTip(form));
                Assert.Equal("Утеряны следующие данные", tip.ToolTipTitle);

                // Superscript and subscript keep braces, symbols and line breaks of the selection.
                Ui.Click(form, "Изменить схему");
                RichTextBox box = Ui.Field<RichTextBox>(form, "txtSchema");
                box.Text = "A·{1} -> B\nB -> C";
                foreach (string caption in new[] { "Super", "Нижний индекс" })
                {
                    // The selection runs from the dot symbol to the end, across the braces and the
                    // line break.
                    box.Select(1, box.TextLength - 1);
                    Ui.Click(form, caption);
                    Assert.Equal("A·{1} -> B\nB -> C", box.Text);
                }
            }
        }

        [Fact]
        public void PropertiesWindowSetsValuesTimeAndExperimentalData()
        {
            using (frmMain main = new frmMain())
            {
                main.Show();
                SaveScheme(main, "A + B -> C");
                Variant variant = Ui.Field<Variant>(main, "VARIANT");
                Ui.Click(main, "Свойства");
                properties form = Ui.Owned<properties>(main);
                // Rows follow reactant order, and each reaction row shows a unit, here that of a
                // second-order constant.
                Assert.Equal("A", form.listReactants.Rows[0].Cells[0].FormattedValue);
                Assert.Equal("л/моль/с", form.listReactions.Rows[0].Cells[2].FormattedValue);

                // Typed values reach the variant through the grid, with a comma accepted as
                // separator.
                Ui.Type(form.listReactants, 1, 1, "0,5");
                Assert.Equal("0.5", variant.getCurConc("B", true));
                Ui.Type(form.listReactions, 0, 1, "3");
                Assert.Equal("3", variant.getRateQuot("A + B -> C", true));
                form.txtTime.Text = "2";
                form.ddl_time.SelectedIndex = 1;
                // 2 in the second unit gives 120, so that unit is 60 of the stored one.
                Assert.Equal(120, variant.getTime());
                // A time that is not a number is refused with a message when the unit changes.
                form.txtTime.Text = "x";
                // Setting the unit below opens a modal window and blocks. This Idle handler runs
                // inside that modal loop, closes the last open modal form it finds and unhooks
                // itself, and the stored time stays at 120.
                EventHandler close = null;
                close = delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (box == null)
                        return;
                    Application.Idle -= close;
                    box.Close();
                };
                Application.Idle += close;
                form.ddl_time.SelectedIndex = 2;
                Assert.Equal(120, variant.getTime());

                // The clock cell opens the TimePanel, also where the decimal separator is a comma;
                // points typed there with the unit М are kept.
                variant.setData("A", "1|0.5 1,");
                // The culture switch covers only the panel and is undone before the checks, so
                // later tests keep their culture.
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
                form.LoadSchemaParameters();
                form.listReactants.CurrentCell = form.listReactants.Rows[0].Cells[2];
                EventHandler fill = null;
                // The panel is filled from an Idle handler because it is open while the cell click
                // below is still running. The handler unhooks itself first, then picks the second
                // unit, types the point 5, 0.7 into row 1 and presses OK.
                fill = delegate
                {
                    TimePanel panel = Application.OpenForms.OfType<TimePanel>().FirstOrDefault();
                    if (panel == null || !panel.Visible)
                        return;
                    Application.Idle -= fill;
                    Assert.Equal(2, panel.treeExpList.Nodes.Count);
                    panel.ddl_time.SelectedIndex = 1;
                    DataGridView grid = Ui.All<DataGridView>(panel.treeExpList).First();
                    Ui.Type(grid, 1, 0, "5");
                    Ui.Type(grid, 1, 1, "0,7");
                    Ui.Press(panel, "btnOK");
                };
                Application.Idle += fill;
                // OnCellClick is protected, so it is called by reflection to act as a click on the
                // clock cell of A.
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form.listReactants, new object[] { new DataGridViewCellEventArgs(2, 0) });
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                // The earlier point stays as it was, the new point is appended, and the prefix
                // becomes 60 for the second unit.
                Assert.Equal("60|0.5 1,5 0.7,", variant.getData("A"));
                // The cell still shows the clock image, compared by its top-left pixel.
                Color shown = ((Bitmap)form.listReactants.Rows[0].Cells[2].Value).GetPixel(0, 0);
                Assert.Equal(minikin.Properties.Resources.clock.GetPixel(0, 0), shown);
            }
        }
    }
}
