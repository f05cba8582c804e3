using System;
using System.Configuration;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;

namespace VelvaRix
{
    public static class LogHelper
    {
        /// <summary>
        /// This lock serializes appending, clearing and the read in sendLogFile on the single log
        /// file.
        /// </summary>
        private static readonly object logLock = new object();

        public static void writeOutput(string text)
        {
            lock (logLock)
            {
                File.AppendAllText(Globals.logFile, text + Environment.NewLine);
            }
        }

        // Called from the worker thread and from the UI thread, so the label is set through Invoke.
        public static void changeStatus(string text)
        {
            // Invoke blocks until the UI thread has set the text.
            QuateTor.myLabel.Invoke((MethodInvoker)delegate
            {
                QuateTor.myLabel.Text = text;
            });
        }

        public static void sendLogFile()
        {
            try
            {
                // A bad port value also throws inside the try and is reported like a failed send.
                using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["smtpServer"], Int32.Parse(ConfigurationManager.AppSettings["smtpPort"])))
                using (MailMessage mail = new MailMessage(ConfigurationManager.AppSettings["mailFrom"], ConfigurationManager.AppSettings["mailTo"], "QuateTor log", "The log file is attached."))
                {
                    lock (logLock)
                    {
                        // The whole file is read into memory under the lock, so the attachment is
                        // a snapshot and the lock is not held while mailing.
                        mail.Attachments.Add(new Attachment(new MemoryStream(File.ReadAllBytes(Globals.logFile)), Path.GetFileName(Globals.logFile)));
                    }
                    client.Send(mail);
                }
                writeOutput("Logs sent!");
                changeStatus("Logs sent!");
            }
            catch (Exception e)
            {
                writeOutput("Error while sending logs: " + e);
                changeStatus("Error while sending logs!");
            }
        }

        public static void clearLogFile()
        {
            lock (logLock)
            {
                File.WriteAllText(Globals.logFile, "");
            }
        }
    }
}
