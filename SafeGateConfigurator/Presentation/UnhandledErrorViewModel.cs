/*
 * Backs the unhandled-error window. SetCurrentError writes the exception details, with each
 * character XOR-ed with 31, to Crash.log in the temp folder, and MessaggioCrash shows that path.
 * The send command mails the same file to the support address taken from resources. It uses the
 * SMTP server and sender of the current user's default mail account in the registry.
 * SetCurrentError must run first, since the attachment is the file it writes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Net.Mail;
using System.Windows.Forms;


using Configurator.Properties;

using SafeGateConfigurator.ViewModel;

using SafeGateConfigurator.Input;

using Microsoft.Win32;



namespace SafeGateConfigurator.Presentation
{
    /// <summary>
    /// Rappresenta la classe di modello di vista per "UnhandledErrorView".
    /// </summary>
    public class UnhandledErrorViewModel : ViewModelBase
    {
        /// <summary>
        /// Read once for the type from the running assembly; only Major, Minor and Build go into
        /// the version text.
        /// </summary>
        private static Version designerActualVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private static My.Resources.Labels _labels = new My.Resources.Labels();

        private ICommand _SendErrorToeMailCommand;
        /// <summary>
        /// GetTempPath ends with a separator, so appending "Crash.log" names a file inside the temp
        /// folder; SetCurrentError, MessaggioCrash and OnSend all build the same path from this
        /// field.
        /// </summary>
        private string tmpPath = System.IO.Path.GetTempPath();
        private string VersioneSafeGateConfigurator = "Program Version: " + designerActualVersion.Major.ToString() + "." + designerActualVersion.Minor.ToString() + "." + designerActualVersion.Build.ToString();
        private string VersioneOS = Environment.OSVersion.ToString();

        /// <summary>
        /// Intializza un'istanza della classe <see cref="UnhandledErrorViewModel" />. 
        /// </summary>
        public UnhandledErrorViewModel()
        {
            // Wires the command to OnSend, so running it performs the whole registry lookup and
            // mail sequence.
            _SendErrorToeMailCommand = SafeGateConfigurator.Input.DelegateCommand.Create().OnExecute(new Func<object, bool>(OnSend));
        }

        public void SetCurrentError(Exception currentException)
        {
            string Stringa_temp;
            string Crash_cripted;
            int b;

            // Four CRLF-separated lines hold the version, OS version, message and stack trace; a
            // null stack trace concatenates as empty.
            Stringa_temp = VersioneSafeGateConfigurator + "\r\n" + VersioneOS + "\r\n" + currentException.Message + "\r\n" + currentException.StackTrace;
            
            Crash_cripted = "";
            // XOR-ing with 31 twice restores a character. For example, 'A' (65) becomes 94 ('^'),
            // and CR 13 and LF 10 become 18 and 21.
            for (int aa = 0; aa < (Stringa_temp.Length); aa++)
            {
                b = Convert.ToChar((Stringa_temp.Substring(aa, 1)));
                Crash_cripted += (((char)(b ^ 31)).ToString());
            }
            
            // FileMode.Create overwrites any earlier Crash.log; BinaryWriter.Write(string) puts a
            // length prefix before the encoded text.
            FileStream fs = new FileStream(tmpPath + "Crash.log", FileMode.Create);
            BinaryWriter expWriter = new BinaryWriter(fs);
            expWriter.Write(Crash_cripted);
            expWriter.Close();
            fs.Close();
            
        }

        public string MessaggioCrash
        {
            get
            {
                return My.Resources.Labels.Mail_CreatoFileLog + ": " + tmpPath + "Crash.log";
            }
        }

        /// <summary>
        /// Ottiene le utils di interfaccia della classe
        /// </summary>
        public My.Resources.Labels UILabels
        {
            get { return _labels; }
        }
        /// <summary>
        /// Ottiene il comando di invio della email
        /// </summary>
        public ICommand SendErrorToeMailCommand
        {
            get
            {
                return _SendErrorToeMailCommand;
            }
        }

        /// <summary>
        /// Ottiene l'invio della visibilità dela mail
        /// </summary>
        public Visibility MailSendVisibile
        {
            get
            {
                // A missing or unparsable resource value counts as false; Hidden, unlike
                // Collapsed, still reserves the element's layout space.
                if (bool.TryParse(My.Resources.CompanyLabels.MailSendVisibile, out bool visibile) == false)
                    visibile = false;

                if (visibile == true)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }

        private bool OnSend(object parameter)
        {
            // Shows the wait cursor for the lookup and send; both return paths below restore the
            // default cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            MailMessage mail = new MailMessage();

            mail.To.Add(My.Resources.CompanyLabels.SupportAzienda);
            mail.Subject = "SafeGate Program CallStack";
            mail.Body = VersioneSafeGateConfigurator + "\r\n\r\nThis is a Crash report";

            Attachment attachment = new Attachment(tmpPath + "Crash.log");
            mail.Attachments.Add(attachment);

            #region Invio mail
            string SmtpHost;
            string SmtpFrom;

            try
            {
                // The default account name read here selects the account subkey opened next.
                // OpenSubKey or GetValue return null when the key or value is missing, and the
                // resulting exception is caught below like any other failure.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Account Manager");
                string indirizzoDefault = key.GetValue("Default Mail Account").ToString();
                key.Close();

                RegistryKey key2 = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Account Manager\\Accounts\\" + indirizzoDefault);
                SmtpHost = key2.GetValue("SMTP Server").ToString();
                SmtpFrom = key2.GetValue("SMTP Email Address").ToString();
                key2.Close();
            }
            catch
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                System.Windows.MessageBox.Show(My.Resources.Labels.Mail_InvioNonPossibile, My.Resources.Labels.Mail_ErroreInvio, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                mail.Dispose();
                // Only this path returns false; a failed send still reaches return true.
                return false;
            }

            mail.From = new MailAddress(SmtpFrom);
            SmtpClient smtp = new SmtpClient(SmtpHost);
            // Authenticates as the logged-on Windows user.
            smtp.UseDefaultCredentials = true;

            bool IsMailSend = true;
            // The server and sender lines prefix both the failure and success message boxes, so
            // the user sees which account was used.
            string MailMessageReport = My.Resources.Labels.Mail_Server + ": " + SmtpHost + "\r\n";
            MailMessageReport = MailMessageReport + My.Resources.Labels.Mail_Da + ": " + SmtpFrom + "\r\n";

            try
            {
                smtp.Send(mail);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                IsMailSend = false;
                System.Windows.MessageBox.Show(MailMessageReport + ex.Message, My.Resources.Labels.Mail_ErroreInvio, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // The finally block always resets the cursor and disposes the mail and the client,
                // and the success box shows only when Send did not throw.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                mail.Dispose();
                smtp.Dispose();
                if (IsMailSend == true)
                    System.Windows.MessageBox.Show(MailMessageReport + My.Resources.Labels.Mail_MessaggioInviato, My.Resources.Labels.Mail_Invio, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            #endregion

            return true;
        }
    }
}
