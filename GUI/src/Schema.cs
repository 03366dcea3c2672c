/*
 * Links the GUI to a native schema through pSchema and runs optimization on a separate thread.
 * fOptim stores the progress form in the static stForm, shared by every Schema instance, and
 * starts a thread on startOptimize. stModifyForm reads stForm, so fOptim must have set it first.
 * It then passes progress to the form's thread with Invoke and reports whether the run should go
 * on. Dispose destroys the native schema when pSchema is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using KIN;

namespace GUI
{
    public partial class Schema : IDisposable
    {
        private string text;

        #region ===== Private fields
        private string title;
        public int time_unit;
        
        #endregion
        
        #region ===== Public fields
        /// <summary>
        /// Static so that the static stModifyForm can reach the form; a later fOptim call replaces
        /// it for all instances.
        /// </summary>
        public static DevExpress.XtraEditors.XtraForm stForm;
        public TreeList treeList;
        #endregion
        
        #region ===== Properties
        #region === Public Properties
        public string Title
        { get { return this.title; } }
        #endregion

        #region === Private Properties


        
        
        #endregion
        #endregion
        
        #region ===== Public Methods
        public unsafe KIN.Schema* pSchema;
        public System.Threading.Thread thread;
        public XtraForm optimForm;

        public void fOptim(ref DevExpress.XtraEditors.XtraForm form)
        {
            stForm = form;
            System.Threading.ThreadStart scheduler = new System.Threading.ThreadStart(startOptimize);
            thread = new System.Threading.Thread(scheduler);
           
            // IsBackground is left at its default of false, so this foreground thread keeps the
            // process alive until startOptimize returns.
            thread.Start();
        }
        #endregion
        
        #region ===== Public Delegates
        public delegate void SetStepDelegate(string s);
        public delegate void UpdFormDelegate(int d, double e, System.Collections.Generic.List<double> p);
        #endregion

        #region ===== Private Methods
        /// <summary>
        /// Copies as many values from p as treeElements has nodes, so p must hold at least that
        /// many. Invoke blocks until UpdForm has run on the form's thread. Returns false once
        /// btnStop's Tag holds "1", true otherwise, and sets the buttons to match on the form's
        /// thread.
        /// </summary>
        unsafe static public bool stModifyForm(int d, double e, double* p)
        {
            List<double> list = new List<double>();
            for (int i = 0; i < ((TreeList)stForm.Controls["treeElements"]).Nodes.Count; i++)
                list.Add(p[i]);

            UpdFormDelegate	del = new UpdFormDelegate(UpdForm);
            stForm.Invoke(del, new object[] { d, e, list });
            // Pauses 10 ms between posting the update and checking for a stop request.
            System.Threading.Thread.Sleep(10);
            return (bool)stForm.Invoke((Func<bool>)delegate
            {
                // Runs on the form's thread, where the buttons may be changed; in either branch
                // btnStop is enabled opposite to btnSave and btnCancel.
                if (stForm.Controls["btnStop"].Tag == (object)"1")
                {
                    stForm.Controls["btnStop"].Enabled = false;
                    stForm.Controls["btnSave"].Enabled = true;
                    stForm.Controls["btnCancel"].Enabled = true;
                    return false;
                }
                stForm.Controls["btnStop"].Enabled = true;
                stForm.Controls["btnSave"].Enabled = false;
                stForm.Controls["btnCancel"].Enabled = false;
                return true;
            });
        }
        /// <summary>
        /// Rounds d to dz decimal places by scaling. For example, d=3.14159 and dz=2 give s=100,
        /// and Math.Round(314.159)=314, so the result is 3.14. Math.Round sends halves to the even
        /// neighbour, so a scaled 12.5 becomes 12.
        /// </summary>
        public static double formatDouble(double d, int dz)
        {
            double s = Math.Pow(10, dz);
            return Math.Round(d * s) / s;
        }
        private unsafe void Dispose_(bool disposing)
        {
            if (pSchema != null)
            {
                Core.SchemaDestroy(this.pSchema, 1);
            }
            
        }
        #endregion

        #region ===== Methods
        #region === Public Methods
        public string getTitle()
        {
            return title;
        }
        public void setTitle(string s)
        {
            this.title = s;
        }
        unsafe public String Status
        {
            get
            {
                // Fetches the schema's status object and copies its native text into a new managed
                // string on every read.
                return new string(Core.StatusGetText(Core.SchemaGetStatus(this.pSchema), true));
            }
        }
        #endregion

        #endregion

        #region ===== IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            // The native schema is released only on an explicit Dispose call, not when disposing
            // is false.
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
