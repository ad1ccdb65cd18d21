// Stand-in for the BCF manager panel that the plug-in window hosts: a plain UserControl with the
// members the window calls. It holds no issues and nothing unsaved.
using System.Windows.Forms;

namespace BCF_Manager
{
    public class DlgMain : UserControl
    {
        public string FilterText { get; set; }
        public void Initialize()
        {
        }
        public bool SaveOnExit(bool ask)
        {
            return true;
        }
    }
}
