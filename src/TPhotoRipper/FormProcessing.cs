/*
 * Modal wait dialog whose progress bar can switch between marquee and a determinate bar; barValue
 * must stay within the bar's range or the setter throws.
 */
using System.Windows.Forms;

namespace TPhotoRipper
{
    public partial class FormProcessing : Form
    {
        public FormProcessing()
        {
            InitializeComponent();
        }

        public ProgressBarStyle barStyle
        {
            get
            {
                return progressBarWait.Style;
            }
            set
            {
                progressBarWait.Style = value;
            }
        }

        public int barValue
        {
            get
            {
                return progressBarWait.Value;
            }
            set
            {
                progressBarWait.Value = value;
            }
        }
    }
}
