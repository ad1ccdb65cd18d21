// Stand-in for the CAD program's form base (cadUIDotNet): a plain Form.
namespace cadUIDotNet.Manager
{
    public class FormMgrBase : System.Windows.Forms.Form
    {
    }
}
