// Stand-in for cmd.exe where Windows is missing (Mono finds cmd.exe in the working directory and
// runs it): "/C command [&& command]" with the service commands that ServiceClient runs. "net start
// NAME" and "net stop NAME" change the state of an installed service, "NAME.exe install" installs
// NAME (Topshelf's install) with that exe as its path; every command is recorded and answered as
// Windows would. A command after && runs only when the one before it succeeded.
using System;
using System.IO;
using System.Linq;

namespace WindowsServiceControl
{
    public static class Cmd
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !args[0].Equals("/C", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("Only cmd /C command is available.");
                return 1;
            }

            int exitCode = 0;
            foreach (var command in string.Join(" ", args.Skip(1)).Split(new[] { "&&" }, StringSplitOptions.None).Select(c => c.Trim()))
            {
                ServiceRecord.Log(command);
                exitCode = Run(command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                if (exitCode != 0)
                    break;
            }

            return exitCode;
        }

        private static int Run(string[] words)
        {
            var services = ServiceRecord.Read();

            if (words.Length == 2 && words[1].Equals("install", StringComparison.OrdinalIgnoreCase) && words[0].EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                var name = words[0].Substring(0, words[0].Length - ".exe".Length);
                services.RemoveAll(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                services.Add(new InstalledService { Name = name, PathName = Path.GetFullPath(words[0]), State = "Stopped" });
                ServiceRecord.Write(services);
                Console.WriteLine($"The {name} service was installed.");
                return 0;
            }

            if (words.Length == 3 && words[0].Equals("net", StringComparison.OrdinalIgnoreCase))
            {
                var service = services.FirstOrDefault(s => s.Name.Equals(words[2], StringComparison.OrdinalIgnoreCase));
                if (service == null)
                {
                    Console.WriteLine("The service name is invalid.");
                    return 2;
                }

                switch (words[1].ToLowerInvariant())
                {
                    case "start" when service.State == "Running":
                        Console.WriteLine("The requested service has already been started.");
                        return 2;
                    case "stop" when service.State == "Stopped":
                        Console.WriteLine($"The {service.Name} service is not started.");
                        return 2;
                    case "start":
                    case "stop":
                        service.State = words[1].Equals("start", StringComparison.OrdinalIgnoreCase) ? "Running" : "Stopped";
                        ServiceRecord.Write(services);
                        Console.WriteLine($"The {service.Name} service was {(service.State == "Running" ? "started" : "stopped")} successfully.");
                        return 0;
                }
            }

            Console.WriteLine($"'{string.Join(" ", words)}' is not recognized as an internal or external command.");
            return 1;
        }
    }
}
