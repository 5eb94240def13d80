namespace DalbeTo.ProtectionServer
{
    using System.Windows.Forms;

    public class SetupForm : Form
    {
        public SetupForm(bool allowReadOnly)
        {
        }
    }
}
