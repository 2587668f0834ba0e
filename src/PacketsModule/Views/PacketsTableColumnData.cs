/*
 * Groups a data grid column with its menu item and header text. PacketDataTableView keeps these
 * entries in a dictionary keyed by string. The properties have no checks or notifications, so any
 * of them may be null.
 */
using System.Windows.Controls;

namespace PacketsModule.Views
{
    public class PacketsTableColumnData
    {
        private DataGridColumn _column;
        private MenuItem _menuItem;
        private string _headerString;

        public DataGridColumn ItsColumn
        {
            get { return _column; }
            set { _column = value; }
        }

        public MenuItem ItsMenuItem
        {
            get { return _menuItem; }
            set { _menuItem = value; }
        }

        public string ItsHeaderString
        {
            get { return _headerString; }
            set { _headerString = value; }
        }
    }
}
