// Example host: opens a window with the toolbar docked at the top, loads a definitions file when
// the control reports Onload, and prints each event of the control on a line of its own.
// Arguments: [definitions file] [toolbar id]; by default the sample beside the program.
using System;
using System.IO;
using System.Windows.Forms;
using Aras.Client.Controls;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string file = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml"));
        string toolbarId = args.Length > 1 ? args[1] : "main";

        Form form = new Form();
        form.Text = "Toolbar example";
        form.ClientSize = new System.Drawing.Size(640, 120);
        Toolbar toolbar = new Toolbar();
        toolbar.Dock = DockStyle.Top;
        toolbar.Height = 40;

        toolbar.Onload += () =>
        {
            Console.WriteLine("Onload");
            toolbar.SetImageBase(Path.GetDirectoryName(file));
            toolbar.LoadXml(file);
            toolbar.ShowToolbar(toolbarId);
        };
        toolbar.Onclick += el => Console.WriteLine("Onclick " + el.GetId());
        toolbar.OnChange += el => Console.WriteLine("OnChange " + el.GetId() + " " + ((ITComboBoxComIncoming)el).GetSelectedItem());
        toolbar.OnDropDownItemClick += id => Console.WriteLine("OnDropDownItemClick " + id);

        form.Controls.Add(toolbar);
        Application.Run(form);
    }
}
