using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SharpAdbClient;
using System.Security.Cryptography;

namespace VelvaRix
{
   public class QuateTor : Form
    {       
        List<DeviceData> connectedPhones;
        List<string> accounts;
        public static Label myLabel;
        public static string uname;
        public static string upass;
        public static ComboBox myComboDevices;
        ConsoleOutputReceiver accountOutput;
        public static int pcode = 0;

        private Button btn_ActivateDevAdmin;
        private ComboBox deviceList;
        private Label lbl_conDev;
        private PictureBox pictureBox1;
        private BackgroundWorker phoneDetector;
        private Button btn_refreshDevices;
        private BackgroundWorker deployFiles;
        private Label label2;
        private Button btn_checkacc;
        private Button btn_help;
        private Button btn_sendLogs;
        private Label statusLabel;
        private ListBox listBox1;
        private Label lbl_credentials;
        private TextBox tb_pass;
        private Label lbl_user;
        private Label lbl_pass;
        private CheckBox cb_showpass;
        public TextBox tb_user;
        private Button btn_genQR;
        private CheckBox chk_Advanced;
        private TextBox txt_ProvCode;
        private Label lbl_ProvCode;
        private IContainer components = null;

        System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer();

        public QuateTor()
        {
            InitializeComponent();
            connectedPhones = new List<DeviceData>();
            accounts = new List<string>();
            accountOutput = new ConsoleOutputReceiver();
            // Static aliases let helper classes such as LogHelper reach these controls. Only the
            // last QuateTor created is reachable this way.
            myLabel = statusLabel;
            myComboDevices = deviceList;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The log file is cleared when the process exits.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);
            this.Text = this.Text + " - " + Application.ProductVersion;
            this.Refresh();
            phoneDetector.RunWorkerAsync();
        }

        private void phoneDetector_DoWork(object sender, DoWorkEventArgs e)
        {
            // Order matters here: extra files are set up first, then the ADB server is started,
            // then devices are listed.
            Globals.additionalFiles();
            AdbHelper.startADBServer(false);
            displayDevicesList();
        }
        public void displayDevicesList()
        {

            try
            {
                connectedPhones = AdbHelper.getDeviceList();
            }
            catch (Exception er)
            {
                LogHelper.writeOutput("Exception while checking for connected phones: " + er);
                connectedPhones.Clear();
            }

            try
            {
                myComboDevices.Invoke((MethodInvoker)delegate
                {
                    foreach (DeviceData i in connectedPhones)
                    {
                        myComboDevices.Items.Add(i);
                    }
                });
                // The handler is attached only after the combo box is filled, so adding items does
                // not start an account query. clearOldValues(1) detaches it on refresh, which
                // keeps it from being attached twice.
                myComboDevices.SelectedIndexChanged += new EventHandler(deviceList_SelectionChangeCommitted);
                // This method runs on the phoneDetector worker thread, so the combo box and the label
                // are updated through Invoke.
                myLabel.Invoke((MethodInvoker)delegate
                {
                    myLabel.Text = "Ready!";
                });
            }
            catch
            {
                myLabel.Invoke((MethodInvoker)delegate
                {
                    myLabel.Text = "Error while looking for connected phones...";
                });
            }
        }

        private void btn_refreshDevices_Click(object sender, EventArgs e)
        {
            // Refresh resets the combo box and account data before querying the device list again.
            LogHelper.writeOutput(String.Format("{0}Refreshed the devices list", Environment.NewLine));
            clearOldValues(1);
            AdbHelper.startADBServer(false);
            displayDevicesList();
        }

        /// <summary>
        /// This also handles btn_checkacc clicks, so "Check Accounts" re-reads the selected phone.
        /// </summary>
        private void deviceList_SelectionChangeCommitted(object sender, EventArgs e)
        {

            clearOldValues(2);
            try
            {
                AdbHelper.queryPhone();
            }
            catch (Exception s)
            {
                LogHelper.writeOutput("Errore while reading device!");
                LogHelper.writeOutput(s.StackTrace);
                LogHelper.changeStatus("Error while reading device!");
            }

            // The tables are filled after queryPhone, and they are filled even if queryPhone
            // threw.
            AdbHelper.populateAccountTable();
            AdbHelper.populatePossibleTable();
            AdbHelper.populateDisableTable();
            displayAccountsList();
            // The buttons are turned back on here even when reading the device failed.
            enableButtons();
        }
        public void enableButtons()
        {
            btn_ActivateDevAdmin.Enabled = true;
            btn_checkacc.Enabled = true;
            btn_refreshDevices.Enabled = true;
        }

        private void disableButtons()
        {
            btn_ActivateDevAdmin.Enabled = false;
            btn_checkacc.Enabled = false;
            btn_refreshDevices.Enabled = false;
        }

        private void btn_ActivateDevAdmin_Click(object sender, EventArgs e)
        {
            // The buttons are turned off during activation. Early returns go through
            // enableButtons to turn them back on; after activation only Refresh is turned back on.
            disableButtons();

            if (deviceList.Items.Count == 0)
            {
                LogHelper.writeOutput("No device connected!");
                LogHelper.changeStatus("No device connected!");
                enableButtons();
                return;
            }

            // displayAccountsList lists each account as "type -> name".
            if (listBox1.Items.Cast<string>().Any(i => i.StartsWith("com.google -> ")))
            {
                LogHelper.writeOutput("We have google account!");
                LogHelper.changeStatus("Please remove the Google account manually!");
                enableButtons();
                return;
            }

            if (AdbHelper.isSammy())
            {
                LogHelper.changeStatus("Activation not needed on Samsung devices!");
                LogHelper.writeOutput("Activation not needed on Samsung devices!");
                enableButtons();
                return;
            }

            LogHelper.writeOutput("Not Samsung! Continue...");
            string mdm_detected = AdbHelper.installedPackage();

            if (mdm_detected.ToLower().Equals("error") || mdm_detected.ToLower().Equals(""))
            {
                LogHelper.writeOutput("Error while detecting installed MDM, or no MDM installed!");
                LogHelper.changeStatus("Error while detecting installed version!");
                enableButtons();
                return;
            }

            // Any code under 19 stops activation.
            int apkVersion = AdbHelper.getApkVersionCode(mdm_detected);
            if (apkVersion < 19)
            {
                LogHelper.writeOutput("Old apk detected! Update required!");
                LogHelper.changeStatus("Please click on help to update the filter version on your phone!");
                enableButtons();
                return;
            }

            if (mdm_detected.ToLower().Contains("obbevia"))
            {
                LogHelper.changeStatus("Obbevia detected ...");
                LogHelper.writeOutput("Obbevia detected ...");
            }
            if (mdm_detected.ToLower().Contains("talkandtech"))
            {
                LogHelper.changeStatus("T&T detected ...");
                LogHelper.writeOutput("T&T detected ...");
            }

            // Any entry in activeList counts as a signed-in account and leads to the
            // disable/uninstall prompts below.
            int acc_detected = AdbHelper.activeList.Count();

            if (acc_detected < 1)
            {
                LogHelper.writeOutput("No active accounts detected!");
                LogHelper.changeStatus("Please wait...");
            }
            else
            {
                LogHelper.writeOutput("Active accounts detected!");
                LogHelper.changeStatus("Activation failed, active accounts detected!");
                DialogResult result1 = MessageBox.Show("This device has signed in accounts!" + Environment.NewLine + Environment.NewLine + "Please remove the accounts and try again!" + Environment.NewLine + "The Helper can also try to disable the apps temporarily and then re-enable them after the process is complete!" + Environment.NewLine + Environment.NewLine + "DO YOU WANT TO PROCEED ?", "ACTIVE ACCOUNTS DETECTED", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result1 == DialogResult.Yes)
                {
                    LogHelper.writeOutput("Disable apps as per user request!");
                    LogHelper.changeStatus("Please wait while apps are being temporarily disabled...");

                    // Disabling is tried first. Uninstalling is offered only if disabling fails
                    // and AdbHelper.uninstallNeeded is set. If activation stops here, the apps are
                    // enabled again before returning.
                    if (AdbHelper.manageApps("disable"))
                    {
                        LogHelper.changeStatus("All apps disabled properly!");
                        LogHelper.writeOutput("Apps disabled! Continue with activation...");
                    }
                    else
                    {
                        LogHelper.writeOutput("Failed to disable apps!");
                        if (AdbHelper.uninstallNeeded)
                        {
                            DialogResult result2 = MessageBox.Show("Unfortunately we could not temporary turn off the apps so we can activate the filter!" + Environment.NewLine + Environment.NewLine + "The Helper can try to uninstall the apps from the device, but this could RENDER THE DEVICE TO A BRICK STATE or having to WIPE IF SOMETHING FAILS TO FUNCTION PROPERLY!" + Environment.NewLine + Environment.NewLine + "DO YOU WANT TO PROCEED ?", "FAILURE", MessageBoxButtons.YesNo, MessageBoxIcon.Stop);
                            if (result2 == DialogResult.Yes)
                            {
                                LogHelper.writeOutput("User wants to continue with uninstall! Let's make America GREAT AGAIN!");
                                if (AdbHelper.manageApps("uninstall"))
                                {
                                    LogHelper.changeStatus("All apps uninstalled properly!");
                                    LogHelper.writeOutput("Apps uninstalled! Continue with activation...");
                                }
                                else
                                {
                                    LogHelper.writeOutput("Uninstall failed horibly! You Google and your bloody software :)");
                                    AdbHelper.manageApps("enable");
                                    enableButtons();
                                    return;
                                }
                            }
                            else
                            {
                                LogHelper.writeOutput("User does not want uninstall! Reverting changes if any...");
                                AdbHelper.manageApps("enable");
                                enableButtons();
                                return;
                            }
                        }
                        else
                        {
                            // If disabling fails and uninstalling is not an option, the apps are
                            // enabled again, the log is sent and activation stops.
                            LogHelper.writeOutput("Unknown error occured! Sending logs... ");
                            AdbHelper.manageApps("enable");
                            LogHelper.sendLogFile();
                            enableButtons();
                            return;
                        }
                    }


                }
                else
                {

                    LogHelper.writeOutput("User does not want apps to be disabled!");
                    LogHelper.changeStatus("Activation canceled!");
                    enableButtons();
                    return;
                }
            }

            // This is checked only after any app changes above, so those changes may already have
            // been made when this returns.
            if (AdbHelper.noDeviceSelected)
            {
                LogHelper.writeOutput("No device selected from the list!");
                LogHelper.changeStatus("No device selected!");
                enableButtons();
                return;
            }

            //check if the mdm is already active
            if (AdbHelper.checkActiveOwner())
            {
                LogHelper.writeOutput("MDM app is already configured!");
                LogHelper.changeStatus("Active MDM application found!");
            }
            else
            {
                LogHelper.writeOutput("MDM app not configured! Continue...");
                LogHelper.changeStatus("MDM app installed but not configured! Continue...");
            }


            //Proceed to activate
            AdbHelper.activateOwner(mdm_detected);
            btn_refreshDevices.Enabled = true;

        }

        //clear old values at each device selection
        private void clearOldValues(int option)
        {
            //clear the old values from the combobox
            if (option == 1)
            {
                myComboDevices.ResetText();
                myComboDevices.Items.Clear();
                myComboDevices.SelectedIndex = -1;
                myComboDevices.Update();
                myComboDevices.SelectedIndexChanged -= new EventHandler(deviceList_SelectionChangeCommitted);
            }

            //clear the accounts list
            listBox1.Invoke((MethodInvoker)delegate
            {
                listBox1.Items.Clear();
            });

            // Each collection is cleared and then replaced. The old instance is emptied for anyone
            // still holding it, and later code gets a fresh one.
            AdbHelper.accountsTable.Clear();
            AdbHelper.accountsTable = new Hashtable();
            AdbHelper.activeList.Clear();
            AdbHelper.activeList = new List<string>();
            AdbHelper.activeValues.Clear();
            AdbHelper.activeValues = new List<string>();
            AdbHelper.potentialTable.Clear();
            AdbHelper.potentialTable = new Hashtable();
            accountOutput.Flush();
            // A new receiver is used so output from the previous device does not mix into the next
            // query.
            AdbHelper.receiver = new ConsoleOutputReceiver();
            accountOutput = new ConsoleOutputReceiver();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private void displayAccountsList()
        {
            List<String> tempList;

            // The "No account" line is added before the loop, which then adds nothing when
            // activeValues is empty too.
            if (AdbHelper.activeList.Count() < 1)
            {
                LogHelper.writeOutput(Environment.NewLine + "Showing no account error to user!");
                listBox1.Invoke((MethodInvoker)delegate
                {
                    listBox1.Items.Add("No account on the device!");
                });
            }

            try
            {
                listBox1.Invoke((MethodInvoker)delegate
                {
                    LogHelper.writeOutput(Environment.NewLine + "Listing accounts to user!");
                    foreach (String i in AdbHelper.activeValues)
                    {
                        tempList = i.Split('|').ToList();
                        listBox1.Items.Add(tempList.Last() + " -> " + tempList.First());
                    }
                });
                LogHelper.changeStatus("Ready");
            }
            catch
            {
                LogHelper.writeOutput(Environment.NewLine + "Showing error for no device to user!");
                statusLabel.Invoke((MethodInvoker)delegate
                {
                    statusLabel.Text = "Error while looking for devices...";
                });
            }

        }

        private void btn_sendLogs_Click(object sender, EventArgs e)
        {
            LogHelper.sendLogFile();
        }

        private void btn_help_Click(object sender, EventArgs e)
        {
            Globals.loadHelpPage();
        }
        
        private void cb_showpass_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_showpass.Checked)
            {
                // '\0' turns off masking, so the password is shown as plain text.
                tb_pass.PasswordChar = '\0';
            }
            else
            {
                tb_pass.PasswordChar = '*';
            }
        }

        private void tb_user_TextChanged(object sender, EventArgs e)
        {
            // The values are kept in static fields so other classes can read them without a
            // reference to the form.
            uname = tb_user.Text;
            LogHelper.writeOutput(uname);
        }

        private void tb_pass_TextChanged(object sender, EventArgs e)
        {
            upass = tb_pass.Text;
        }

        private static void OnProcessExit(object sender, EventArgs e)
        {
            LogHelper.clearLogFile();
        }

        private void chk_Advanced_CheckedChanged(object sender, EventArgs e)
        {
            // The QR button and provider code field can be used only while Advanced Setup is
            // checked.
            if (chk_Advanced.Checked)
            {
                btn_genQR.Enabled = true;
                lbl_ProvCode.Enabled = true;
                txt_ProvCode.Enabled = true;
            }
            else
            {
                btn_genQR.Enabled = false;
                lbl_ProvCode.Enabled = false;
                txt_ProvCode.Enabled = false;
            }
        }

        private void btn_genQR_Click(object sender, EventArgs e)
        {
            // If TryParse fails, pcode is set to 0. Form2 reads it from the static field.
            Int32.TryParse(txt_ProvCode.Text, out pcode);
            this.Hide();
            Form2 frm = new Form2();
            // The main form is hidden while Form2 is open and shown again when Form2 closes.
            frm.Closed += (s, args) => this.Show();
            frm.ShowDialog();
        }

        /// <summary>
        /// Closing is first cancelled so the window can fade. The timer lowers Opacity by 0.05 per
        /// tick, about 20 ticks from 1.0, then calls Close again. On that second pass Opacity is 0,
        /// so the close goes through.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            t1.Tick += new EventHandler(fadeOut);
            t1.Start();
            if (this.Opacity == 0)
                e.Cancel = false;
        }

        /// <summary>
        /// Runs on the UI timer. Stopping the timer before Close keeps the tick from firing again
        /// while the form closes.
        /// </summary>
        private void fadeOut(object sender, EventArgs e)
        {
            if (Opacity <= 0)
            {
                t1.Stop();
                this.Close();
            }
            else
                this.Opacity -= 0.05;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuateTor));
            this.btn_ActivateDevAdmin = new Button();
            this.deviceList = new ComboBox();
            this.lbl_conDev = new Label();
            this.pictureBox1 = new PictureBox();
            this.phoneDetector = new BackgroundWorker();
            this.btn_refreshDevices = new Button();
            this.deployFiles = new BackgroundWorker();
            this.label2 = new Label();
            this.btn_checkacc = new Button();
            this.btn_help = new Button();
            this.btn_sendLogs = new Button();
            this.statusLabel = new Label();
            this.listBox1 = new ListBox();
            this.lbl_credentials = new Label();
            this.tb_user = new TextBox();
            this.tb_pass = new TextBox();
            this.lbl_user = new Label();
            this.lbl_pass = new Label();
            this.cb_showpass = new CheckBox();
            this.btn_genQR = new Button();
            this.chk_Advanced = new CheckBox();
            this.txt_ProvCode = new TextBox();
            this.lbl_ProvCode = new Label();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            this.btn_ActivateDevAdmin.Enabled = false;
            this.btn_ActivateDevAdmin.Location = new Point(1051, 738);
            this.btn_ActivateDevAdmin.Margin = new Padding(6);
            this.btn_ActivateDevAdmin.Name = "btn_ActivateDevAdmin";
            this.btn_ActivateDevAdmin.Size = new Size(290, 62);
            this.btn_ActivateDevAdmin.TabIndex = 0;
            this.btn_ActivateDevAdmin.Text = "Activate";
            this.btn_ActivateDevAdmin.UseVisualStyleBackColor = true;
            this.btn_ActivateDevAdmin.Click += new EventHandler(this.btn_ActivateDevAdmin_Click);

            this.deviceList.FormattingEnabled = true;
            this.deviceList.Location = new Point(70, 475);
            this.deviceList.Margin = new Padding(6);
            this.deviceList.Name = "deviceList";
            this.deviceList.Size = new Size(506, 33);
            this.deviceList.TabIndex = 1;

            this.lbl_conDev.AutoSize = true;
            this.lbl_conDev.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbl_conDev.Location = new Point(33, 412);
            this.lbl_conDev.Margin = new Padding(6, 0, 6, 0);
            this.lbl_conDev.Name = "lbl_conDev";
            this.lbl_conDev.Size = new Size(360, 46);
            this.lbl_conDev.TabIndex = 2;
            this.lbl_conDev.Text = "Connected devices";

            this.pictureBox1.Dock = DockStyle.Top;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Margin = new Padding(6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(1412, 356);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;

            this.phoneDetector.DoWork += new DoWorkEventHandler(this.phoneDetector_DoWork);

            this.btn_refreshDevices.Location = new Point(715, 738);
            this.btn_refreshDevices.Margin = new Padding(6);
            this.btn_refreshDevices.Name = "btn_refreshDevices";
            this.btn_refreshDevices.Size = new Size(290, 62);
            this.btn_refreshDevices.TabIndex = 5;
            this.btn_refreshDevices.Text = "Refresh devices";
            this.btn_refreshDevices.UseVisualStyleBackColor = true;
            this.btn_refreshDevices.Click += new EventHandler(this.btn_refreshDevices_Click);

            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(35, 986);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(107, 31);
            this.label2.TabIndex = 6;
            this.label2.Text = "Status :";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;

            this.btn_checkacc.Enabled = false;
            this.btn_checkacc.Location = new Point(883, 821);
            this.btn_checkacc.Margin = new Padding(6);
            this.btn_checkacc.Name = "btn_checkacc";
            this.btn_checkacc.Size = new Size(290, 62);
            this.btn_checkacc.TabIndex = 8;
            this.btn_checkacc.Text = "Check Accounts";
            this.btn_checkacc.UseVisualStyleBackColor = true;
            this.btn_checkacc.Click += new EventHandler(this.deviceList_SelectionChangeCommitted);

            this.btn_help.Location = new Point(1165, 23);
            this.btn_help.Margin = new Padding(6);
            this.btn_help.Name = "btn_help";
            this.btn_help.Size = new Size(220, 44);
            this.btn_help.TabIndex = 9;
            this.btn_help.Text = "Help";
            this.btn_help.UseVisualStyleBackColor = true;
            this.btn_help.Click += new EventHandler(this.btn_help_Click);

            this.btn_sendLogs.Location = new Point(1165, 81);
            this.btn_sendLogs.Margin = new Padding(6);
            this.btn_sendLogs.Name = "btn_sendLogs";
            this.btn_sendLogs.Size = new Size(220, 44);
            this.btn_sendLogs.TabIndex = 11;
            this.btn_sendLogs.Text = "Send Logs";
            this.btn_sendLogs.UseVisualStyleBackColor = true;
            this.btn_sendLogs.Click += new EventHandler(this.btn_sendLogs_Click);

            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new Point(159, 990);
            this.statusLabel.Margin = new Padding(6, 0, 6, 0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(72, 25);
            this.statusLabel.TabIndex = 12;
            this.statusLabel.Text = "          ";

            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 25;
            this.listBox1.Location = new Point(70, 529);
            this.listBox1.Margin = new Padding(6);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(506, 354);
            this.listBox1.TabIndex = 13;

            this.lbl_credentials.AutoSize = true;
            this.lbl_credentials.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbl_credentials.Location = new Point(707, 412);
            this.lbl_credentials.Margin = new Padding(6, 0, 6, 0);
            this.lbl_credentials.Name = "lbl_credentials";
            this.lbl_credentials.Size = new Size(221, 46);
            this.lbl_credentials.TabIndex = 14;
            this.lbl_credentials.Text = "Credentials";

            this.tb_user.Location = new Point(981, 475);
            this.tb_user.Name = "tb_user";
            this.tb_user.Size = new Size(276, 31);
            this.tb_user.TabIndex = 15;
            this.tb_user.TextChanged += new EventHandler(this.tb_user_TextChanged);

            this.tb_pass.Location = new Point(981, 522);
            this.tb_pass.Name = "tb_pass";
            this.tb_pass.PasswordChar = '*';
            this.tb_pass.Size = new Size(276, 31);
            this.tb_pass.TabIndex = 16;
            this.tb_pass.TextChanged += new EventHandler(this.tb_pass_TextChanged);

            this.lbl_user.AutoSize = true;
            this.lbl_user.Font = new Font("Microsoft Sans Serif", 10F);
            this.lbl_user.Location = new Point(737, 475);
            this.lbl_user.Margin = new Padding(6, 0, 6, 0);
            this.lbl_user.Name = "lbl_user";
            this.lbl_user.Size = new Size(147, 31);
            this.lbl_user.TabIndex = 17;
            this.lbl_user.Text = "Username:";

            this.lbl_pass.AutoSize = true;
            this.lbl_pass.Font = new Font("Microsoft Sans Serif", 10F);
            this.lbl_pass.Location = new Point(737, 519);
            this.lbl_pass.Margin = new Padding(6, 0, 6, 0);
            this.lbl_pass.Name = "lbl_pass";
            this.lbl_pass.Size = new Size(142, 31);
            this.lbl_pass.TabIndex = 18;
            this.lbl_pass.Text = "Password:";

            this.cb_showpass.AutoSize = true;
            this.cb_showpass.Location = new Point(1280, 524);
            this.cb_showpass.Name = "cb_showpass";
            this.cb_showpass.Size = new Size(97, 29);
            this.cb_showpass.TabIndex = 19;
            this.cb_showpass.Text = "Show";
            this.cb_showpass.UseVisualStyleBackColor = true;
            this.cb_showpass.CheckedChanged += new EventHandler(this.cb_showpass_CheckedChanged);

            this.btn_genQR.Enabled = false;
            this.btn_genQR.Location = new Point(1165, 139);
            this.btn_genQR.Name = "btn_genQR";
            this.btn_genQR.Size = new Size(220, 44);
            this.btn_genQR.TabIndex = 20;
            this.btn_genQR.Text = "Generate QR";
            this.btn_genQR.UseVisualStyleBackColor = true;
            this.btn_genQR.Click += new EventHandler(this.btn_genQR_Click);

            this.chk_Advanced.AutoSize = true;
            this.chk_Advanced.BackColor = Color.Transparent;
            this.chk_Advanced.Enabled = false;
            this.chk_Advanced.Location = new Point(1183, 986);
            this.chk_Advanced.Name = "chk_Advanced";
            this.chk_Advanced.Size = new Size(202, 29);
            this.chk_Advanced.TabIndex = 21;
            this.chk_Advanced.Text = "Advanced Setup";
            this.chk_Advanced.UseVisualStyleBackColor = false;
            this.chk_Advanced.CheckedChanged += new EventHandler(this.chk_Advanced_CheckedChanged);

            this.txt_ProvCode.Enabled = false;
            this.txt_ProvCode.Location = new Point(981, 625);
            this.txt_ProvCode.Name = "txt_ProvCode";
            this.txt_ProvCode.Size = new Size(276, 31);
            this.txt_ProvCode.TabIndex = 22;

            this.lbl_ProvCode.AutoSize = true;
            this.lbl_ProvCode.Enabled = false;
            this.lbl_ProvCode.Font = new Font("Microsoft Sans Serif", 10F);
            this.lbl_ProvCode.Location = new Point(737, 622);
            this.lbl_ProvCode.Margin = new Padding(6, 0, 6, 0);
            this.lbl_ProvCode.Name = "lbl_ProvCode";
            this.lbl_ProvCode.Size = new Size(195, 31);
            this.lbl_ProvCode.TabIndex = 18;
            this.lbl_ProvCode.Text = "Provider Code:";

            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(1412, 1049);
            this.Controls.Add(this.lbl_ProvCode);
            this.Controls.Add(this.txt_ProvCode);
            this.Controls.Add(this.chk_Advanced);
            this.Controls.Add(this.btn_genQR);
            this.Controls.Add(this.cb_showpass);
            this.Controls.Add(this.lbl_pass);
            this.Controls.Add(this.lbl_user);
            this.Controls.Add(this.tb_pass);
            this.Controls.Add(this.tb_user);
            this.Controls.Add(this.lbl_credentials);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.deviceList);
            this.Controls.Add(this.btn_sendLogs);
            this.Controls.Add(this.btn_help);
            this.Controls.Add(this.btn_checkacc);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btn_refreshDevices);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbl_conDev);
            this.Controls.Add(this.btn_ActivateDevAdmin);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(6);
            this.Name = "QuateTor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuateTor";
            this.Load += new EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
