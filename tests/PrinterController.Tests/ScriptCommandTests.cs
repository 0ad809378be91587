/*
 * Sends the web page's JSON commands through a fresh ScriptManager on the test's form and checks
 * the statuses the program posts to a local LogServer, whose Updates hold each status as uuid,
 * code and message. A print_receipt is acknowledged with code 2 and then gets one code 1 per copy,
 * open_cashier gets one of each, and an unknown command gets only code 2.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrinterController;
using Server;
using Xunit;

// Plays the restaurant's web page: hands its JSON commands to Form1's ScriptManager, with the
// stand-in server on the port of the shipped online_settings.txt receiving the statuses.
public class ScriptCommandTests : FormTestBase
{
    /// <summary>
    /// Static, so one listener on port 8090 serves every test in the class; its second argument is
    /// the working folder, which holds the bill_test.jpg that the receipt URLs ask for.
    /// </summary>
    private static readonly LogServer server = new LogServer(8090, ".");

    private void Send(string json)
    {
        new Form1.ScriptManager(form).print_receipt_js(json);
    }

    private string[][] Statuses(string uuid)
    {
        return server.Updates.Where(update => update[0] == uuid).ToArray();
    }

    [Fact]
    public void PrintReceiptPrintsEachCopyFromTheUrlAndReportsEach()
    {
        Send("{\"name\":\"print_receipt\",\"uuid\":\"r1\",\"url\":\"http://localhost:8090/bill_test.jpg\",\"print_count\":\"2\",\"printer_name\":\"Epson\"}");
        WaitFor(() => Statuses("r1").Length == 3);
        // each status is posted on its own, so the server may receive them in any order
        Assert.Equal(new[] { "1 Success", "1 Success", "2 Printer command received" }, Statuses("r1").Select(s => s[1] + " " + s[2]).OrderBy(s => s));
        Assert.Equal(2, File.ReadAllLines("Epson-printer.txt").Count(line => line.StartsWith("[bitmap")));
    }

    [Fact]
    public void ReceiptsForManyPrintersAtOnceEachPrintOnceAndReportSuccess()
    {
        // Adds 250 extra printers, each with its own logical name and uuid, to pos_devices.txt for
        // this test only; the finally block restores the file and deletes their output so later
        // tests see the shipped list.
        string[] names = Enumerable.Range(1, 250).Select(i => "Station" + i + "x").ToArray();
        string devices = File.ReadAllText("pos_devices.txt");
        File.AppendAllLines("pos_devices.txt", names.Select(name => "PosPrinter " + name));
        try
        {
            foreach (string name in names)
                Send("{\"name\":\"print_receipt\",\"uuid\":\"" + name + "\",\"url\":\"bill_test.jpg\",\"print_count\":\"1\",\"printer_name\":\"" + name + "\"}");
            // waits without showing the log, which the program's threads update far faster than Mono draws it
            Assert.True(SpinWait.SpinUntil(() => server.Updates.Count(s => s[0].StartsWith("Station")) >= 2 * names.Length, 90000));
            // Exactly codes 1 and 2 for each printer, and one PNG each, show that no receipt was
            // printed twice or lost when all of them arrive at once.
            Assert.All(names, name => Assert.Equal(new[] { "1", "2" }, Statuses(name).Select(s => s[1]).OrderBy(s => s)));
            Assert.All(names, name => Assert.Equal(1, Directory.GetFiles(".", name + "-*.png").Length));
        }
        finally
        {
            File.WriteAllText("pos_devices.txt", devices);
            foreach (string file in Directory.GetFiles(".", "Station*"))
                File.Delete(file);
        }
    }

    [Fact]
    public void OpenCashierOpensTheDrawerAndReports()
    {
        Send("{\"name\":\"open_cashier\",\"uuid\":\"d1\",\"printer_name\":\"Epson\"}");
        WaitFor(() => Statuses("d1").Length == 2);
        Assert.Equal(new[] { "1", "2" }, Statuses("d1").Select(s => s[1]).OrderBy(s => s));
        Assert.Contains("drawer opened", File.ReadAllText("Epson-drawer.txt"));
    }

    [Fact]
    public void UnknownCommandIsLoggedAndReported()
    {
        Send("{\"name\":\"dance\",\"uuid\":\"u1\",\"printer_name\":\"Epson\"}");
        WaitFor(() => Statuses("u1").Length == 1);
        // The only status is the code 2 acknowledgement, and it carries the error text.
        Assert.Equal(new[] { "u1", "2", "Unknown command" }, Statuses("u1")[0]);
        WaitFor(() => Find("txtLog").Text.Contains("Unknown Command: dance"));
    }

    [Fact]
    public void UnlistedPrinterIsRetriedUntilReprint()
    {
        Send("{\"name\":\"print_receipt\",\"uuid\":\"n1\",\"url\":\"http://localhost:8090/bill_test.jpg\",\"print_count\":\"1\",\"printer_name\":\"Nowhere\"}");
        // An unlisted printer produces Retry statuses; the test waits for five of them plus a code
        // 3 status, and Single checks that code 3 is posted only once.
        WaitFor(() => Statuses("n1").Any(s => s[1] == "3") && Statuses("n1").Count(s => s[2].StartsWith("Retry ")) == 5);
        Assert.Single(Statuses("n1"), s => s[1] == "3");
    }

    [Fact]
    public void PrinterHandleServesOnlyItsGroups()
    {
        // The handle file is written before a second Form1 is created and shown, and that form
        // lists its lines.
        string handlePath = Path.Combine(Application.StartupPath, "printer_handle.txt");
        File.WriteAllLines(handlePath, new[] { "Epson", "Bar" });
        try
        {
            using (var single = new Form1())
            {
                single.Show();
                Assert.Equal("Printer :Epson,Bar", single.Controls.Find("txtPrinterHandle", true)[0].Text);
                var page = new Form1.ScriptManager(single);
                page.print_receipt_js("{\"name\":\"open_cashier\",\"uuid\":\"h1\",\"printer_name\":\"Kitchen1\"}");
                page.print_receipt_js("{\"name\":\"open_cashier\",\"uuid\":\"h2\",\"printer_name\":\"Epson\"}");
                page.print_receipt_js("{\"name\":\"open_cashier\",\"uuid\":\"h3\",\"printer_name\":\"Bar2c\"}");
                // Kitchen1 matches neither line and gets no status, while Bar2c is served under
                // Bar; h1 was sent first, so by the time h2 and h3 are reported it would have been
                // reported too.
                WaitFor(() => Statuses("h2").Length == 2 && Statuses("h3").Length == 2);
                Assert.Empty(Statuses("h1"));
            }
        }
        finally
        {
            // Deleted in finally so that later forms again serve all printers, as the start test
            // expects.
            File.Delete(handlePath);
        }
    }
}
