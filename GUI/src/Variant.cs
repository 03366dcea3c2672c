using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using KIN;
using kin;

namespace GUI
{
    /// <summary>
    /// Pairs a native variant pointer with a title and a Schema reference.
    /// </summary>
    public class Variant:IDisposable
    {
        private string title;        
        private Schema schema;
        public List<String> DicCheckedReactants;

        /// <summary>
        /// Makes the native variant; the schema keeps it as the variant that optimization works on.
        /// </summary>
        unsafe public Variant(Schema schema)
        {
            this.schema = schema;
            this.pVariant = Core.VariantNew(schema.pSchema);
            schema.variant = this;
        }

        #region ===== Private Methods
        /// <summary>
        /// Has no work, so disposing a Variant leaves pVariant untouched.
        /// </summary>
        private void Dispose_(bool disposing)
        {
        }
        #endregion

        #region ===== Methods

        #region Unsafe
        unsafe public KIN.Variant* pVariant;
        public string getTitle()
        {
            return title;
        }
        public Schema getSchema()
        {
            return schema;
        }
        public void setTitle(string s)
        {
            this.title = s;
        }
        unsafe public double getTime()
        {
            // Time is read through the native expression on every call and never cached.
            return Core.ExpressionGetValue(Core.VariantGetTime(this.pVariant));
        }
        /// <summary>The initial concentration of a reactant as text, RTF unless plain.</summary>
        unsafe public string getCurConc(string name, bool plain)
        {
            KIN.Expression* e = Core.VariantGetValue(this.pVariant, Plain(name));
            if (e == null)
                throw new ArgumentException(Plain(name));
            string s = Core.ExpressionGetValue(e).ToString(CultureInfo.InvariantCulture);
            return plain ? s : Tools.GetRtfFrom(s);
        }
        /// <summary>The rate constant of a reaction as text, RTF unless plain.</summary>
        public string getRateQuot(string name, bool plain)
        {
            return getCurConc(name, plain);
        }
        /// <summary>Sets an initial concentration, a rate constant or the time (RTF name and value).</summary>
        unsafe public void setValue(string name, string value)
        {
            if (!Core.VariantSetValue(this.pVariant, Plain(name), Plain(value)))
                throw new Exception("Неверное значение «" + Plain(value) + "» для «" + Plain(name) + "»");
        }
        /// <summary>Whether the reactant at this index of GetReactantNames is held constant.</summary>
        unsafe public bool isConstraint(int index)
        {
            List<CItem> list = new List<CItem>();
            this.schema.GetReactantNames(ref list);
            return Core.VariantGetConstant(this.pVariant, list[index].XMLName);
        }
        unsafe public void setConstraint(string name, bool constant)
        {
            Core.VariantSetConstant(this.pVariant, Plain(name), constant);
        }
        /// <summary>The reactant's experimental data, "scale|t v, t v, ...", "" when none.</summary>
        unsafe public string getData(string name)
        {
            return new string(Core.VariantGetData(this.pVariant, Plain(name)));
        }
        unsafe public void setData(string name, string data)
        {
            Core.VariantSetData(this.pVariant, Plain(name), data);
        }
        internal static string Plain(string rtf)
        {
            return Tools.GetTextFrom(rtf).Trim();
        }
        #endregion
        #endregion

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose_(disposing);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        #endregion
    }
}
