/*
 * Wraps a native vector of doubles reached through stdvector, offering size, element reads and
 * clearing through Core calls, and destroying the vector on Dispose. The pointer is assigned from
 * outside, and clear, size and op_Subscript use it without a null check, so it must be set before
 * they run.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using KIN;

namespace GUI
{
    /// <summary>
    /// Класс для хранения решения задачи оптимизации
    /// </summary>
    public class OUTPUT:IDisposable
    {
        unsafe public KIN.std.vector* stdvector;

        #region ===== Private Methods
        private unsafe void Dispose_(bool disposing)
        {
            if (this.stdvector != null)
            Core.VectorDestroy(this.stdvector, 1);
        }
        #endregion

        #region ===== Public Methods
        /// <summary>
        /// Очистить массив
        /// </summary>
        unsafe public void clear()
        {
            Core.VectorClear(this.stdvector);
        }
        unsafe public int size()
        {
            return (int)Core.VectorSize(this.stdvector);
        }
        unsafe public double op_Subscript(int index)
        {
            // The index is cast to uint and the returned pointer is dereferenced directly, so the
            // caller keeps it within 0..size()-1.
            return *Core.VectorAt(this.stdvector, (uint)index);
        }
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
