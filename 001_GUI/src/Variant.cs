using System;
using System.Collections.Generic;
using System.Windows.Forms;
using KIN;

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
            double t;
            // Time is read through the native expression on every call and never cached.
            KIN.Expression* texp = Module1.zq(this.pVariant);
            t = Module1.zv(texp); 
            return t;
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
