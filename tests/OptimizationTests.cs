/*
 * Builds a one-reaction scheme, opens the frmOptim window on it and waits for the window's
 * background run to end. It then checks the fitted constant, the button states and the status
 * text. Run is the shared driver. It pumps messages until schema.thread exists and has ended, so
 * each test sees the state after a whole run, or after Stop is pressed right after Show.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using GUI;
using minikin;
using Xunit;

namespace tests
{
    /// <summary>The optimization window fitting the rate constant of A → B through fOptim.</summary>
    public class OptimizationTests
    {
        /// <summary>A → B from k = 1, with data of A computed at k = 0.5 when data is true.</summary>
        static Schema Scheme(bool data)
        {
            Schema schema = new Schema();
            Variant variant = new Variant(schema);
            schema.setText("A -> B");
            variant.setValue("A", "1");
            variant.setValue("A -> B", "1");
            // The data string is a prefix before '|' followed by comma-terminated "t value" pairs.
            // Here t = 0..4 with A = exp(-0.5 t), so the fit should move k from 1 toward 0.5.
            // Format R with the invariant culture keeps a point separator and full precision.
            string points = "1|";
            for (int t = 0; t < 5; t++)
                points += t + " " + Math.Exp(-0.5 * t).ToString("R", CultureInfo.InvariantCulture) + ",";
            if (data)
                variant.setData("A", points);
            return schema;
        }

        /// <summary>Shows the window and pumps its messages until the run has ended.</summary>
        static frmOptim Run(Schema schema, bool stop)
        {
            frmOptim form = new frmOptim(ref schema, ref schema.variant);
            // The buttons change only on the window's own thread.
            bool crossThread = false;
            foreach (string button in new[] { "btnStop", "btnSave", "btnCancel" })
                form.Controls[button].EnabledChanged += delegate { crossThread |= form.InvokeRequired; };
            form.Show();
            if (stop)
                Ui.Press(form, "btnStop");
            // The thread may not exist yet when the loop starts, so the loop first waits for it to
            // appear and then for it to end.
            do
                Application.DoEvents();
            while (schema.thread == null || schema.thread.IsAlive);
            // One more pass handles messages posted just before the thread ended, before the
            // buttons are checked.
            Application.DoEvents();
            Assert.True(form.Controls["btnSave"].Enabled);
            Assert.False(form.Controls["btnStop"].Enabled);
            Assert.False(crossThread);
            return form;
        }

        static double Constant(frmOptim form)
        {
            return (double)((TreeList)form.Controls["treeElements"]).Nodes[0].GetValue(1);
        }

        [Fact]
        public void FitsTheConstantToTheDataAndSaveStoresIt()
        {
            using (Schema schema = Scheme(true))
            using (frmOptim form = Run(schema, false))
            {
                Assert.Equal(0.5, Constant(form), 3);
                Assert.StartsWith("Итерация", form.Controls["lblStep"].Text);
                // The fit alone leaves the variant at 1; only Save writes the fitted 0.5 back.
                Assert.Equal("1", schema.variant.getRateQuot("A -> B", true));
                Ui.Press(form, "btnSave");
                Assert.Equal(0.5, double.Parse(schema.variant.getRateQuot("A -> B", true), CultureInfo.InvariantCulture), 3);
            }
        }

        [Fact]
        public void EndsAtOnceWithoutDataAndStopEndsARun()
        {
            using (Schema schema = Scheme(false))
            using (frmOptim form = Run(schema, false))
            {
                Assert.Contains("данных", schema.Status);
                Assert.Equal(1, Constant(form));
            }
            using (Schema schema = Scheme(true))
            using (frmOptim form = Run(schema, true))
            {
                Assert.Contains("останов", schema.Status);
                Assert.StartsWith("Итерация 1,", form.Controls["lblStep"].Text);
            }
        }
    }
}
