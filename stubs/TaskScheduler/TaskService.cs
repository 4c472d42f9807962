// Stand-in for Microsoft.Win32.TaskScheduler (the TaskScheduler package) where the Windows Task
// Scheduler is missing (Mono): only the members the Connector Service Monitor calls. A registered
// task is not run; it is recorded as ScheduledTasks/<name>.txt in the program's folder, and
// registering the same name again replaces it, as the Task Scheduler does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScheduledTasks"));

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        private readonly string _directory;

        internal TaskFolder(string directory)
        {
            _directory = directory;
        }

        public void RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            Directory.CreateDirectory(_directory);
            var lines = new[] { "Name: " + path, "Description: " + definition.RegistrationInfo.Description }
                .Concat(definition.Triggers.Select(t => "Trigger: " + t))
                .Concat(definition.Actions.Select(a => "Action: " + a));
            File.WriteAllLines(Path.Combine(_directory, path + ".txt"), lines);
        }
    }

    public class TaskDefinition
    {
        public TaskRegistrationInfo RegistrationInfo { get; } = new TaskRegistrationInfo();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public List<Action> Actions { get; } = new List<Action>();
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public abstract class Trigger
    {
        public DateTime StartBoundary { get; set; } = DateTime.Now;
        public RepetitionPattern Repetition { get; } = new RepetitionPattern();
    }

    public class RepetitionPattern
    {
        public TimeSpan Interval { get; set; }
    }

    /// <summary>Fires once at StartBoundary, then every Repetition.Interval when one is set.</summary>
    public class TimeTrigger : Trigger
    {
        public override string ToString()
        {
            return $"at {StartBoundary:s}" + (Repetition.Interval > TimeSpan.Zero ? $", every {Repetition.Interval}" : "");
        }
    }

    public abstract class Action
    {
    }

    public class ExecAction : Action
    {
        public ExecAction(string path, string arguments = null, string workingDirectory = null)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }

        public override string ToString()
        {
            return $"{Path} {Arguments}" + (WorkingDirectory != null ? $" (in {WorkingDirectory})" : "");
        }
    }
}
