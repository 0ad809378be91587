/*
 * UI tests for Form1's buttons against the stub devices. Each test clicks through the form, then
 * reads what the stub wrote to Epson-printer.txt and Epson-drawer.txt, the device state held in
 * Form1's private dictionaries, or the log boxes. Log lines that appear later are awaited with
 * WaitFor, while file output is checked right after the click.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.PointOfService;
using Xunit;

public class FormTests : FormTestBase
{
    [Fact]
    public void StartShowsServerFromSettingsAndServesAllPrinters()
    {
        // The shipped online_settings.txt names localhost:8090, and with no printer_handle.txt
        // beside the program the form serves every printer.
        Assert.Equal("Server: localhost:8090", Find("lblHostServer").Text);
        Assert.Equal("Printer : <all>", Find("txtPrinterHandle").Text);
    }

    [Fact]
    public void PrintTextPrintsTheTextBox()
    {
        Find("txtText").Text = "Table 4";
        Click("btnPrintText");
        // Exactly one line, with a newline added and no cut marker, so printing text sends no cut.
        Assert.Equal("Table 4\n", File.ReadAllText("Epson-printer.txt"));
    }

    [Fact]
    public void PrintImageCutsOnlyWithAutoCut()
    {
        Click("btnPrintImage");
        ((CheckBox)Find("chkAutoCut")).Checked = false;
        Click("btnPrintImage");
        // Auto-cut is checked at start, so only the first image is followed by a cut; the numbers
        // 1 and 2 come from the stub counting the Epson PNGs already saved.
        Assert.Equal(new[] { "[bitmap Epson-1.png]", "-------- cut --------", "[bitmap Epson-2.png]" }, File.ReadAllLines("Epson-printer.txt"));
        Assert.True(File.Exists("Epson-2.png"));
    }

    [Fact]
    public void OpenDrawerOpensTheDrawer()
    {
        Click("btnOpenDrawer");
        Assert.Contains("drawer opened", File.ReadAllText("Epson-drawer.txt"));
        // The drawer file is written before the click returns, but the success line reaches the
        // log later.
        WaitFor(() => Find("txtLog").Text.Contains("openDrawer Success"));
    }

    [Fact]
    public void ReleaseButtonsCloseTheDevices()
    {
        Click("btnPrintText");
        Click("btnOpenDrawer");
        Click("btnReleasePrinter");
        Click("btnReleaseDrawer");
        Assert.Equal(ControlState.Closed, Device<PosPrinter>("m_Printer").State);
        Assert.Equal(ControlState.Closed, Device<CashDrawer>("m_Drawer").State);
        Click("btnPrintText");
        WaitFor(() => Find("txtLog").Text.Contains("END printText"));
        Assert.Equal("", Find("txtErrLog").Text);
        // Two lines mean the print after the release opened the closed printer again and printed
        // without an error.
        Assert.Equal(2, File.ReadAllLines("Epson-printer.txt").Length);
    }

    [Fact]
    public void DeviceButtonsOpenClaimEnableDisableAndClose()
    {
        Click("btnPrintText");
        Click("btnReleasePrinter");
        PosPrinter printer = Device<PosPrinter>("m_Printer");
        Click("btnOpen");
        Click("btnClaim");
        Click("btnEnable");
        Assert.True(printer.Claimed && printer.DeviceEnabled);
        Click("btnPrintText");
        // The print reuses the printer that the device buttons opened rather than replacing it in
        // m_Printer.
        Assert.Same(printer, Device<PosPrinter>("m_Printer"));
        Click("btnDisable");
        Assert.False(printer.DeviceEnabled);
        Click("btnClose");
        Assert.Equal(ControlState.Closed, printer.State);
        Assert.Equal(2, File.ReadAllLines("Epson-printer.txt").Length);
    }

    [Fact]
    public void ClearLogButtonsEmptyBothLogs()
    {
        Find("txtLogicalName").Text = "Nowhere";
        Click("btnPrintText");
        WaitFor(() => Find("txtErrLog").Text != "");
        Click("btnClear");
        ((TabControl)Find("tabControl1")).SelectedIndex = 2;
        Click("btnClearErrLog");
        Assert.Equal("", Find("txtLog").Text);
        Assert.Equal("", Find("txtErrLog").Text);
    }

    [Fact]
    public void UnlistedLogicalNameIsLoggedAsNotFound()
    {
        Find("txtLogicalName").Text = "Nowhere";
        Click("btnOpenDrawer");
        WaitFor(() => Find("txtErrLog").Text.Contains("Logical Device Name: Nowhere not found!"));
        Assert.Contains("Logical Device Name: Nowhere not found!", Find("txtLog").Text);
        Assert.False(File.Exists("Nowhere-drawer.txt"));
    }
}
