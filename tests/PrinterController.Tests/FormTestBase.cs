/*
 * Each test gets its own shown Form1 and drives it by clicking buttons found by name while pumping
 * the message loop. Parallel runs are off for the assembly because all tests share the working
 * folder's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrinterController;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shows Form1 as the program does, in the output folder that holds the shipped
// online_settings.txt, pos_devices.txt and bill_test.jpg, with the stand-in's files of Epson cleared.
public abstract class FormTestBase : IDisposable
{
    protected readonly Form1 form = new Form1();

    protected FormTestBase()
    {
        // Clearing these first makes the stub name the next bitmap Epson-1.png and gives each test
        // empty printer and drawer files.
        foreach (string file in Directory.GetFiles(".", "Epson-*"))
            File.Delete(file);
        form.Show();
    }

    protected Control Find(string name)
    {
        return form.Controls.Find(name, true)[0];
    }

    protected void Click(string name)
    {
        ((Button)Find(name)).PerformClick();
        Application.DoEvents();
    }

    protected void WaitFor(Func<bool> done)
    {
        // Polls for up to 90 seconds, running DoEvents so work sent to the UI thread can finish,
        // then asserts the condition one last time.
        DateTime until = DateTime.Now.AddSeconds(90);
        while (!done() && DateTime.Now < until)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Assert.True(done());
    }

    protected T Device<T>(string field)
    {
        var devices = (IDictionary<string, T>)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        return devices["Epson"];
    }

    public void Dispose()
    {
        form.Dispose();
    }
}
