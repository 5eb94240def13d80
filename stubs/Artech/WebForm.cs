// Stand-in for the IDE host's SDK (Artech.Genexus.Common.Parts.WebForm): what the web-form
// designer hands a user control's design-time render.
using Artech.Common.Properties;

namespace Artech.Genexus.Common.Parts.WebForm
{
    public interface IUserControlInfo
    {
        PropertyBag Properties { get; }

        /// <summary>
        /// The id of the element that the user clicked in the designer, or null.
        /// </summary>
        string GetClickedElementId();
    }

    /// <summary>
    /// The designer's user control on a web form: its properties and the element last clicked.
    /// </summary>
    public class UserControlInfo : IUserControlInfo
    {
        public UserControlInfo()
        {
            Properties = new PropertyBag();
        }

        public PropertyBag Properties { get; private set; }

        public string ClickedElementId { get; set; }

        public string GetClickedElementId()
        {
            return ClickedElementId;
        }
    }
}
