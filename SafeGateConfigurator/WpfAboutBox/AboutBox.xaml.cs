/*
 * Builds a fixed-size about window whose labels come from resource strings, the main view model's
 * version text, the current year and the executing assembly's referenced assemblies. The
 * constructor fills every label in one pass, and the two link handlers react to clicks afterwards.
 * The view model passed in is stored but not read in this file.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using SafeGateConfigurator.AboutBox;
using SafeGateConfigurator.ViewModel;

namespace SafeGateConfigurator.WpfAboutBox
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        private AboutBoxViewModel m_CC;

        public AboutBox(AboutBoxViewModel iCC)
        {
            this.InitializeComponent();

            m_CC = iCC;
            this.ResizeMode = ResizeMode.NoResize;
            this.Title = String.Format(My.Resources.Labels.Informazioni + " {0}", My.Resources.CompanyLabels.InfoProductName);

            productName.Content = My.Resources.CompanyLabels.InfoProductName;
            // Drops the first six characters of the version string, so a 10-character value shows
            // its last 4. A value shorter than six characters throws.
            version.Content = MainViewModel.Instance.SafeGateConfiguratorVersion.Substring(6, MainViewModel.Instance.SafeGateConfiguratorVersion.Length - 6);
            copyright.Content = "Copyright © " + System.DateTime.Now.Year.ToString();
            company.Content = My.Resources.CompanyLabels.InfoCompanyName;

            AssemblyInfo();

            hyperlink.NavigateUri = new Uri(My.Resources.CompanyLabels.WebAzienda);
            LinkText.Text = "Web Site";

            // The mailto link is always set, but its text is filled only when a support address
            // exists.
            EmailLink.NavigateUri = new Uri("mailto:" + My.Resources.CompanyLabels.SupportAzienda + "?subject=" + My.Resources.CompanyLabels.OggettoMail);
            if (My.Resources.CompanyLabels.SupportAzienda != "")
                EmailText.Text = "E-mail";
        }

        private void AssemblyInfo()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // References are sorted by name and appended as "Name, Version: x" lines.
            var referencedAssemblies = assembly.GetReferencedAssemblies().OrderBy(reference => reference.Name);
            foreach (var item in referencedAssemblies)
            {
                description.Text += item.Name + ", Version: " + item.Version.ToString() + "\r\n";
            }
        }

        private void hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Null or empty URIs are ignored and the event stays unhandled.
            if ((e.Uri != null) && !string.IsNullOrEmpty(e.Uri.OriginalString))
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
