/*
 * Drives ScheduleTaskHelper.exe as a child process for each case and checks the text files that
 * the file-backed TaskScheduler library writes, one line each for the principal, the settings,
 * every trigger and every action. Each test instance gets a new folder named with a GUID, passes
 * it to the child through TASK_SCHEDULER_FOLDER and deletes it in Dispose, so no case sees another
 * case's tasks. Run returns the child's exit code. TaskFile and ReadTask map a task name to its
 * file and give null when no task is registered.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Runs the built ScheduleTaskHelper.exe as TortaLix does, with the Task Scheduler stand-in's
    /// folder set to a folder of the test's own, and reads the tasks that the stand-in kept there.
    /// </summary>
    public class ScheduleTaskHelperTests : IDisposable
    {
        /// <summary>
        /// The task name shared by the schedule, next-month and delete cases.
        /// </summary>
        private const string Monitor = "BRIVERIA UI Improvement Monitor Fixed Time";
        /// <summary>
        /// xUnit creates a new instance for each test case, so every case gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tasks-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The folder exists only once a task has been written, so the check keeps Dispose from
            // throwing in cases that registered nothing.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private int Run(string arguments)
        {
            // The helper is looked up next to the test assembly, so it must be copied into the
            // test output.
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScheduleTaskHelper.exe"), arguments);
            // EnvironmentVariables only reach the child when UseShellExecute is false.
            start.UseShellExecute = false;
            start.EnvironmentVariables["TASK_SCHEDULER_FOLDER"] = folder;
            using (Process process = Process.Start(start))
            {
                // ExitCode throws until the process has exited, so the wait has to come first.
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private string TaskFile(string name) => Path.Combine(folder, "BRIVERIA", name);

        /// <summary>
        /// Returns null when the file is absent, which tells "no task" apart from a task with empty
        /// text.
        /// </summary>
        private string ReadTask(string name) => File.Exists(TaskFile(name)) ? File.ReadAllText(TaskFile(name)) : null;

        /// <summary>
        /// Each row gives a job flag and what it should produce: the logon delay, the action
        /// arguments and the network setting. For example, -c gives a 5-minute delay, passes "-c "
        /// on to the action and requires a network.
        /// </summary>
        [Theory]
        [InlineData("-L", "Delay=00:01:00", "Arguments= ", "RunOnlyIfNetworkAvailable=False")]
        [InlineData("-c", "Delay=00:05:00", "Arguments=-c ", "RunOnlyIfNetworkAvailable=True")]
        [InlineData("-N", "Delay=00:01:00", "Arguments= ", "RunOnlyIfNetworkAvailable=True")]
        public void LogonJobsRegisterALogonTaskForTheUsersGroup(string job, string delay, string arguments, string network)
        {
            Assert.Equal(0, Run(job + " \"Logon Task\" /opt/app/App.exe"));

            string task = ReadTask("Logon Task");
            Assert.Contains("Principal: GroupId=Users RunLevel=Highest", task);
            Assert.Contains("Settings: " + network, task);
            // A StartBoundary of 0001-01-01T00:00:00 means the logon trigger kept the default
            // DateTime, so no start time was set.
            Assert.Contains("Trigger: LogonTrigger StartBoundary=0001-01-01T00:00:00 " + delay, task);
            Assert.Contains("Action: Path=/opt/app/App.exe " + arguments, task);
        }

        [Theory]
        [InlineData("-L")]
        [InlineData("-C")]
        [InlineData("-n")]
        public void LogonJobsLeaveAPresentTaskAsItWas(string job)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TaskFile("Logon Task")));
            // The seeded text is not in the file format; finding it unchanged after the run shows
            // nothing was registered over the existing task.
            File.WriteAllText(TaskFile("Logon Task"), "registered before");

            Assert.Equal(0, Run(job + " \"Logon Task\" /opt/app/Other.exe"));
            Assert.Equal("registered before", ReadTask("Logon Task"));
        }

        [Fact]
        public void FailedUploadScheduleRunsDailyAndAtLogon()
        {
            // The quoted flag checks that quotes are stripped. The expected lines pair 1 with
            // DaysInterval=1 and 5 with a 5-minute logon delay, and this logon trigger gets a real
            // start time, unlike the ones from the logon jobs.
            Assert.Equal(0, Run("\"-s\" \"" + Monitor + "\" \"/opt/app/TortaLix.exe\" 1 5"));

            string task = ReadTask(Monitor);
            Assert.Contains("Settings: RunOnlyIfNetworkAvailable=True", task);
            Assert.Contains("Trigger: DailyTrigger StartBoundary=0001-01-01T00:00:00 DaysInterval=1", task);
            Assert.Matches(@"Trigger: LogonTrigger StartBoundary=\d{4}-\d\d-\d\dT[\d:]{8} Delay=00:05:00", task);
            Assert.Contains("Action: Path=/opt/app/TortaLix.exe Arguments= ", task);
        }

        [Fact]
        public void NextMonthScheduleReplacesTheTaskWithOneRunAtThreeOnTheFirst()
        {
            Assert.Equal(0, Run("\"-s\" \"" + Monitor + "\" \"/opt/app/TortaLix.exe\" 1 5"));
            // -m with 2027 1 must rewrite the whole file. The line ending straight after 03:00:00
            // shows the TimeTrigger has no extra fields, and the missing DailyTrigger shows the
            // earlier triggers were dropped.
            Assert.Equal(0, Run("\"-m\" \"" + Monitor + "\" \"/opt/app/TortaLix.exe\" 2027 1"));

            string task = ReadTask(Monitor);
            Assert.Contains("Settings: RunOnlyIfNetworkAvailable=True", task);
            Assert.Contains("Trigger: TimeTrigger StartBoundary=2027-01-01T03:00:00" + Environment.NewLine, task);
            Assert.DoesNotContain("DailyTrigger", task);
            Assert.Contains("Action: Path=/opt/app/TortaLix.exe Arguments= ", task);
        }

        [Fact]
        public void DeleteRemovesThePresentTask()
        {
            // -N registers the task first so -d has something to remove.
            Assert.Equal(0, Run("-N \"" + Monitor + "\" /opt/app/TortaLix.exe"));
            Assert.Equal(0, Run("\"-d\" \"" + Monitor + "\""));

            Assert.Null(ReadTask(Monitor));
        }

        [Theory]
        [InlineData("-S \"Bad Task\" /opt/app/App.exe daily 5")]
        [InlineData("-L \"Bad Task\"")]
        public void BadArgumentExitsWithMinusOneAndRegistersNothing(string arguments)
        {
            // The helper's -1 exit code arrives here as 255, where the exit status keeps only its
            // low 8 bits. The cases are a non-number where a number is expected, and -L with no
            // executable path.
            Assert.Equal(255, Run(arguments));
            Assert.Null(ReadTask("Bad Task"));
        }
    }
}
