/*
 * The main window that Program.Main runs.
 */
using System.Windows.Forms;
namespace IxneLia
{
    public class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(700, 478);
            this.Name = "MainForm";
            this.Text = "IxneLia";
            this.ResumeLayout(false);
        }
    }
}
