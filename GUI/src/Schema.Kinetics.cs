using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using KIN;
using kin;

namespace GUI
{
    /// <summary>
    /// The schema's text, names and calculations, over the native schema of the kinetics core.
    /// </summary>
    public partial class Schema
    {
        /// <summary>The variant that optimization works on.</summary>
        public Variant variant;
        // Kept in a field so that the delegate lives while the core calls it.
        private static StepCallback step;

        unsafe public Schema()
        {
            this.pSchema = Core.SchemaNew();
            this.text = "";
        }

        public string getText(bool plain)
        {
            return plain ? Tools.GetTextFrom(this.text) : this.text;
        }

        /// <summary>Keeps the RTF and parses its plain text.</summary>
        unsafe public void setText(string rtf)
        {
            this.text = rtf;
            Core.SchemaSetText(this.pSchema, Tools.GetTextFrom(rtf));
        }

        /// <summary>"" when the text parses, else the error message.</summary>
        unsafe public static string CheckSyntax(string rtf)
        {
            KIN.Schema* schema = Core.SchemaNew();
            try
            {
                return Core.SchemaSetText(schema, Tools.GetTextFrom(rtf)) ? "" : new string(Core.StatusGetText(Core.SchemaGetStatus(schema), true));
            }
            finally
            {
                Core.SchemaDestroy(schema, 1);
            }
        }

        public void GetReactantNames(ref List<CItem> list)
        {
            GetNames(0, list);
        }

        public void GetReactionNames(ref List<CItem> list)
        {
            GetNames(1, list);
        }

        unsafe private void GetNames(int kind, List<CItem> list)
        {
            list.Clear();
            for (int i = 0; i < Core.SchemaCount(this.pSchema, kind); i++)
            {
                string name = new string(Core.SchemaGetName(this.pSchema, kind, i));
                list.Add(new CItem(Tools.GetRtfFrom(name), name, false));
            }
        }

        unsafe public int getRCOrder(string name)
        {
            return Core.SchemaGetOrder(this.pSchema, Variant.Plain(name));
        }

        unsafe public OUTPUT Calculate(Variant variant)
        {
            OUTPUT output = new OUTPUT();
            output.stdvector = Core.SchemaCalculate(this.pSchema, variant.pVariant);
            return output;
        }

        /// <summary>
        /// Fits the rate constants of the schema's variant, reporting each iteration to stForm.
        /// </summary>
        unsafe public void startOptimize()
        {
            step = new StepCallback(stModifyForm);
            Core.SchemaOptimize(this.pSchema, this.variant.pVariant, step);
            stForm.Invoke((MethodInvoker)delegate
            {
                stForm.Controls["btnSave"].Enabled = true;
                stForm.Controls["btnCancel"].Enabled = true;
                stForm.Controls["btnStop"].Enabled = false;
            });
        }

        /// <summary>
        /// Shows the constants in treeElements and the iteration and sum of squares in lblStep.
        /// </summary>
        public static void UpdForm(int d, double e, List<double> p)
        {
            TreeList tree = (TreeList)stForm.Controls["treeElements"];
            for (int i = 0; i < p.Count; i++)
                tree.Nodes[i].SetValue(1, p[i]);
            stForm.Controls["lblStep"].Text = "Итерация " + d + ", сумма квадратов " + formatDouble(e, 8);
        }
    }
}
