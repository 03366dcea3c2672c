/*
 * Holds a display name, an XML name and a global flag for one item, all fixed at construction and
 * exposed read-only.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace GUI
{
    public class CItem
    {

        string _name;
        string _XMLname;
        bool _global;
        /// <summary>
        /// Values are stored as given; null names are not rejected.
        /// </summary>
        public CItem(string name, string XMLname, bool global)
        {
            this._name = name;
            this._XMLname = XMLname;
            this._global = global;
        }
        public string Name
        {
            get { return _name; }
        }
        public string XMLName
        {
            get { return _XMLname; }
        }
        public bool IsGlobal
        {
            get { return _global; }
        }
        
    }
}
