/*
 * Helpers that let tests act on windows through their controls, reading private fields by
 * reflection where needed. Parallel test runs are turned off, so tests that share the message
 * loop, the clipboard and the thread culture do not overlap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>Drives the windows as a user would: bar buttons, grid cells, owned windows.</summary>
    static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Walks the controls depth-first, so controls nested inside panels, toolbars and grids are
        /// found too.
        /// </summary>
        public static IEnumerable<T> All<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>Clicks the bar button with this caption.</summary>
        public static void Click(Form form, string caption)
        {
            // Takes the first item with this text across every ToolStrip in the form, then pumps
            // messages so whatever the click queued has run.
            All<ToolStrip>(form).SelectMany(strip => strip.Items.Cast<ToolStripItem>()).First(item => item.Text == caption).PerformClick();
            Application.DoEvents();
        }

        public static void Press(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        /// <summary>Types text into a grid cell and ends the edit.</summary>
        public static void Type(DataGridView grid, int row, int column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            // BeginEdit with true selects the cell text, so the typed text replaces it; EndEdit
            // then commits it as leaving the cell would.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        public static T Owned<T>(Form owner) where T : Form
        {
            // Takes the last window of this type in OwnedForms.
            return owner.OwnedForms.OfType<T>().Last();
        }
    }
}
