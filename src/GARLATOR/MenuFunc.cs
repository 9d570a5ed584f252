/*
 * Sets the text of every tool strip item with the given name, searching nested dropdown items as
 * well; if no item matches, nothing changes.
 */
using System.Windows.Forms;

namespace GARLATOR
{
    class MenuFunc
    {
        /// <summary>
        /// Updatera menypost
        /// </summary>
        /// <param name="toolStrip"></param>
        /// <param name="strMenuItemName"></param>
        /// <param name="strNewItemText"></param>
        public static void UpdateMenuItemText(ToolStrip toolStrip, string strMenuItemName, string strNewItemText)
        {
            ToolStripItem[] items = toolStrip.Items.Find(strMenuItemName, true);

            foreach (ToolStripItem item in items)
            {
                item.Text = strNewItemText;
            }
        }
    }
}
