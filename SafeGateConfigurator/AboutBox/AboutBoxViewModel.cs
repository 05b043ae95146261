/*
 * Supplies the About box with its icon and background colour, both read from the CompanyLabels
 * resources, and reports that maximizing and minimizing are both off.
 */
namespace SafeGateConfigurator.AboutBox
{
    public class AboutBoxViewModel
    {
        private string _IconaForm;

        public AboutBoxViewModel()
        {
            // The icon string is read once here and kept; the colour property reads the resource
            // again on every get.
            _IconaForm = My.Resources.CompanyLabels.IconaForm_;
        }

        public string IconaForm
        {
            get
            {
                return _IconaForm;
            }
        }
        public string ColoreSfondoAboutBox
        {
            get {
                return My.Resources.CompanyLabels.ColoreSfondoAboutBox;
            }
        
        }

        public bool IsMaximizeEnabled
        {
            get
            {
                return false;
            }
        }
        public bool IsMinimizeEnabled
        {
            get
            {
                return false;
            }
        }
    }
}
