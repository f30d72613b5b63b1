/*
 * Fills the About dialog's plug-in table, with rows coming either from loaded plug-ins or from
 * plain strings. Double-clicking a row opens that row's target site.
 */
using System.Windows.Forms;
using TPhotoRipperPlugInSDK;

namespace TPhotoRipper
{
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();
        }

        public void AddPlugInData(TPhotoRipperPlugInLoader plugIn)
        {
            // A loader that is not ready adds no row.
            if (plugIn.isReady == false)
                return;

            listPlugIn.Items.Add(new ListViewItem(new string[] 
            { 
                plugIn.plugIn.PlugInName, 
                plugIn.plugIn.Author, 
                plugIn.plugIn.TargetSiteURL 
            }));
        }

        public void AddPlugInData(string name, string author, string target)
        {
            listPlugIn.Items.Add(new ListViewItem(new string[] 
            {
                name, 
                author, 
                target 
            }));            
        }

        private void listPlugIn_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView lst = (ListView)sender;
            ListViewItem item = lst.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                // Column 2 holds the target site URL, which is handed to the shell to open.
                System.Diagnostics.Process.Start(item.SubItems[2].Text);
            }
        }
    }
}
