// Stand-in for the Windows service control manager: the installed services, kept as lines
// "name<TAB>path<TAB>state" in services.txt in the folder of the program (cmd.exe and the programs
// beside it share it), and every command run, one line each, in service-control.log there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WindowsServiceControl
{
    public class InstalledService
    {
        public string Name { get; set; }
        public string PathName { get; set; }
        public string State { get; set; }
    }

    public static class ServiceRecord
    {
        private static string Folder => AppDomain.CurrentDomain.BaseDirectory;
        private static string ServicesFile => Path.Combine(Folder, "services.txt");

        public static List<InstalledService> Read()
        {
            if (!File.Exists(ServicesFile))
                return new List<InstalledService>();

            return File.ReadAllLines(ServicesFile).Select(l => l.Split('\t')).Where(f => f.Length == 3)
                .Select(f => new InstalledService { Name = f[0], PathName = f[1], State = f[2] }).ToList();
        }

        public static void Write(List<InstalledService> services)
        {
            File.WriteAllLines(ServicesFile, services.Select(s => $"{s.Name}\t{s.PathName}\t{s.State}"));
        }

        public static void Log(string command)
        {
            File.AppendAllText(Path.Combine(Folder, "service-control.log"), $"{DateTime.Now:s} {command}{Environment.NewLine}");
        }
    }
}
