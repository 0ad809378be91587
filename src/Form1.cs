/*
 * Drives a point-of-service receipt printer and cash drawer from a WinForms window whose embedded
 * browser shows a server web page. The page sends each JSON job to print_receipt_js on
 * ScriptManager. Print_Receipt starts a thread that runs threadJS, which runs jobs one at a time
 * per printer group under a lock and passes them to printMemoryImage or openDrawer. Those methods
 * open, claim and enable the device through initDevice, do the work, then close it through
 * releaseDevice, so devices stay closed between jobs. Each outcome is posted to the server through
 * updateStatusToServer and written to the on-screen logs. Settings come from a JSON file read at
 * load, and an optional handle file limits which printer groups this instance serves.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.PointOfService;
using Microsoft.Win32;
namespace PrinterController
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Device-type tags passed to initDevice and releaseDevice. initDevice treats any value
        /// other than DEVICE_PRINTER as a cash drawer, while releaseDevice ignores values that
        /// match neither.
        /// </summary>
        private const byte DEVICE_PRINTER = 11;
        private const byte DEVICE_DRAWER = 12;

        private const int CLIENT_LIMIT = 10;
        private const int LISTEN_PORT = 1100;
        /// <summary>
        /// Highest retry number for printMemoryImage. Attempt 0 plus retries 1 to 5 gives at most
        /// six tries, and updateStatusToServer turns a failure posted with ctrRetry equal to this
        /// value into STATUS_REPRINT.
        /// </summary>
        private const int MAX_RETRY = 5;
        /// <summary>
        /// Number of extra attempts updateStatusToServer makes after a failed post, so each status
        /// is sent at most twice.
        /// </summary>
        private const int MAX_UPDATE_RETRY = 1;
        /// <summary>
        /// Character cap for txtLog and txtErrLog. Once a box is longer than this, Log and ErrLog
        /// keep only its last MAX_LOG_LENGTH characters before appending.
        /// </summary>
        private const int MAX_LOG_LENGTH = 15000;
        /// <summary>
        /// Absolute-path settings file that getHostServer reads only when ONLINE_SETTING_PATH does
        /// not exist. Falling back to it marks the controller as offline.
        /// </summary>
        private const string OFFLINE_SETTING_PATH = @"C:\xampp\htdocs\dining-butler\offline_settings.txt";
        /// <summary>
        /// Relative path, so it resolves against the process's current working directory rather
        /// than Application.StartupPath. If this file exists, getHostServer treats the controller
        /// as online.
        /// </summary>
        private const string ONLINE_SETTING_PATH = @"online_settings.txt";
        /// <summary>
        /// updateStatusToServer posts to the server address, a slash, and this path.
        /// </summary>
        private const string UPDATE_LOG_PATH = @"printer/update_log";
        /// <summary>
        /// Looked up next to the executable. When present, its lines restrict which printer groups
        /// threadJS accepts.
        /// </summary>
        private const string PRINTER_HANDLE_FILENAME = @"printer_handle.txt";

        //Printer Status Code
        private const string STATUS_FAILED = "0";
        /// <summary>
        /// Values sent in the status form field: 1 for success, 2 for progress info and 0 for
        /// failure. updateStatusToServer sends 3 in place of 0 on the final print retry.
        /// </summary>
        private const string STATUS_SUCCESS = "1";
        private const string STATUS_INFO = "2";
        private const string STATUS_REPRINT = "3";
        private const string STATUS_DIE = "4";

        /// <summary>
        /// Lines of the handle file, or null when the file is absent. threadJS searches it only
        /// when isSingleInstance is false, so it never searches the null case.
        /// </summary>
        private string[] printer_handles = null;

        private TcpListener listener;
        /// <summary>
        /// Device objects keyed by logical device name. A null value, or an instance whose State is
        /// Closed, means initDevice must set the device up again before use. releaseDevice closes
        /// instances but leaves them in the map.
        /// </summary>
        ConcurrentDictionary<string, PosPrinter> m_Printer = new ConcurrentDictionary<string, PosPrinter>();
        ConcurrentDictionary<string, CashDrawer> m_Drawer = new ConcurrentDictionary<string, CashDrawer>();
        /// <summary>
        /// Last extended POS error code per printer name. initDevice writes it when opening fails,
        /// and an entry starts at 0 when its name is first seen.
        /// </summary>
        ConcurrentDictionary<string, int> lastErrorCode = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Set by the Out button so Form1_FormClosing lets the window close without asking.
        /// </summary>
        private bool isExit = false;
        /// <summary>
        /// Shared POS for .NET explorer that looks up devices by logical name and creates their
        /// service objects.
        /// </summary>
        PosExplorer posExplorer = new PosExplorer();
        Bitmap bitmap;

        string strMessage = "";
        /// <summary>
        /// Host of the log page and the status endpoint. It stays localhost unless the settings
        /// file has an ip_address entry.
        /// </summary>
        string serverIPAddr = "localhost";
        /// <summary>
        /// Appended to the log page URL. It stays empty unless the settings file has a
        /// restaurant_uuid entry.
        /// </summary>
        string restaurantUUID = "";
        int timerCount;
        private const int TIMER_MAX = 61;
        string commandNode;
        string commandSync;

        Process[] arrayProcess;
        ProcessStartInfo processNode;
        ProcessStartInfo processSync;

        /// <summary>
        /// global_locker guards the creation of per-group lock objects. arrlocker holds those
        /// objects at the slot that dictLocker maps each printer group name to.
        /// </summary>
        static readonly object global_locker = new object();
        static readonly object[] arrlocker = new Object[256];
        bool isServerRunning = false;
        bool isOfflineController = true;
        /// <summary>
        /// True when no handle file exists, in which case every printer group is served.
        /// </summary>
        bool isSingleInstance = true;
        //Auto concurrent
        ConcurrentDictionary<string, int> dictLocker = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Last slot handed out in arrlocker. It is incremented before use, so the first group gets
        /// slot 1.
        /// </summary>
        int lockerCtr = 0;

        Thread t = null;

        /// <summary>
        /// Builds the form and connects the page to this code. The order of construction matters
        /// for the embedded browser.
        /// </summary>
        public Form1()
        {
            //Fix for IE11 running in Compatibility Mode by default
            SetBrowserFeatureControl();

            // The browser feature keys are written before InitializeComponent creates webBrowser1,
            // so the control finds them when it first loads in this process.
            InitializeComponent();
            // Exposes ScriptManager to page script as window.external, which is how the server
            // page submits print jobs.
            webBrowser1.ObjectForScripting = new ScriptManager(this);
        }

        /// <summary>
        /// The WebBrowser control can only expose a ComVisible class to script, and each public
        /// method of this class becomes callable from the page.
        /// </summary>
        [ComVisible(true)]
        public class ScriptManager
        {
            // Variable to store the reference to the form
            private Form1 mForm;

            /*
             * Constructor which sets the siteNavigationApp object
             * @param form
             */
            public ScriptManager(Form1 form)
            {
                mForm = form;
            }

            /*
             * Function to verify if the call is reaching our c# code!
             * @param message
             */
            public void print_receipt_js(string message)
            {
                // Page script calls this on the UI thread. It only forwards the JSON string, and
                // Print_Receipt moves the work off that thread so printing does not block the
                // page.
                mForm.Print_Receipt(message);
            }

        }

        /// <summary>
        /// Starts one worker thread per job, so slow printing, retry sleeps and downloads never run
        /// on the UI thread. The lock in threadJS, not this method, keeps jobs for the same printer
        /// group in order. Exceptions thrown inside the thread are not caught here; only a failure
        /// to create or start the thread is logged.
        /// </summary>
        public void Print_Receipt(string data)
        {
            try
            {
                // This is a foreground thread, so an unfinished job keeps the process alive after
                // the window closes until threadJS returns.
                Thread t = new Thread(() =>
                {
                    threadJS(data);
                });
                t.Start();
            }
            catch (Exception ae)
            {
                Log("ERROR :" + ae.Message);
                ErrLog("ERROR : " + ae.Message);
            }
        }

        //Set BrowserFeaturesControl
        #region InternetExplorer FEATURE_BROWSER_EMULATION registry base value
        // Helper method for SetBrowserFeatureControl
        // sets a particular process to run a particular feature with the given flags
        private void SetBrowserFeatureControlKey(string feature, string appName, uint value)
        {

            // CreateSubKey opens the key if it exists and creates it otherwise. Writing under the
            // current user needs no elevation. The value is named after the executable file name
            // because FeatureControl entries apply per process name.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(
                String.Concat(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\", feature),
                RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                key.SetValue(appName, value, RegistryValueKind.DWord);
            }
        }
        // FeatureControl settings are per-process
        // enable the features which are "On" for the full Internet Explorer browser
        private void SetBrowserFeatureControl()
        {
            // FeatureControl settings are per-process
            var fileName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            // Skips writing when running inside the form-designer host processes, so the designer
            // process does not get this application's browser settings.
            if (String.Compare(fileName, "devenv.exe", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(fileName, "XDesProc.exe", StringComparison.OrdinalIgnoreCase) == 0)
                return;

            // The emulation mode is written first and comes from the installed browser version;
            // the other features below are fixed.
            SetBrowserFeatureControlKey("FEATURE_BROWSER_EMULATION", fileName, GetBrowserEmulationMode());

            // Each entry becomes a DWORD under its FEATURE_ key: 1 turns the feature on for this
            // executable and 0 turns it off.
            var featureControls = new Dictionary<string, uint>
            {
            { @"FEATURE_AJAX_CONNECTIONEVENTS", 1 },
            { @"FEATURE_ENABLE_CLIPCHILDREN_OPTIMIZATION", 1 },
            { @"FEATURE_MANAGE_SCRIPT_CIRCULAR_REFS", 1 },
            { @"FEATURE_DOMSTORAGE", 1 },
            { @"FEATURE_GPU_RENDERING", 1 },
            { @"FEATURE_IVIEWOBJECTDRAW_DMLT9_WITH_GDI", 0 },
            { @"FEATURE_DISABLE_LEGACY_COMPRESSION", 1 },
            { @"FEATURE_LOCALMACHINE_LOCKDOWN", 0 },
            { @"FEATURE_BLOCK_LMZ_OBJECT", 0 },
            { @"FEATURE_BLOCK_LMZ_SCRIPT", 0 },
            { @"FEATURE_DISABLE_NAVIGATION_SOUNDS", 1 },
            { @"FEATURE_SCRIPTURL_MITIGATION", 1 },
            { @"FEATURE_SPELLCHECKING", 0 },
            { @"FEATURE_STATUS_BAR_THROTTLING", 1 },
            { @"FEATURE_TABBED_BROWSING", 1 },
            { @"FEATURE_VALIDATE_NAVIGATE_URL", 1 },
            { @"FEATURE_WEBOC_DOCUMENT_ZOOM", 1 },
            { @"FEATURE_WEBOC_POPUPMANAGEMENT", 0 },
            { @"FEATURE_WEBOC_MOVESIZECHILD", 1 },
            { @"FEATURE_ADDON_MANAGEMENT", 0 },
            { @"FEATURE_WEBSOCKET", 1 },
            { @"FEATURE_WINDOW_RESTRICTIONS", 0 },
            { @"FEATURE_XMLHTTP", 1 },
            };

            foreach (var featureControl in featureControls) SetBrowserFeatureControlKey(featureControl.Key, fileName, featureControl.Value);

        }
        /// <summary>
        /// Maps the installed Internet Explorer major version to a FEATURE_BROWSER_EMULATION value:
        /// versions 7 to 10 give 7000 to 10000, and any other version gives 11000.
        /// </summary>
        private uint GetBrowserEmulationMode()
        {
            int browserVersion = 7;
            using (var ieKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer",
            RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.QueryValues))
            {
                // svcVersion is read first because newer installs keep the real version there
                // while Version holds an older-looking number. Version is only the fallback.
                var version = ieKey.GetValue("svcVersion");
                if (null == version)
                {
                    version = ieKey.GetValue("Version");
                    // If neither value is present, this exception leaves the constructor and the
                    // form is not created.
                    if (null == version) throw new ApplicationException("Microsoft Internet Explorer is required!");
                }
                // Only the major part is used, so 11.0.9600 gives 11, which falls to the default
                // 11000. If parsing fails, TryParse sets browserVersion to 0 rather than keeping
                // 7, so the result is also 11000.
                int.TryParse(version.ToString().Split('.')[0], out browserVersion);
            }

            uint mode = 11000; // Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives are displayed in IE11 Standards mode. Default value for Internet Explorer 11.
            switch (browserVersion)
            {
                case 7:
                    mode = 7000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE7 Standards mode. Default value for applications hosting the WebBrowser Control.
                    break;
                case 8:
                    mode = 8000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE8 mode. Default value for Internet Explorer 8
                    break;
                case 9:
                    mode = 9000; // Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives are displayed in IE9 mode. Default value for Internet Explorer 9.
                    break;
                case 10:
                    mode = 10000; // Internet Explorer 10. Webpages containing standards-based !DOCTYPE directives are displayed in IE10 mode. Default value for Internet Explorer 10.
                    break;
                default:
                    // use IE11 mode by default
                    break;
            }

            return mode;
        }

        #endregion

        /// <summary>
        /// Reads settings, shows the server, starts the log page, then may pre-open one printer.
        /// getHostServer must run first because loadPrinterLog builds its URL from serverIPAddr and
        /// restaurantUUID.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            getHostServer();
            lblHostServer.Text = "Server: " + serverIPAddr;

            // Keeps the port, start/stop, timer label and Close Node controls hidden, whatever
            // their designer settings.
            txtPort.Visible = false;
            label6.Visible = false;
            btnStopSocket.Visible = false;
            btnStartSocket.Visible = false;
            label3.Visible = false;
            button1.Visible = false;

            //Web Browser
            loadPrinterLog();

            //single printer controller
            string printer_handle_path = Application.StartupPath + "\\" + PRINTER_HANDLE_FILENAME;
            // A handle file switches the controller into restricted mode, where threadJS only
            // accepts jobs whose printer group appears in the file.
            if (File.Exists(printer_handle_path))
            {
                Log("Get Printer Handle: " + printer_handle_path);
                // Each line is used as is. A line matches only if it equals a group name that
                // GetPrinterNameGroup produces, such as Printer rather than Printer3.
                printer_handles = File.ReadAllLines(printer_handle_path);
                isSingleInstance = false;

                txtPrinterHandle.Text = "Printer :" + string.Join(",", printer_handles);

                // Only the first line's group is opened at startup; other listed groups are opened
                // on their first job. An empty file or an empty first line makes this line throw.
                string strPrinterName = GetPrinterNameGroup(printer_handles[0]);

                // Adds the null entry and the 0 error code that initDevice then overwrites.
                if (!m_Printer.ContainsKey(strPrinterName))
                {
                    m_Printer.TryAdd(strPrinterName, null);
                    lastErrorCode.TryAdd(strPrinterName, 0);

                    // Called without a task uuid, so a failure here is logged but not posted. A
                    // failure leaves a null or closed entry, which the first job opens again.
                    initDevice(strPrinterName, DEVICE_PRINTER);
                }
            }
            else
            {
                isSingleInstance = true;
                txtPrinterHandle.Text = "Printer : <all>";
            }

        }

        private void launchNodeJS()
        {
            //Node
            arrayProcess = Process.GetProcessesByName("node");

            if (arrayProcess.Count() == 0)
            {
                Process.Start(processNode);
            }
        }

        /// <summary>
        /// Asks for confirmation unless the Out button set isExit. If the user confirms, every
        /// device is released before the window closes. Any exception while asking lets the close
        /// go ahead.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (isExit)
                {
                    e.Cancel = false;
                }
                else
                {
                    DialogResult result = MessageBox.Show("This program is used for Dining Butler printer controller.\nDo you want to close this application?", "Exit", MessageBoxButtons.YesNo);
                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // Disables, releases and closes every device in both maps before the
                        // window goes away.
                        releaseAllDevice();
                        e.Cancel = false;
                    }
                }
            }
            catch (Exception) { e.Cancel = false; }
        }

        /// <summary>
        /// Points the Printer Log tab at the server's log page for this restaurant. With an empty
        /// restaurantUUID the URL ends at the logs path. webBrowser1_DocumentCompleted checks the
        /// loaded page and schedules a reload if needed.
        /// </summary>
        private void loadPrinterLog()
        {
            string strURL = "http://" + serverIPAddr + "/printer/v3/logs/" + restaurantUUID;

            webBrowser1.Navigate(new Uri(strURL));
        }

        private void loadServerPage()
        {
        }

        /// <summary>
        /// Uses the online settings file if it exists in the working directory, otherwise the
        /// offline one. If neither exists, File.ReadAllText throws and the exception leaves
        /// Form1_Load. The file must hold a flat JSON object of string values.
        /// </summary>
        private void getHostServer()
        {
            string strReadText = "";
            if (File.Exists(ONLINE_SETTING_PATH))
            {
                Log("Get Host Server: " + ONLINE_SETTING_PATH);

                strReadText = File.ReadAllText(ONLINE_SETTING_PATH);
                isOfflineController = false;
            }
            else
            {
                Log("Get Host Server: " + OFFLINE_SETTING_PATH);

                strReadText = File.ReadAllText(OFFLINE_SETTING_PATH);
                isOfflineController = true;
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            Dictionary<string, string> dict = js.Deserialize<Dictionary<string, string>>
                            (strReadText);

            Log(strReadText);
            // A missing key leaves serverIPAddr as localhost and restaurantUUID empty.
            if (dict.ContainsKey("ip_address"))
            {
                serverIPAddr = dict["ip_address"];
            }

            if (dict.ContainsKey("restaurant_uuid"))
            {
                restaurantUUID = dict["restaurant_uuid"];
            }
        }

        /// <summary>
        /// Opens, claims and enables one device by logical name, and returns true only when all
        /// three steps succeed. On failure it logs, posts STATUS_FAILED for the task (nothing is
        /// posted when strTaskUUID is empty), and releases whatever was partly opened, so the next
        /// call starts from a closed device. HandleProcessCorruptedStateExceptions lets the general
        /// catch also receive corrupted-state exceptions, such as access violations raised by
        /// native service objects.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private bool initDevice(string strLogicalName, byte deviceType, string strTaskUUID = "", int ctrRetry = 0)
        {

            try
            {
                string strMessage;
                DeviceInfo deviceInfo = null;
                if (deviceType == DEVICE_PRINTER)
                {
                    // Clearing the entry first means that a failed lookup leaves null in the map,
                    // which callers treat as not initialized.
                    m_Printer[strLogicalName] = null;
                    // Looks up the logical name in the POS configuration. An unknown name returns
                    // null instead of throwing.
                    deviceInfo = posExplorer.GetDevice(DeviceType.PosPrinter, strLogicalName);
                    if (deviceInfo == null)
                    {
                        strMessage = "Logical Device Name: " + strLogicalName + " not found!";
                        Log("ERROR initDevice: " + strMessage);
                        ErrLog("ERROR initDevice: " + strMessage);
                        // The message starts with the attempt number, as in 2_initDevice-..., and
                        // passing ctrRetry lets the final attempt be posted as a reprint.
                        updateStatusToServer(strTaskUUID, ctrRetry + "_initDevice-" + strMessage, STATUS_FAILED, ctrRetry);
                        return false;
                    }

                    // The UnifiedPOS order is fixed: Open, then Claim for exclusive access, then
                    // DeviceEnabled. Each step fails unless the one before it succeeded.
                    m_Printer[strLogicalName] = (PosPrinter)posExplorer.CreateInstance(deviceInfo);
                    m_Printer[strLogicalName].Open();
                    // Waits up to 5000 ms for another holder to let go of the device before
                    // throwing.
                    m_Printer[strLogicalName].Claim(5000);
                    m_Printer[strLogicalName].DeviceEnabled = true;
                }
                else
                {
                    // The drawer branch does not clear its map entry first, so a failed lookup
                    // leaves any earlier drawer instance in place.
                    deviceInfo = posExplorer.GetDevice(DeviceType.CashDrawer, strLogicalName);
                    if (deviceInfo == null)
                    {
                        strMessage = "Logical Device Name: " + strLogicalName + " not found!";
                        Log("ERROR initDevice: " + strMessage);
                        ErrLog("ERROR initDevice: " + strMessage);
                        updateStatusToServer(strTaskUUID, ctrRetry + "_initDevice-" + strMessage, STATUS_FAILED, ctrRetry);
                        return false;
                    }

                    m_Drawer[strLogicalName] = (CashDrawer)posExplorer.CreateInstance(deviceInfo);
                    m_Drawer[strLogicalName].Open();
                    m_Drawer[strLogicalName].Claim(5000);
                    m_Drawer[strLogicalName].DeviceEnabled = true;
                }


                return true;
            }
            catch (PosControlException Wexp)
            {
                try
                {
                    Log("ERROR initDevice: " + strLogicalName +"-"+ Wexp.ErrorCode +"-"+ Wexp.Message);
                    ErrLog("ERROR initDevice: " + strLogicalName + "-" + Wexp.ErrorCode + "-" + Wexp.Message);
                    updateStatusToServer(strTaskUUID, ctrRetry + "_initDevice-" + getErrorMsg(Wexp.ErrorCode.ToString(), Wexp.Message), STATUS_FAILED, ctrRetry);
                    // The indexer adds the key when it is missing, so a name first seen here also
                    // gets an entry.
                    lastErrorCode[strLogicalName] = Wexp.ErrorCodeExtended;
                    // Undoes a partial Open or Claim, leaving the instance Closed so the next
                    // initDevice call reopens it from the start.
                    releaseDevice(strLogicalName, deviceType); 
                }
                catch (Exception Wexp1)
                {
                    // Failures while logging or releasing are swallowed, and the method still
                    // returns false.
                    return false;
                }
                return false;
            }
            catch (Exception Wexp)
            {
                try
                {
                    Log("ERROR initDevice: " + strLogicalName + "-" + Wexp.Message);
                    ErrLog("ERROR initDevice: " + strLogicalName + "-" + Wexp.Message);
                    updateStatusToServer(strTaskUUID, ctrRetry + "_initDevice-" + Wexp.Message, STATUS_FAILED, ctrRetry);
                    releaseDevice(strLogicalName, deviceType); 
                }
                catch (Exception Wexp1)
                {
                    return false;
                }
                return false;
            }
        }

        private bool IsAllError1005()
        {
            for (int i = 0; i < lastErrorCode.Count; i++)
            {
                if (lastErrorCode[lastErrorCode.Keys.ElementAt(i)] != 1005)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Undoes initDevice in reverse: it disables and releases a claimed device, then closes it.
        /// Close sits in a finally block, so the device ends Closed even when disabling or
        /// releasing fails. Unknown names and null entries are ignored, and the closed instance
        /// stays in its map.
        /// </summary>
        private void releaseDevice(string strLogicalName, byte deviceType)
        {
            switch (deviceType)
            {
                case DEVICE_PRINTER:
                    if (m_Printer.ContainsKey(strLogicalName))
                    {
                        if (m_Printer[strLogicalName] != null)
                        {
                            try
                            {
                                try
                                {
                                    // A printer that is open but not claimed skips disable and
                                    // release and goes straight to Close.
                                    if (m_Printer[strLogicalName].State != ControlState.Closed)
                                    {
                                        if (m_Printer[strLogicalName].Claimed)
                                        {
                                            m_Printer[strLogicalName].DeviceEnabled = false;
                                            m_Printer[strLogicalName].Release();
                                        }
                                    }
                                }
                                catch (PosControlException Wexp)
                                {
                                    Log("ERROR releaseDevice: " + Wexp.ErrorCode + "-" + Wexp.Message);
                                    ErrLog("ERROR releaseDevice: " + Wexp.ErrorCode + "-" + Wexp.Message);
                                }
                            }
                            finally
                            {
                                // Exceptions other than PosControlException from the block above
                                // still pass through here, so Close runs before they reach the
                                // caller.
                                try
                                {
                                    if (m_Printer[strLogicalName].State != ControlState.Closed)
                                    {
                                        m_Printer[strLogicalName].Close();
                                    }
                                }
                                catch (Exception Wexp)
                                {
                                    Log("ERROR releaseDevice2: " + Wexp.Message);
                                    ErrLog("ERROR releaseDevice2: " + Wexp.Message);
                                }
                            }
                        }
                    }
                    break;
                case DEVICE_DRAWER:
                    if (m_Drawer.ContainsKey(strLogicalName))
                    {
                        if (m_Drawer[strLogicalName] != null)
                        {
                            try
                            {
                                try
                                {
                                    // Unlike the printer branch, the drawer is disabled and
                                    // released whenever it is open, without checking Claimed. A
                                    // PosControlException from that step is logged and Close still
                                    // runs.
                                    if (m_Drawer[strLogicalName].State != ControlState.Closed)
                                    {
                                        m_Drawer[strLogicalName].DeviceEnabled = false;
                                        m_Drawer[strLogicalName].Release();
                                    }
                                }
                                catch (PosControlException Wexp)
                                {
                                    Log("ERROR releaseDevice-drawer: " + Wexp.ErrorCode + "-" + Wexp.Message);
                                    ErrLog("ERROR releaseDevice-drawer: " + Wexp.ErrorCode + "-" + Wexp.Message);
                                }
                            }
                            finally
                            {
                                try
                                {
                                    if (m_Drawer[strLogicalName].State != ControlState.Closed)
                                    {
                                        m_Drawer[strLogicalName].Close();
                                    }
                                }
                                catch (Exception Wexp)
                                {
                                    Log("ERROR releaseDevice2-drawer: " + Wexp.Message);
                                    ErrLog("ERROR releaseDevice2-drawer: " + Wexp.Message);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Releases every entry in both maps. Enumerating a ConcurrentDictionary does not throw if
        /// a job thread changes the map at the same time.
        /// </summary>
        private void releaseAllDevice()
        {
            try
            {
                foreach (string logicalName in m_Printer.Keys)
                {
                    releaseDevice(logicalName, DEVICE_PRINTER);
                }
                foreach (string logicalName in m_Drawer.Keys)
                {
                    releaseDevice(logicalName, DEVICE_DRAWER);
                }
            }
            catch (Exception Wexp)
            {
                Log(Wexp.ToString());
            }
        }

        /// <summary>
        /// Prints one line of text for the Print Text button, reopening the printer when it is
        /// missing, closed or disabled. After success the device is left open and enabled. After a
        /// POS error it is released, so the next call reopens it. Nothing is posted and there are
        /// no retries.
        /// </summary>
        private void printText(string strText, string strLogicalName)
        {
            Log("START printText");

            try
            {
                if (!m_Printer.ContainsKey(strLogicalName))
                {
                    m_Printer.TryAdd(strLogicalName, null);
                }
                // Unlike printMemoryImage, a device that is open but disabled also triggers a full
                // reopen here.
                if (m_Printer[strLogicalName] == null || m_Printer[strLogicalName].State == ControlState.Closed || !m_Printer[strLogicalName].DeviceEnabled)
                {
                    if (!initDevice(strLogicalName, DEVICE_PRINTER))
                        return;
                }
                m_Printer[strLogicalName].PrintNormal(PrinterStation.Receipt, strText + "\n");

                Log("END printText");
            }
            catch (PosControlException Wexp)
            {
                Log("ERROR printText: " + Wexp.ErrorCode + "-" + Wexp.Message);
                ErrLog("ERROR printText: " + Wexp.ErrorCode + "-" + Wexp.Message);
                // Releasing leaves the instance Closed, so the next printText call goes through
                // initDevice.
                releaseDevice(strLogicalName, DEVICE_PRINTER);
            }
        }

        /// <summary>
        /// Prints one receipt image from a URL or a file path and reports the outcome. Each failure
        /// releases the printer and calls this method again with ctrRetry + 1 up to MAX_RETRY, so
        /// one job makes at most six attempts, all on the calling thread. prevErrMsg carries the
        /// last failure into the retry's info post. Success posts STATUS_SUCCESS and closes the
        /// printer.
        /// </summary>
        private void printMemoryImage(string imagePath, string strLogicalName, string strTaskUUID = "", int ctrRetry=0, string prevErrMsg="")
        {
            // Stays true except while the cut command is being sent. The catch uses it to tell a
            // failed cut from a failed print, so a cut error does not print the receipt a second
            // time.
            bool isCutSuccess = true;

            try
            {
                // Backoff before retries: retries 1 to 3 wait 5 s and retries 4 and 5 wait 10 s,
                // so a job that fails every time waits 35 s in all before giving up.
                if (ctrRetry > 0)
                {
                    if (ctrRetry <= 3)
                        Thread.Sleep(5000);
                    else if (ctrRetry <= MAX_RETRY)
                        Thread.Sleep(10000);

                    Log("START print (retry " + ctrRetry + " to " + MAX_RETRY +"): " + imagePath);

                    // Each retry posts STATUS_INFO with the count and the previous error, as in
                    // Retry 2 Of 5-initDevice failed.
                    updateStatusToServer(strTaskUUID, "Retry " + ctrRetry + " Of " + MAX_RETRY + "-" + prevErrMsg, STATUS_INFO, ctrRetry);
                }
                else
                {
                    Log("START print");
                }
            }
            catch (Exception Wexp)
            {
                Log(Wexp.ToString());
            }

            try
            {
                // The first time a name is seen, it gets a null entry and a 0 error code, so the
                // lookups below cannot throw KeyNotFoundException.
                if (!m_Printer.ContainsKey(strLogicalName))
                {
                    m_Printer.TryAdd(strLogicalName, null);
                    lastErrorCode.TryAdd(strLogicalName, 0);
                }
                // From the third retry on (ctrRetry 3, 4 and 5), the printer is reopened even if
                // it looks open. Before that, it is reopened only when the instance is missing or
                // closed.
                if (m_Printer[strLogicalName] == null || m_Printer[strLogicalName].State == ControlState.Closed || ctrRetry > 2)
                {
                    if (!initDevice(strLogicalName, DEVICE_PRINTER, strTaskUUID,ctrRetry))
                    {
                        // A failed open counts as an attempt and recurses with the next retry
                        // number. At ctrRetry 5 it stops; initDevice has already posted that
                        // failure, which updateStatusToServer turns into a reprint status.
                        if(ctrRetry < MAX_RETRY)
                            printMemoryImage(imagePath, strLogicalName, strTaskUUID, (ctrRetry+1), "initDevice failed");
                        return;
                    }
                }
                // In synchronous mode the print calls below return only after the printer has
                // finished or failed, so errors arrive here as PosControlException rather than
                // later through events.
                m_Printer[strLogicalName].AsyncMode = false;

                m_Printer[strLogicalName].RecLetterQuality = true;
                // A printer without receipt bitmap support gets one STATUS_FAILED post and no
                // retry.
                if (m_Printer[strLogicalName].CapRecBitmap)
                {
                    Bitmap bitmap;
                    // A path starting with http is downloaded whole into memory. Anything else is
                    // loaded from disk, with relative paths resolving against the working
                    // directory.
                    if (imagePath.StartsWith("http"))
                    {
                        using (WebClient myWebClient = new WebClient())
                            bitmap = new Bitmap(new MemoryStream(myWebClient.DownloadData(imagePath)));
                    }
                    else
                    {
                        bitmap = new Bitmap(imagePath);
                    }
                    // Width -11 and alignment -2 are the POS for .NET values PrinterBitmapAsIs and
                    // PrinterBitmapCenter, so the image prints at its own size, centred. The using
                    // block disposes the bitmap once the call returns.
                    using (bitmap)
                        m_Printer[strLogicalName].PrintMemoryBitmap(PrinterStation.Receipt, bitmap, -11, -2);
                    isCutSuccess = false;
                    // ESC|fP is the UnifiedPOS escape sequence for a paper cut. It is sent only
                    // when Auto cut paper is checked.
                    if (chkAutoCut.Checked)
                        m_Printer[strLogicalName].PrintNormal(PrinterStation.Receipt, "\x001B|fP");
                    isCutSuccess = true;

                    Log("printImage Success:" + imagePath);
                    updateStatusToServer(strTaskUUID, "Success", STATUS_SUCCESS);
                    // Closing after each successful job means the next job always starts with
                    // initDevice.
                    releaseDevice(strLogicalName, DEVICE_PRINTER);
                }
                else
                {
                    strMessage = "The printer cannot print bitmap";
                    Log("ERROR: " + strMessage);
                    ErrLog("ERROR: " + strMessage);

                    updateStatusToServer(strTaskUUID, ctrRetry + "_" + strMessage, STATUS_FAILED, ctrRetry);
                }

            }
            catch (PosControlException Wexp)
            {
                try
                {
                    // Only the cut failed, so the receipt is already printed. The cut is tried
                    // once more and the job is never reprinted; a second cut failure is posted as
                    // failed with no retry.
                    if (!isCutSuccess)
                    {
                        Log("Warning: Cut Failed - Trying again");
                        ErrLog("Warning: Cut Failed - Trying again");
                        //Cut Issue Only
                        try
                        {
                            m_Printer[strLogicalName].PrintNormal(PrinterStation.Receipt, "\x001B|fP");
                            Log("printImage Success");
                            updateStatusToServer(strTaskUUID, "Success", STATUS_SUCCESS);
                            releaseDevice(strLogicalName, DEVICE_PRINTER);
                        }
                        catch (PosControlException invWexp)
                        {
                            Log("ERROR printImage-cut: " + invWexp.ErrorCode + "-" + invWexp.Message +"-"+imagePath);
                            ErrLog("ERROR printImage-cut: " + invWexp.ErrorCode + "-" + invWexp.Message + "-" + imagePath);
                            updateStatusToServer(strTaskUUID, ctrRetry + "_printImage-cut " + getErrorMsg(invWexp.ErrorCode.ToString(), invWexp.Message), STATUS_FAILED, ctrRetry);
                            releaseDevice(strLogicalName, DEVICE_PRINTER);
                        }
                    }
                    else
                    {
                        // The print itself failed: post the failure, close the printer, then retry
                        // the whole job from the start after the backoff.
                        Log("ERROR printImage: " + Wexp.ErrorCode + "-" + Wexp.Message + "-" + imagePath);
                        ErrLog("ERROR printImage: " + Wexp.ErrorCode + "-" + Wexp.Message + "-" + imagePath);
                        updateStatusToServer(strTaskUUID, ctrRetry + "_printImage-" + getErrorMsg(Wexp.ErrorCode.ToString(), Wexp.Message), STATUS_FAILED, ctrRetry);
                        releaseDevice(strLogicalName, DEVICE_PRINTER);
                        // The retry runs inside this catch block, so each retry adds one stack
                        // frame until the job ends.
                        if (ctrRetry < MAX_RETRY)
                                printMemoryImage(imagePath, strLogicalName, strTaskUUID, (ctrRetry + 1), Wexp.ErrorCode + "-" + Wexp.Message);
                    }
                }
                catch(Exception ex)
                {
                    // Any exception while handling the POS error ends the job here with no further
                    // retry, though the printer is still released.
                    releaseDevice(strLogicalName, DEVICE_PRINTER);
                    Log("ERROR printImage-ex_inside: " + ex.Message + "-" + imagePath);
                    ErrLog("ERROR printImage-ex_inside: " + ex.Message + "-" + imagePath);
                }
            }
            catch (Exception Wexp)
            {
                // Failures outside POS, such as a failed download or an unreadable image file,
                // take the same path: post, release, retry.
                Log("ERROR printImage: " + Wexp.Message + "-" + imagePath);
                ErrLog("ERROR printImage: " + Wexp.Message + "-" + imagePath);
                updateStatusToServer(strTaskUUID, ctrRetry + "_printImage-" + Wexp.Message, STATUS_FAILED, ctrRetry);
                releaseDevice(strLogicalName, DEVICE_PRINTER);
                if (ctrRetry < MAX_RETRY)
                    printMemoryImage(imagePath, strLogicalName, strTaskUUID, (ctrRetry + 1), Wexp.Message);
            }


        }
        private void printImage(string imagePath, string strLogicalName, string strTaskUUID = "")
        {
            Log("START print");

            string strPath = imagePath;
            try
            {
                if (!m_Printer.ContainsKey(strLogicalName))
                {
                    m_Printer.TryAdd(strLogicalName, null);
                }
                if (m_Printer[strLogicalName] == null || m_Printer[strLogicalName].State == ControlState.Closed)
                {
                    if (!initDevice(strLogicalName, DEVICE_PRINTER, strTaskUUID))
                        return;
                }
                m_Printer[strLogicalName].RecLetterQuality = true;
                if (m_Printer[strLogicalName].CapRecBitmap)
                {
                    if (strPath.StartsWith("http"))
                    {
                        WebClient myWebClient = new WebClient();
                        Stream myStream = myWebClient.OpenRead(strPath);
                        bitmap = new Bitmap(myStream);
                        strPath = "Image-" + DateTime.Now.Ticks + ".JPG";
                        if (bitmap != null)
                        {
                            bitmap.Save(strPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }

                    }
                    else
                    {
                        bitmap = new Bitmap(strPath);
                    }
                    bool isSuccessSettingBitmap = false;
                    string tmpStrErrCode = "";
                    string tmpStrErrMsg = "";
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            m_Printer[strLogicalName].SetBitmap(1, PrinterStation.Receipt, strPath, -11, -2);
                            isSuccessSettingBitmap = true;
                            break;
                        }
                        catch (PosControlException WPosExp)
                        {
                            tmpStrErrCode = WPosExp.ErrorCode.ToString();
                            tmpStrErrMsg = WPosExp.Message;
                            if (WPosExp.ErrorCode == ErrorCode.Failure && WPosExp.ErrorCodeExtended == 0
                                            && WPosExp.Message == "It is not initialized.")
                            {
                                //Retry after 1 second for first time fail failure since Epson allways failure in first attempt
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                    }
                    if (!isSuccessSettingBitmap)
                    {
                        if (tmpStrErrCode == "Extended")
                        {
                            strMessage = tmpStrErrMsg;
                        }
                        else
                        {
                            strMessage = tmpStrErrCode + "-Failed to set bitmap";
                        }
                        Log("ERROR: " + strMessage);
                        ErrLog("ERROR: " + strMessage);
                        updateStatusToServer(strTaskUUID, getErrorMsg(tmpStrErrCode, tmpStrErrMsg), STATUS_FAILED);
                        return;
                    }
                    m_Printer[strLogicalName].PrintNormal(PrinterStation.Receipt, "\x001B|1B");
                    m_Printer[strLogicalName].PrintNormal(PrinterStation.Receipt, "\x001B|fP");

                    Log("printImage Success");
                    updateStatusToServer(strTaskUUID, "Success", STATUS_SUCCESS);
                    releaseDevice(strLogicalName, DEVICE_PRINTER);
                    if (imagePath.StartsWith("http"))
                    {
                        File.Delete(strPath);
                    }
                }
                else
                {
                    strMessage = "The printer cannot print bitmap";
                    Log("ERROR: " + strMessage);
                    ErrLog("ERROR: " + strMessage);

                    updateStatusToServer(strTaskUUID, strMessage, STATUS_FAILED);
                }

            }
            catch (PosControlException Wexp)
            {
                Log("ERROR printImage: " + Wexp.ErrorCode + "-" + Wexp.Message);
                ErrLog("ERROR printImage: " + Wexp.ErrorCode + "-" + Wexp.Message);

                updateStatusToServer(strTaskUUID, getErrorMsg(Wexp.ErrorCode.ToString(), Wexp.Message), STATUS_FAILED);
            }
            catch (Exception Wexp)
            {
                Log("ERROR printImage: " + Wexp.Message);
                ErrLog("ERROR printImage: " + Wexp.Message);
                updateStatusToServer(strTaskUUID, Wexp.Message, STATUS_FAILED);
            }


        }
        /// <summary>
        /// Builds the code-message text sent to the server, capping the message at 100 characters.
        /// For a 150-character message the result is Failure- followed by its first 100 characters.
        /// </summary>
        private string getErrorMsg(string ErrorCode, string ErrMessage = "")
        {
            if(ErrMessage.Length>100)
                ErrMessage = ErrMessage.Substring(0, 100);

            return ErrorCode + "-" + ErrMessage;
        }
        private void stopSocket()
        {
            if (isServerRunning)
            {
                try
                {
                    isServerRunning = false;
                    if (t != null)
                    {
                        t.Abort();
                    }

                    if (listener != null)
                    {
                        listener.Stop();
                    }
                    btnStartSocket.Enabled = true;
                    Log("Stopped Listening");
                }
                catch (Exception Wexp)
                {
                    MessageBox.Show(Wexp.ToString());
                }
            }
        }
        //Button event & thread
        private void btnStartSocket_Click(object sender, EventArgs e)
        {
            try
            {
                if (isServerRunning)
                    return;

                if (string.IsNullOrEmpty(txtPort.Text))
                {
                    Log("ERROR: Port Number Empty!");
                    return;
                }
                int port = 0;
                if (!int.TryParse(txtPort.Text, out port))
                {
                    Log("ERROR: Port Only Int Allowed!");
                    return;
                }
                if (port < 0 || port > 65535)
                {
                    Log("ERROR: Port Number Out Of Range!");
                    return;
                }
                btnStartSocket.Enabled = false;
                Start(port);
            }
            catch (Exception Wexp)
            {
                Log("ERROR: " + Wexp.Message + Wexp.ToString());
                ErrLog("ERROR: " + Wexp.Message + Wexp.ToString());
            }
        }

        private void btnStopSocket_Click(object sender, EventArgs e)
        {
            stopSocket();
        }

        /// <summary>
        /// Appends a timestamped line to txtLog from any thread. The timestamp is taken on the
        /// calling thread, and the text box is only changed inside BeginInvoke on the UI thread. If
        /// BeginInvoke throws, for example before the window handle exists or after it is
        /// destroyed, the line is dropped.
        /// </summary>
        private void Log(string content)
        {
            try
            {
                string log = DateTime.Now + " : " + content;
                this.BeginInvoke(new Action(() =>
                {
                    // For example, at 15,020 characters the box keeps its last 15,000 and then
                    // gets the new line, so its length stays near MAX_LOG_LENGTH plus one entry.
                    if (txtLog.Text.Length > MAX_LOG_LENGTH)
                    {
                        string text = txtLog.Text;
                        txtLog.Text = text.Substring(text.Length - MAX_LOG_LENGTH) + log + Environment.NewLine;
                    }
                    else
                    {
                        txtLog.Text += log + Environment.NewLine;
                    }
                }));
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Follows the same trimming and threading rules as Log, but writes to the Error Log tab.
        /// </summary>
        private void ErrLog(string content)
        {
            try
            {
                string log = DateTime.Now + " : " + content;
                this.BeginInvoke(new Action(() =>
                {
                    if (txtErrLog.Text.Length > MAX_LOG_LENGTH)
                    {
                        string text = txtErrLog.Text;
                        txtErrLog.Text = text.Substring(text.Length - MAX_LOG_LENGTH) + log + Environment.NewLine;
                    }
                    else
                    {
                        txtErrLog.Text += log + Environment.NewLine;
                    }
                }));
            }
            catch (Exception) { }
        }

        private void Start(int port)
        {
            try
            {
                isServerRunning = true;
                var ipAddress = IPAddress.Parse("127.0.0.1");
                listener = new TcpListener(ipAddress, port);

                listener.Start();

                t = new Thread(new ThreadStart(threadSocket));
                t.IsBackground = true;
                t.Start();


                Log(String.Format("Start Listening (Port: {0})", port));
            }
            catch (System.Net.Sockets.SocketException se)
            {
                Log(String.Format("Start Failure (Port: {0}) : {1}", port, se.Message + " - " + se.StackTrace));
                isServerRunning = false;
                btnStartSocket.Enabled = true;
            }
            catch (Exception e)
            {
                Log(String.Format("Start Failure (Port: {0}) : {1}", port, e.Message + " - " + e.StackTrace));
                isServerRunning = false;
                btnStartSocket.Enabled = true;
            }
        }

        /// <summary>
        /// Posts uuid, message and status as a form body to the server's update log and logs the
        /// reply. Because it is async void, callers carry on at its first await and never see the
        /// outcome; all errors are caught inside. An empty strTaskUUID, which the manual buttons
        /// pass, skips the post entirely.
        /// </summary>
        async private void updateStatusToServer(string strTaskUUID, string strMessage, string strStatus, int ctrRetry = 0, int ctrUpdateRetry = 0)
        {
            //Update to Server
            if (strTaskUUID != "")
            {
                try
                {
                    // On the last print attempt (ctrRetry 5), a failure is reported as
                    // STATUS_REPRINT instead of STATUS_FAILED.
                    if (strStatus == STATUS_FAILED && ctrRetry == MAX_RETRY)
                    {
                        strStatus = STATUS_REPRINT;
                    }

                    string strUpdateRetry = "";
                    if (ctrUpdateRetry > 0)
                    {
                        strUpdateRetry = "-retry " + ctrUpdateRetry;
                    }
                    string strUpdateLogUrl = "http://" + serverIPAddr + "/" + UPDATE_LOG_PATH;
                    Log("Updating status(" + strStatus + ")" + strUpdateRetry + ": " + strUpdateLogUrl);
                    // Create a request using a URL that can receive a post. 
                    WebRequest request = WebRequest.Create(strUpdateLogUrl);
                    string postData = "uuid=" + strTaskUUID;
                    // Runs of characters not matched by the bracketed class are stripped, and the
                    // rest is percent-escaped so it cannot split the form fields. The uuid and
                    // status go out unescaped.
                    postData += "&message=" + Uri.EscapeDataString(Regex.Replace(strMessage, "[^A-za-z0-9 -_]+", string.Empty));
                    postData += "&status=" + strStatus;
                    // Create POST data and convert it to a byte array.
                    byte[] data = Encoding.ASCII.GetBytes(postData);

                    // Set the Method property of the request to POST.
                    request.Method = "POST";
                    // Set the ContentType property of the WebRequest.
                    request.ContentType = "application/x-www-form-urlencoded";
                    // Set the ContentLength property of the WebRequest.
                    request.ContentLength = data.Length;
                    // Get the request stream.
                    using (var stream = await request.GetRequestStreamAsync())
                    {
                        // Write the data to the request stream.
                        stream.Write(data, 0, data.Length);
                    }

                    // Get the response.
                    using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
                    // Open the stream using a StreamReader for easy access.
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        // Read the content.
                        string responseString = reader.ReadToEnd();

                        // Display the content.
                        Log("Server response" + strUpdateRetry + ": " + responseString);
                    }
                }
                catch (Exception Wexp)
                {
                    Log("ERROR updateStatusToServer(" + strTaskUUID + "," + strStatus + "): " + Wexp.ToString());
                    ErrLog("ERROR updateStatusToServer(" + strTaskUUID + "," + strStatus + "): " + Wexp.ToString());
                    // Makes one more attempt with the same arguments. With MAX_UPDATE_RETRY at 1,
                    // a second failure is only logged, and this call is not awaited.
                    if (ctrUpdateRetry < MAX_UPDATE_RETRY)
                    {
                        updateStatusToServer(strTaskUUID, strMessage, strStatus, ctrRetry, (ctrUpdateRetry + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Reduces a logical device name to its group by removing one trailing c, then one trailing
        /// digit from 1 to 9. Printer3c becomes Printer3 and then Printer; Kitchen stays Kitchen;
        /// Printer10 stays Printer10 because 0 is not stripped. An empty name, or a name that is
        /// only c, throws IndexOutOfRangeException.
        /// </summary>
        private string GetPrinterNameGroup(string strPrinterName)
        {
            //Separate By "c"
            if (strPrinterName[strPrinterName.Length - 1].ToString().Equals("c"))
            {
                strPrinterName = strPrinterName.Remove(strPrinterName.Length - 1);
            }

            //Printer1,Printer2,Printer3,Printer4,Printer5,Printer6,Printer7,Printer8,Printer9,KitchenBarPortal,Receptionist
            if (strPrinterName[strPrinterName.Length - 1].ToString().Equals("1") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("2") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("3") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("4") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("5") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("6") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("7") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("8") || strPrinterName[strPrinterName.Length - 1].ToString().Equals("9"))
            {
                strPrinterName = strPrinterName.Remove(strPrinterName.Length - 1);
            }
            return strPrinterName;
        }

        /// <summary>
        /// Runs one page job on its own thread. It parses the JSON, drops the job if this instance
        /// does not serve its printer group, takes that group's lock, then acts on the name field.
        /// Jobs for the same group run one at a time in the order they get the lock, while
        /// different groups print in parallel.
        /// </summary>
        private void threadJS(string data)
        {
            //THREAD PRINT LIST
            JavaScriptSerializer js = new JavaScriptSerializer();
            // The payload must be a flat JSON object of strings with at least name, uuid and
            // printer_name. Print jobs also need url and print_count.
            Dictionary <string, string> dict = js.Deserialize<Dictionary<string, string>>
                            (data);

            // The group name is worked out before the handle check and the lock, so both use group
            // names.
            string strPrinterName = GetPrinterNameGroup(dict["printer_name"]);   
            
            
            // In restricted mode the group name must equal a handle file line exactly. An
            // unmatched job returns with no log and no status post.
            if (isSingleInstance || (!isSingleInstance && Array.Exists(printer_handles, element => element == strPrinterName)))
            {
                ;
            }
            else
            {
                return;
            }

            try
            {
                // Creates each group's lock object at most once. global_locker keeps the check and
                // the slot assignment together when two threads meet a new group at the same
                // moment.
                lock (global_locker)
                {
                    if (!dictLocker.ContainsKey(strPrinterName))
                    {
                        lockerCtr++;
                        dictLocker[strPrinterName] = lockerCtr;
                        arrlocker[lockerCtr] = new Object();
                    }
                }
            }
            catch (Exception Wexp)
            {
                Log(Wexp.ToString());
                ErrLog(Wexp.ToString());
            }
            // The lock is held for the whole job, including retries and their sleeps, so a later
            // job for the same group waits until this one finishes.
            lock (arrlocker[dictLocker[strPrinterName]])
            {
                try
                {
                    Log("====== DATA RECEIVED ======: " + data);

                    dict = js.Deserialize<Dictionary<string, string>>
                            (data);

                    //name: "print_receipt",
                    //uuid: receipt[0],
                    //url: strURL,
                    //host_ip: getHostIP(),
                    //printer_name: strPrinterName
                    switch (dict["name"])
                    {
                        // print_receipt posts that the command arrived, then prints print_count
                        // copies one after another. Each copy is a full printMemoryImage call with
                        // its own retries and status posts.
                        case "print_receipt":
                            //SEND TO SERVER
                            updateStatusToServer(dict["uuid"], "Printer command received", STATUS_INFO);

                            //========================================= PRINT BILL
                            int ctrPrintPrinter = 1;
                            // print_count is parsed again on each pass. A count of 0 or less
                            // prints nothing, and a value that is not a number throws
                            // FormatException before the first copy.
                            while (ctrPrintPrinter <= int.Parse(dict["print_count"]))
                            {
                                // The raw printer_name, not the group, is the device's logical
                                // name, so Printer3 and Printer5 are separate devices that share
                                // one lock.
                                printMemoryImage(dict["url"], dict["printer_name"], dict["uuid"], 0, "");
                                ctrPrintPrinter++;
                            }
                            break;
                        // open_cashier opens the drawer whose logical name is printer_name.
                        case "open_cashier":
                            //SEND TO SERVER
                            updateStatusToServer(dict["uuid"], "Open drawer command received", STATUS_INFO);
                            //========================================= OPEN CASH DRAWER
                            openDrawer(dict["printer_name"], dict["uuid"]);
                            break;
                        // An unknown command is reported as STATUS_INFO, not as a failure.
                        default:
                            Log("Unknown Command: " + dict["name"]);
                            updateStatusToServer(dict["uuid"], "Unknown command", STATUS_INFO);

                            break;
                    }
                }
                catch (ThreadAbortException tAbort)
                {
                    // A ThreadAbortException is raised again automatically at the end of this
                    // catch block, so logging is all this does.
                    Log(tAbort.ToString());
                    ErrLog(tAbort.ToString());
                }
                catch (Exception Wexp)
                {
                    // Missing keys, and POS errors that get past the helpers, end up here. The job
                    // is logged, but no status is posted for it.
                    Log(Wexp.ToString());
                    ErrLog(Wexp.ToString());
                }
            }
        }

        private void threadSocket()
        {

            try
            {
                while (isServerRunning)
                {
                    var s = listener.AcceptSocket();
                    string strReceiveMessage = "";
                    try
                    {
                        byte[] b = new byte[1024];
                        int k = s.Receive(b);
                        strReceiveMessage += Encoding.ASCII.GetString(b, 0, k);

                        Log("====== DATA RECEIVED ======: " + strReceiveMessage);

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        Dictionary<string, string> dict = js.Deserialize<Dictionary<string, string>>
                            (strReceiveMessage);

                        switch (dict["name"])
                        {

                            case "print_receipt": //SEND TO SERVER
                                updateStatusToServer(dict["uuid"], "Printer command received", STATUS_INFO);
                                //========================================= PRINT BILL
                                printMemoryImage(dict["url"], dict["printer_name"], dict["uuid"], 0, "");
                                break;
                            case "open_cashier": //SEND TO SERVER
                                updateStatusToServer(dict["uuid"], "Open drawer command received", STATUS_INFO);
                                //========================================= OPEN CASH DRAWER
                                openDrawer(dict["printer_name"], dict["uuid"]);
                                break;
                            default:
                                Log("Unknown Command: " + dict["name"]);
                                updateStatusToServer(dict["uuid"], "Unknown command", STATUS_INFO);

                                break;
                        }

                        s.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception e)
                    {
                        Log(String.Format("Socket Error: {0}, {1}", s.RemoteEndPoint, e.Message));
                    }
                    s.Close();
                }
            }
            catch (ThreadAbortException tAbort) { }
            catch (Exception e)
            {
                Log(e.ToString());
            }
        }


        /// <summary>
        /// Opens the cash drawer for one logical name, closes it again and posts the outcome, with
        /// no retry. The release comes straight after OpenDrawer, so after success the drawer is
        /// not left claimed between jobs.
        /// </summary>
        private void openDrawer(string strLogicalName, string strTaskUUID="")
        {
            try
            {
                Log("START openDrawer");
                if (!m_Drawer.ContainsKey(strLogicalName))
                {
                    m_Drawer.TryAdd(strLogicalName, null);
                }
                // Reopens the drawer when its entry is new, null, or left closed by the previous
                // job.
                if (m_Drawer[strLogicalName] == null || m_Drawer[strLogicalName].State == ControlState.Closed)
                {
                    if (!initDevice(strLogicalName, DEVICE_DRAWER, strTaskUUID))
                        return;
                }
                m_Drawer[strLogicalName].OpenDrawer();
                releaseDevice(strLogicalName, DEVICE_DRAWER);
                Log("openDrawer Success");
                updateStatusToServer(strTaskUUID, "Success", STATUS_SUCCESS);
            }
            catch (PosControlException Wexp)
            {
                Log("ERROR openDrawer: " + Wexp.ErrorCode + "-" + Wexp.Message);
                ErrLog("ERROR openDrawer: " + Wexp.ErrorCode + "-" + Wexp.Message);
                // Only PosControlException is caught here. Any other exception goes to the caller,
                // and threadJS logs it.
                updateStatusToServer(strTaskUUID, getErrorMsg(Wexp.ErrorCode.ToString(), Wexp.Message), STATUS_FAILED);
            }          
        }

        /// <summary>
        /// Manual test using the logical name from the text box. No task uuid is passed, so nothing
        /// is posted.
        /// </summary>
        private void btnOpenDrawer_Click(object sender, EventArgs e)
        {
            openDrawer(txtLogicalName.Text);
        }

        /// <summary>
        /// Closes the named printer, so the next print for that name reopens it.
        /// </summary>
        private void btnReleasePrinter_Click(object sender, EventArgs e)
        {
            try
            {
                releaseDevice(txtLogicalName.Text, DEVICE_PRINTER);
            }
            catch (Exception Wexp)
            {

                Log(Wexp.ToString());
            }
        }

        private void btnPrintText_Click(object sender, EventArgs e)
        {
            printText(txtText.Text, txtLogicalName.Text);
        }

        /// <summary>
        /// Runs the full printMemoryImage retry sequence on the UI thread with no task uuid, so its
        /// backoff sleeps freeze the window while it retries.
        /// </summary>
        private void btnPrintImage_Click(object sender, EventArgs e)
        {
            printMemoryImage(txtImagePath.Text, txtLogicalName.Text);
        }

       

        /// <summary>
        /// Closes the named drawer; openDrawer reopens it on the next call.
        /// </summary>
        private void btnReleaseDrawer_Click(object sender, EventArgs e)
        {
            releaseDevice(txtLogicalName.Text, DEVICE_DRAWER);
        }

        private string LocalIPAddress()
        {
            string LocalIP = string.Empty;
            IPHostEntry host;
            try
            {
                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily.ToString() == "InterNetwork")
                    {
                        LocalIP = ip.ToString();
                    }
                }
                return LocalIP;
            }
            catch (Exception Wexp) { Log(Wexp.ToString());  }
            return LocalIP;

        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timerCount--;
            label3.Text = "Timer " + timerCount;
            if (timerCount == 0)
            {
                launchNodeJS();
                label3.Text = "Node";
                Process.Start(processSync);
                label3.Text = "Sync";
                timerCount = TIMER_MAX;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            button1.Enabled = false;
            //Close Node
            arrayProcess = Process.GetProcessesByName("node");

            foreach (Process proc in arrayProcess)
            {
                proc.Kill();
                proc.WaitForExit();
            }
            button1.Enabled = true;
            Close();
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            loadPrinterLog();
        }
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                txtLog.Text = "";
            }
            catch (Exception Wexp) { MessageBox.Show(Wexp.ToString()); };
        }

        /// <summary>
        /// Keeps the newest entry in view by moving the caret to the end after each change.
        /// </summary>
        private void txtLog_TextChanged(object sender, EventArgs e)
        {
            if (txtLog.Visible == true)
            {
                txtLog.SelectionStart = txtLog.TextLength;
                txtLog.ScrollToCaret();
            }
        }

        private void btnClearErrLog_Click(object sender, EventArgs e)
        {
            txtErrLog.Text = "";
        }

        private void btnReloadServer_Click(object sender, EventArgs e)
        {
            loadServerPage();
        }

        /// <summary>
        /// Setting isExit before Application.Exit makes Form1_FormClosing skip both the
        /// confirmation prompt and the device release.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            isExit = true;
            Application.Exit();
        }

        /// <summary>
        /// Manual POS steps on the named printer. Each one needs a non-null entry in m_Printer,
        /// which exists only after a print or initDevice has run for that name. Use them in the
        /// UnifiedPOS order Open, Claim, Enable, and undo them with Disable, then Close.
        /// </summary>
        private void btnClaim_Click(object sender, EventArgs e)
        {
            m_Printer[txtLogicalName.Text].Claim(5000);
        }

        private void btnEnable_Click(object sender, EventArgs e)
        {
            m_Printer[txtLogicalName.Text].DeviceEnabled = true;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            m_Printer[txtLogicalName.Text].Open();
        }

        private void btnDisable_Click(object sender, EventArgs e)
        {
            m_Printer[txtLogicalName.Text].DeviceEnabled = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            m_Printer[txtLogicalName.Text].Close();
        }

        /// <summary>
        /// When the loaded page has no element with id result_count, one reload is scheduled 10
        /// seconds later. A page that has the element ends the cycle.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlElement element = webBrowser1.Document.GetElementById("result_count");
            if (element == null)
            {
                timer2.Interval = 10000;
                timer2.Enabled = true;
                timer2.Start();
            }
        }

        /// <summary>
        /// Fires once per scheduled reload: it navigates again and stops itself, so any further
        /// reload depends on the next DocumentCompleted check.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            loadPrinterLog();
            timer2.Stop();
        }
    }
}
