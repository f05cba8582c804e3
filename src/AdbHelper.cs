using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Text.RegularExpressions;
using SharpAdbClient;

namespace VelvaRix
{
    /// <summary>
    /// Runs the ADB commands on the phone chosen in the device list, through the adb server.
    /// </summary>
    public static class AdbHelper
    {
        /// <summary>
        /// The populate methods parse whatever text this shared receiver holds, so queryPhone must
        /// fill it before they run.
        /// </summary>
        public static ConsoleOutputReceiver receiver = new ConsoleOutputReceiver();
        // account name -> account type
        public static Hashtable accountsTable = new Hashtable();
        // account type -> package of its authenticator
        public static Hashtable potentialTable = new Hashtable();
        // the packages to disable before activation
        public static List<string> activeList = new List<string>();
        // "name|type" of each account
        public static List<string> activeValues = new List<string>();
        public static bool uninstallNeeded = false;
        public static bool noDeviceSelected = false;
        static DeviceData device;

        public static void startADBServer(bool restartIfNewer)
        {
            LogHelper.changeStatus("Starting ADB server...");
            AdbServer.Instance.StartServer(ConfigurationManager.AppSettings["adbPath"], restartIfNewer);
            LogHelper.writeOutput("ADB server started");
        }

        public static List<DeviceData> getDeviceList()
        {
            List<DeviceData> phones = AdbClient.Instance.GetDevices();
            LogHelper.writeOutput("Connected phones: " + String.Join(", ", phones));
            return phones;
        }

        // Runs a shell command on the chosen phone and logs its output.
        static string shell(string command)
        {
            ConsoleOutputReceiver output = new ConsoleOutputReceiver();
            AdbClient.Instance.ExecuteRemoteCommand(command, device, output);
            LogHelper.writeOutput(command + Environment.NewLine + output);
            return output.ToString();
        }

        public static void queryPhone()
        {
            // This is kept in a field so callers can tell that nothing was read.
            noDeviceSelected = QuateTor.myComboDevices.SelectedItem == null;
            if (noDeviceSelected)
            {
                LogHelper.writeOutput("No device selected!");
                return;
            }
            device = (DeviceData)QuateTor.myComboDevices.SelectedItem;
            LogHelper.changeStatus("Reading accounts...");
            AdbClient.Instance.ExecuteRemoteCommand("dumpsys account", device, receiver);
            LogHelper.writeOutput(receiver.ToString());
        }

        public static void populateAccountTable()
        {
            // Each match maps an account name to its type, e.g. "Account {name=tech.user,
            // type=com.whatsapp}" gives tech.user -> com.whatsapp. A name that appears twice keeps
            // the last type.
            foreach (Match m in Regex.Matches(receiver.ToString(), @"Account \{name=(.*), type=(.*)\}"))
                accountsTable[m.Groups[1].Value] = m.Groups[2].Value;
        }

        public static void populatePossibleTable()
        {
            // Only the package is kept, since [^/]* stops at the slash:
            // "ComponentInfo{org.a/org.a.Auth}" gives org.a. A type that appears twice keeps the
            // last package.
            foreach (Match m in Regex.Matches(receiver.ToString(), @"AuthenticatorDescription \{type=(.*)\}, ComponentInfo\{([^/]*)/"))
                potentialTable[m.Groups[1].Value] = m.Groups[2].Value;
        }

        /// <summary>
        /// Appends to both lists and never clears them. Only activeList skips a package it already
        /// holds, and an account type with no authenticator adds no package.
        /// </summary>
        public static void populateDisableTable()
        {
            foreach (DictionaryEntry account in accountsTable)
            {
                activeValues.Add(account.Key + "|" + account.Value);
                string owner = (string)potentialTable[account.Value];
                if (owner != null && !activeList.Contains(owner))
                    activeList.Add(owner);
            }
        }

        public static bool isSammy()
        {
            // Trim drops the trailing newline of the getprop output, and ToLower makes the match
            // case-insensitive.
            return shell("getprop ro.product.manufacturer").Trim().ToLower() == "samsung";
        }

        public static string installedPackage()
        {
            try
            {
                // Returns the first package whose name contains either marker. It returns "" when
                // none matches and "error" only when the listing throws.
                Match m = Regex.Match(shell("pm list packages"), @"package:(\S*(obbevia|talkandtech)\S*)");
                return m.Groups[1].Value;
            }
            catch (Exception e)
            {
                LogHelper.writeOutput("Error while listing packages: " + e);
                return "error";
            }
        }

        public static int getApkVersionCode(string pkg)
        {
            Match m = Regex.Match(shell("dumpsys package " + pkg), @"versionCode=(\d+)");
            // Returns 0 when there is no versionCode line. Only the first match counts, and a
            // value above Int32.MaxValue makes Parse throw.
            return m.Success ? Int32.Parse(m.Groups[1].Value) : 0;
        }

        public static bool manageApps(string action)
        {
            // Any action other than "disable" or "uninstall" enables the packages. Uninstall uses
            // -k for user 0 only.
            string command = action == "disable" ? "pm disable-user --user 0 " : action == "uninstall" ? "pm uninstall -k --user 0 " : "pm enable ";
            bool done = true;
            foreach (string pkg in activeList)
            {
                string output = shell(command + pkg);
                // Disable and enable report "new state", and uninstall reports a line starting
                // with "Success". uninstallNeeded is only ever set here, so one refusal keeps it
                // true.
                if (!output.Contains("new state") && !output.StartsWith("Success"))
                {
                    done = false;
                    uninstallNeeded |= output.Contains("Cannot disable");
                }
            }
            return done;
        }

        public static bool checkActiveOwner()
        {
            return shell("dumpsys device_policy").Contains("Device Owner");
        }

        public static void activateOwner(string mdm)
        {
            LogHelper.changeStatus("Activating " + mdm + "...");
            // The component is the token after the first word that follows DEVICE_ADMIN_ENABLED:.
            Match admin = Regex.Match(shell("dumpsys package " + mdm), @"DEVICE_ADMIN_ENABLED:\s+\S+ (\S+)");
            string result = shell("dpm set-device-owner " + admin.Groups[1].Value).Trim();
            // Only the first line of the dpm output fits the status label.
            LogHelper.changeStatus(result.Split('\n')[0]);
            // Runs whatever dpm printed, so the apps disabled for activation come back in every
            // case.
            manageApps("enable");
        }
    }
}
