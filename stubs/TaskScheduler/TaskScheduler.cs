// Stand-in for the Windows Task Scheduler service and the package TaskScheduler that wraps it,
// built in its place off Windows, with only the members that ScheduleTaskHelper uses. Each
// registered task is kept as a readable text file, one line for its principal, its settings,
// each trigger and each action, at <folder>/<task path>: the folder is named by the environment
// variable TASK_SCHEDULER_FOLDER, else it is TaskScheduler under the local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskRunLevel { LUA, Highest }

    public sealed class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder();

        public TaskDefinition NewTask() => new TaskDefinition();

        public Task GetTask(string taskPath) => File.Exists(FileOf(taskPath)) ? new Task() : null;

        public void Dispose() { }

        internal static string FileOf(string taskPath)
        {
            string folder = Environment.GetEnvironmentVariable("TASK_SCHEDULER_FOLDER")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler");
            return Path.Combine(folder, taskPath.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
        }
    }

    public sealed class TaskFolder
    {
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            string file = TaskService.FileOf(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, definition.ToString());
            return new Task();
        }

        public void DeleteTask(string path) => File.Delete(TaskService.FileOf(path));
    }

    public sealed class Task { }

    public sealed class TaskDefinition
    {
        public TaskPrincipal Principal { get; } = new TaskPrincipal();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public List<ExecAction> Actions { get; } = new List<ExecAction>();
        public TaskSettings Settings { get; } = new TaskSettings();

        /// <summary>The text that the task's file keeps.</summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Principal: GroupId=" + Principal.GroupId + " RunLevel=" + Principal.RunLevel);
            text.AppendLine("Settings: RunOnlyIfNetworkAvailable=" + Settings.RunOnlyIfNetworkAvailable);
            foreach (Trigger trigger in Triggers) text.AppendLine("Trigger: " + trigger);
            foreach (ExecAction action in Actions) text.AppendLine("Action: " + action);
            return text.ToString();
        }
    }

    public sealed class TaskPrincipal
    {
        public string GroupId { get; set; }
        public TaskRunLevel RunLevel { get; set; }
    }

    public sealed class TaskSettings
    {
        public bool RunOnlyIfNetworkAvailable { get; set; }
    }

    public abstract class Trigger
    {
        public DateTime StartBoundary { get; set; }

        public override string ToString() => GetType().Name + " StartBoundary=" + StartBoundary.ToString("s");
    }

    public sealed class LogonTrigger : Trigger
    {
        public TimeSpan Delay { get; set; }

        public override string ToString() => base.ToString() + " Delay=" + Delay;
    }

    public sealed class DailyTrigger : Trigger
    {
        public short DaysInterval { get; set; } = 1;

        public override string ToString() => base.ToString() + " DaysInterval=" + DaysInterval;
    }

    public sealed class TimeTrigger : Trigger
    {
        public TimeTrigger(DateTime startBoundary) { StartBoundary = startBoundary; }
    }

    public sealed class ExecAction
    {
        private readonly string path, arguments, workingDirectory;

        public ExecAction(string path, string arguments, string workingDirectory)
        {
            this.path = path;
            this.arguments = arguments;
            this.workingDirectory = workingDirectory;
        }

        public override string ToString() => "Path=" + path + " Arguments=" + arguments + " WorkingDirectory=" + workingDirectory;
    }
}
