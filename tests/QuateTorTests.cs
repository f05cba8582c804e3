using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZXing;

namespace VelvaRix.Tests
{
    // Drives the QuateTor window against the real adb server and the stand-in phone, whose state
    // file is PHONE_STATE (see stubs/with-standins).
    public class QuateTorTests : IDisposable
    {
        /// <summary>
        /// The path comes from the environment, so these tests need PHONE_STATE set.
        /// </summary>
        static readonly string State = Environment.GetEnvironmentVariable("PHONE_STATE");
        QuateTor form;

        // Resets the phone to stubs/phone.json with the given text replacements (old, new, ...).
        static void Phone(params string[] edits)
        {
            // Each call starts again from phone.json, so earlier edits are dropped. Edits come in
            // pairs, and every occurrence of a text is replaced, with later pairs seeing the
            // earlier results.
            string state = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "phone.json"));
            for (int i = 0; i < edits.Length; i += 2)
                state = state.Replace(edits[i], edits[i + 1]);
            File.WriteAllText(State, state);
        }

        static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // DoEvents pumps the UI so that Invoke status updates and timer ticks run while
                // waiting. The wait fails after 30 seconds.
                Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        T Get<T>(string name) where T : Control
        {
            // The search includes nested controls, and [0] throws when no control has the name.
            return (T)form.Controls.Find(name, true)[0];
        }

        string Status => QuateTor.myLabel.Text;
        ComboBox Devices => Get<ComboBox>("deviceList");
        List<string> Accounts => Get<ListBox>("listBox1").Items.Cast<string>().ToList();
        bool ButtonsEnabled => new[] { "btn_ActivateDevAdmin", "btn_checkacc", "btn_refreshDevices" }.All(b => Get<Button>(b).Enabled);

        void Start()
        {
            form = new QuateTor();
            form.Show();
            WaitFor(() => Status == "Ready!");
        }

        void ChoosePhone()
        {
            Start();
            Devices.SelectedIndex = 0;
        }

        // Answers the Yes/No prompts that open while the returned timer runs, in turn, with the given buttons,
        // and any prompt after those with No.
        static System.Windows.Forms.Timer Answer(string[] buttons)
        {
            Queue<string> next = new Queue<string>(buttons);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Button button = Application.OpenForms.Cast<Form>().ToList().SelectMany(f => f.Controls.OfType<Button>())
                    .FirstOrDefault(b => b.Text == (next.Count > 0 ? next.Peek() : "No"));
                // No prompt is open yet, so the answer is kept for a later tick.
                if (button == null)
                    return;
                if (next.Count > 0)
                    next.Dequeue();
                button.PerformClick();
            };
            timer.Start();
            return timer;
        }

        void Activate(params string[] answers)
        {
            // The prompts are modal, so PerformClick returns only after they close. Timer ticks
            // still fire in the modal loop.
            using (Answer(answers))
                Get<Button>("btn_ActivateDevAdmin").PerformClick();
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
                form.Dispose();
        }

        [Fact]
        public void StartListsThePhone()
        {
            Phone();
            Start();
            Assert.Equal("emulator-5554", ((SharpAdbClient.DeviceData)Devices.Items[0]).Serial);
            Assert.Contains(" - ", form.Text);
            Assert.NotNull(Get<PictureBox>("pictureBox1").Image);
            Assert.NotNull(form.Icon);
        }

        [Fact]
        public void RefreshListsThePhonesAgain()
        {
            ChoosePhone();
            Get<Button>("btn_refreshDevices").PerformClick();
            Assert.Single(Devices.Items);
            Assert.Equal(-1, Devices.SelectedIndex);
            Assert.Empty(Accounts);
            Assert.Equal("Ready!", Status);
        }

        [Fact]
        public void ChoosingAPhoneListsItsAccounts()
        {
            Phone();
            ChoosePhone();
            // The order is sorted because Hashtable enumeration order is not fixed.
            Assert.Equal(new[] { "com.whatsapp -> tech.user", "org.telegram.messenger -> Tech User" }, Accounts.OrderBy(a => a));
            Phone("tech.user", "other.user");
            Get<Button>("btn_checkacc").PerformClick();
            Assert.Contains("com.whatsapp -> other.user", Accounts);
            // Both account packages become one the phone does not have, so the list shows the
            // empty message.
            Phone("\"com.whatsapp\"}", "\"com.gone\"}", "\"org.telegram.messenger\"}", "\"com.gone\"}");
            Get<Button>("btn_checkacc").PerformClick();
            Assert.Contains("No account on the device!", Accounts);
        }

        [Fact]
        public void ActivateMakesTheFilterAppDeviceOwner()
        {
            Phone();
            ChoosePhone();
            Activate("Yes");
            string state = File.ReadAllText(State);
            Assert.Contains("\"owner\": \"com.obbevia.filter/com.obbevia.filter.AdminReceiver\"", state);
            Assert.Contains("\"disabled\": []", state);
            Assert.StartsWith("Success: Device owner set", Status);
            Assert.True(Get<Button>("btn_refreshDevices").Enabled);
        }

        [Fact]
        public void ActivateStopsOnAGoogleAccountSamsungAnOldFilterAppOrACancel()
        {
            // The account is added first in the list, with the type that blocks activation.
            Phone("\"accounts\": [", "\"accounts\": [{\"name\": \"tech.user@gmail.com\", \"type\": \"com.google\", \"package\": \"com.google.android.gms\"},");
            ChoosePhone();
            Activate();
            Assert.Equal("Please remove the Google account manually!", Status);
            // phone.json is reloaded, so the account added above is gone and only the manufacturer
            // differs.
            Phone("Google", "samsung");
            Get<Button>("btn_checkacc").PerformClick();
            Activate();
            Assert.Equal("Activation not needed on Samsung devices!", Status);
            // Lowers the filter app's version code, so activation stops at the version check.
            Phone("\"versionCode\": 25", "\"versionCode\": 18");
            Activate();
            Assert.Equal("Please click on help to update the filter version on your phone!", Status);
            Assert.True(ButtonsEnabled);
            Phone();
            Activate("No");
            Assert.Equal("Activation canceled!", Status);
            Assert.True(ButtonsEnabled);
            // None of these stops set a device owner.
            Assert.DoesNotContain("\"owner\": \"com", File.ReadAllText(State));
        }

        [Fact]
        public void ActivateUninstallsAppsThatRefuseToBeDisabled()
        {
            Phone("{\"versionCode\": 452209}", "{\"versionCode\": 452209, \"refuses\": [\"disable-user\"]}");
            ChoosePhone();
            // No to the uninstall prompt enables the disabled apps again.
            Activate("Yes", "No");
            Assert.Contains("\"disabled\": []", File.ReadAllText(State));
            Activate("Yes", "Yes");
            string state = File.ReadAllText(State);
            Assert.DoesNotContain("com.whatsapp", state);
            Assert.Contains("\"owner\": \"com.obbevia.filter/com.obbevia.filter.AdminReceiver\"", state);
        }

        [Fact]
        public void SendLogsMailsTheLogFile()
        {
            Start();
            // The snapshot is taken before the click, because the send itself logs "Logs sent!"
            // only after attaching.
            string log = Convert.ToBase64String(File.ReadAllBytes(Globals.logFile));
            Get<Button>("btn_sendLogs").PerformClick();
            Assert.Equal("Logs sent!", Status);
            // The stand-in mail server prints each line of the mail as a Python bytes literal.
            WaitFor(() => Regex.Replace(File.ReadAllText(Environment.GetEnvironmentVariable("MAIL_LOG")), @"^b'|'$", "", RegexOptions.Multiline).Replace("\n", "").Contains(log));
        }

        [Fact]
        public void HelpOpensTheHelpPageInTheBrowser()
        {
            string bin = Path.Combine(Path.GetTempPath(), "quatetor-browser");
            string opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            // Removes a file left from an earlier run, so the wait sees only this run's URL.
            File.Delete(opened);
            // This script is placed first on PATH and writes its first argument to the file
            // instead of opening a browser.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            Start();
            Get<Button>("btn_help").PerformClick();
            WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0);
            Assert.Equal(ConfigurationManager.AppSettings["helpUrl"], File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void ShowUnmasksThePasswordAndCredentialsAreKept()
        {
            Start();
            TextBox password = Get<TextBox>("tb_pass");
            Get<TextBox>("tb_user").Text = "tech";
            password.Text = "secret";
            Assert.Equal("tech", QuateTor.uname);
            Assert.Equal("secret", QuateTor.upass);
            Get<CheckBox>("cb_showpass").Checked = true;
            // '\0' means the text is shown unmasked.
            Assert.Equal('\0', password.PasswordChar);
            Get<CheckBox>("cb_showpass").Checked = false;
            Assert.Equal('*', password.PasswordChar);
        }

        [Fact]
        public void GenerateQRShowsTheProvisioningData()
        {
            Start();
            Get<CheckBox>("chk_Advanced").Enabled = true;
            Get<CheckBox>("chk_Advanced").Checked = true;
            Get<TextBox>("txt_ProvCode").Text = "4711";
            Get<TextBox>("tb_user").Text = "tech";
            // The quote checks JSON escaping: p"w must appear as "p\"w".
            Get<TextBox>("tb_pass").Text = "p\"w";
            string decoded = null;
            bool hidden = false;
            // The QR window is inspected from a timer because the click returns only after it
            // closes. The main window must be hidden meanwhile and visible afterwards.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Form qr = Application.OpenForms.OfType<Form2>().FirstOrDefault();
                    if (qr == null || !qr.Visible)
                        return;
                    hidden = !form.Visible;
                    Bitmap image = (Bitmap)qr.Controls.OfType<PictureBox>().First().Image;
                    decoded = new BarcodeReader().Decode(image).Text;
                    qr.Close();
                };
                timer.Start();
                Get<Button>("btn_genQR").PerformClick();
            }
            Assert.True(hidden);
            Assert.True(form.Visible);
            Assert.Contains("\"android.app.extra.PROVISIONING_DEVICE_ADMIN_COMPONENT_NAME\":\"com.obbevia.filter/.AdminReceiver\"", decoded);
            // The provider code must appear as a number, not a quoted string.
            Assert.Contains("\"android.app.extra.PROVISIONING_ADMIN_EXTRAS_BUNDLE\":{\"provider_code\":4711,\"username\":\"tech\",\"password\":\"p\\\"w\"}", decoded);
        }

        [Fact]
        public void CloseFadesTheWindowOut()
        {
            Start();
            form.Close();
            WaitFor(() => form.IsDisposed);
            // Disposal must wait for the fade to reach zero opacity.
            Assert.Equal(0, form.Opacity);
        }
    }
}
