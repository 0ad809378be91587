// Stand-in for Microsoft's POS for .NET SDK and the receipt printer and cash drawer behind it.
// The logical devices it knows are listed in pos_devices.txt in the working folder, one a line:
// the device type and the logical name. The devices write what they do into files there,
// named after their logical name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.PointOfService
{
    public static class DeviceType
    {
        public const string PosPrinter = "PosPrinter";
        public const string CashDrawer = "CashDrawer";
    }

    public class DeviceInfo
    {
        internal string Type;
        internal string LogicalName;
    }

    public class PosExplorer
    {
        public DeviceInfo GetDevice(string type, string logicalName)
        {
            foreach (string line in File.ReadAllLines("pos_devices.txt"))
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                if (parts.Length == 2 && parts[0] == type && parts[1].Trim() == logicalName)
                    return new DeviceInfo { Type = type, LogicalName = logicalName };
            }
            return null;
        }

        public PosCommon CreateInstance(DeviceInfo device)
        {
            if (device.Type == DeviceType.PosPrinter)
                return new PosPrinter(device.LogicalName);
            return new CashDrawer(device.LogicalName);
        }
    }

    public enum ControlState { Closed, Idle }

    public enum PrinterStation { Receipt }

    public enum ErrorCode { Closed, NotClaimed, Disabled, Illegal, Failure }

    public class PosControlException : Exception
    {
        public PosControlException(string message, ErrorCode errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
        public int ErrorCodeExtended { get; }
    }

    public abstract class PosCommon
    {
        protected readonly string logicalName;
        private bool enabled;

        protected PosCommon(string logicalName)
        {
            this.logicalName = logicalName;
        }

        public ControlState State { get; private set; }
        public bool Claimed { get; private set; }

        public bool DeviceEnabled
        {
            get { return enabled; }
            set
            {
                CheckClaimed();
                enabled = value;
            }
        }

        public void Open()
        {
            if (State != ControlState.Closed)
                throw new PosControlException(logicalName + " is open already", ErrorCode.Illegal);
            State = ControlState.Idle;
        }

        /// <summary>
        /// The timeout is ignored and the claim always succeeds, unlike POS for .NET, where a
        /// device claimed elsewhere makes Claim throw once the timeout passes.
        /// </summary>
        public void Claim(int timeout)
        {
            CheckOpen();
            Claimed = true;
        }

        public void Release()
        {
            CheckClaimed();
            Claimed = enabled = false;
        }

        public void Close()
        {
            CheckOpen();
            Claimed = enabled = false;
            State = ControlState.Closed;
        }

        private void CheckOpen()
        {
            if (State == ControlState.Closed)
                throw new PosControlException(logicalName + " is closed", ErrorCode.Closed);
        }

        private void CheckClaimed()
        {
            CheckOpen();
            if (!Claimed)
                throw new PosControlException(logicalName + " is not claimed", ErrorCode.NotClaimed);
        }

        protected void CheckEnabled()
        {
            CheckClaimed();
            if (!enabled)
                throw new PosControlException(logicalName + " is disabled", ErrorCode.Disabled);
        }
    }

    public class PosPrinter : PosCommon
    {
        internal PosPrinter(string logicalName) : base(logicalName) { }

        /// <summary>
        /// AsyncMode is only stored and printing stays synchronous here, whereas POS for .NET
        /// queues output while it is true.
        /// </summary>
        public bool AsyncMode { get; set; }
        public bool RecLetterQuality { get; set; }
        public bool CapRecBitmap { get { return true; } }

        public void PrintNormal(PrinterStation station, string data)
        {
            CheckEnabled();
            File.AppendAllText(logicalName + "-printer.txt", data.Replace("\x1B|fP", "-------- cut --------" + Environment.NewLine));
        }

        /// <summary>
        /// Width and alignment are ignored in this stub; the bitmap is saved as it is.
        /// </summary>
        public void PrintMemoryBitmap(PrinterStation station, Bitmap data, int width, int alignment)
        {
            CheckEnabled();
            string fileName = logicalName + "-" + (Directory.GetFiles(".", logicalName + "-*.png").Length + 1) + ".png";
            data.Save(fileName, ImageFormat.Png);
            File.AppendAllText(logicalName + "-printer.txt", "[bitmap " + fileName + "]" + Environment.NewLine);
        }

        /// <summary>
        /// This stub only checks that the file exists and stores nothing under the bitmap number,
        /// unlike POS for .NET, which keeps the bitmap for later printing.
        /// </summary>
        public void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment)
        {
            CheckEnabled();
            if (!File.Exists(fileName))
                throw new PosControlException(fileName + " not found", ErrorCode.Failure);
        }
    }

    public class CashDrawer : PosCommon
    {
        internal CashDrawer(string logicalName) : base(logicalName) { }

        public void OpenDrawer()
        {
            CheckEnabled();
            File.AppendAllText(logicalName + "-drawer.txt", DateTime.Now + " : drawer opened" + Environment.NewLine);
        }
    }
}
