// Stand-in for the NuGet package SharpAdbClient, which is not served here: only the members that
// QuateTor calls, written from its callers and the ADB host protocol. It talks to the real adb
// server on 127.0.0.1:5037.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SharpAdbClient
{
    /// <summary>A phone as the adb server lists it.</summary>
    public class DeviceData
    {
        public string Serial { get; set; }
        public string State { get; set; }
        public string Model { get; set; }

        public override string ToString()
        {
            return Serial + " (" + Model + ", " + State + ")";
        }
    }

    /// <summary>Collects a shell command's output; Flush moves what was received into the output.</summary>
    public class ConsoleOutputReceiver
    {
        private readonly StringBuilder received = new StringBuilder();
        private readonly StringBuilder output = new StringBuilder();

        public void AddOutput(string text)
        {
            received.Append(text);
        }

        public void Flush()
        {
            output.Append(received);
            received.Clear();
        }

        public override string ToString()
        {
            return output.ToString();
        }
    }

    /// <summary>One connection to the adb server: requests are their length in 4 hex digits, then the text.</summary>
    internal class AdbSocket : IDisposable
    {
        private readonly TcpClient client = new TcpClient();
        private readonly Stream stream;

        public AdbSocket()
        {
            client.Connect("127.0.0.1", 5037);
            stream = client.GetStream();
        }

        public void Request(string request)
        {
            byte[] data = Encoding.UTF8.GetBytes(Encoding.UTF8.GetByteCount(request).ToString("X4") + request);
            stream.Write(data, 0, data.Length);
            string status = Read(4);
            if (status != "OKAY")
                throw new IOException("adb server: " + (status == "FAIL" ? ReadString() : status));
        }

        public string ReadString()
        {
            return Read(Convert.ToInt32(Read(4), 16));
        }

        public string Read(int length)
        {
            byte[] data = new byte[length];
            for (int read = 0, n; read < length; read += n)
                if ((n = stream.Read(data, read, length - read)) == 0)
                    throw new IOException("adb server closed the connection");
            return Encoding.UTF8.GetString(data);
        }

        public string ReadToEnd()
        {
            return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    public class AdbServer
    {
        public static AdbServer Instance { get; } = new AdbServer();

        /// <summary>Starts the adb server with adbPath unless one answers already. This stand-in
        /// never restarts a running server, whatever restartServerIfNewer says.</summary>
        public void StartServer(string adbPath, bool restartServerIfNewer)
        {
            try
            {
                using (AdbSocket socket = new AdbSocket())
                {
                    socket.Request("host:version");
                    socket.ReadString();
                    return;
                }
            }
            catch (SocketException)
            {
            }
            using (Process adb = Process.Start(new ProcessStartInfo(adbPath, "start-server") { UseShellExecute = false }))
                adb.WaitForExit();
        }
    }

    public class AdbClient
    {
        public static AdbClient Instance { get; } = new AdbClient();

        public List<DeviceData> GetDevices()
        {
            List<DeviceData> devices = new List<DeviceData>();
            using (AdbSocket socket = new AdbSocket())
            {
                socket.Request("host:devices-l");
                foreach (string line in socket.ReadString().Split('\n'))
                {
                    Match m = Regex.Match(line, @"^(\S+)\s+(\S+)(.*?model:(\S+))?");
                    if (m.Success)
                        devices.Add(new DeviceData { Serial = m.Groups[1].Value, State = m.Groups[2].Value, Model = m.Groups[4].Value });
                }
            }
            return devices;
        }

        public void ExecuteRemoteCommand(string command, DeviceData device, ConsoleOutputReceiver receiver)
        {
            using (AdbSocket socket = new AdbSocket())
            {
                socket.Request("host:transport:" + device.Serial);
                socket.Request("shell:" + command);
                receiver.AddOutput(socket.ReadToEnd());
                receiver.Flush();
            }
        }
    }
}
