// What RestoreLib's caller, a native restore program, does with it, through its public calls:
// crawl an HDL-GT appliance, save the settings to a data file, check and load the file back.
//
//   mono RestoreExample.exe <host:port> <admin name> <admin password> <version list> [lock password]
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using RestoreLib;
using RestoreLib.Xml;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 4)
        {
            Console.Error.WriteLine("usage: RestoreExample.exe <host:port> <admin name> <admin password> <version list> [lock password]");
            return 2;
        }
        string lockPassword = args.Length > 4 ? args[4] : "";
        string file = Path.Combine(Path.GetTempPath(), "restore-example.dat");
        IntPtr cancel = CRestoreLib.CreateEvent(IntPtr.Zero, true, false, null);
        int exit = 1;

        CrawlProgress progress = (value, cfunc, data) => Console.WriteLine("progress " + value);
        CrawlFinish finish = (result, model, cfunc, data) =>
        {
            Console.WriteLine("result " + result);
            if (result == 0 && CFileUtil.saveFile(file, lockPassword, model))
            {
                Console.WriteLine("saved " + file + ", password-locked: " + CRestoreLib.CheckPasswdLockedFile(file));
                CXmlZalnetec loaded = null;
                int loadResult = CFileUtil.loadFile(file, ref loaded);
                Console.WriteLine("loaded: " + loadResult);
                if (loadResult == 0)
                {
                    new XmlSerializer(typeof(CXmlZalnetec)).Serialize(Console.Out, loaded);
                    Console.WriteLine();
                    exit = 0;
                }
            }
            Application.ExitThread();
        };

        // The crawl is asked for from inside the running message loop, as the caller does.
        Timer start = new Timer { Interval = 1 };
        start.Tick += delegate
        {
            start.Dispose();
            if (!CRestoreLib.CrawlNasCgi(0, args[3], args[0], args[1], args[2], progress, finish, IntPtr.Zero, cancel))
                Application.ExitThread();
        };
        start.Start();
        Application.Run();
        return exit;
    }
}
