/*
 * Tests ConsoleLog by capturing Console output in a StringWriter and pointing Application.dataPath
 * at a fresh temp folder, so log files land in a Logs folder beside it. The constructor resets the
 * Application values and ConsoleLog.EditorEnabled before each test, and Dispose restores standard
 * output and deletes the temp folder. Helpers split the captured console text into lines, read the
 * one file a single log call creates, and parse a file line's timestamp.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace WELVIZO.Tests
{
    // One class, since ConsoleLog's state is static: xunit runs its tests one after another.
    public class ConsoleLogTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance per test, so each test gets its own empty temp root.
        /// </summary>
        private readonly string root = Directory.CreateTempSubdirectory().FullName;
        private readonly string logs;
        private readonly StringWriter console = new StringWriter();
        /// <summary>
        /// Saved before the constructor replaces Console.Out, so Dispose can put it back.
        /// </summary>
        private readonly TextWriter standardOutput = Console.Out;

        public ConsoleLogTests()
        {
            logs = Path.Combine(root, "Logs");
            Application.dataPath = Path.Combine(root, "Game_Data");
            Application.productName = "Game";
            Application.companyName = "Studio";
            Application.isEditor = false;
            ConsoleLog.EditorEnabled = false;
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(standardOutput);
            Directory.Delete(root, true);
        }

        private string[] ConsoleLines()
        {
            return console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        private string LoggedToFile(Action log)
        {
            // Clearing Logs first means Assert.Single sees only the file this call makes; it fails
            // on zero or several files.
            if (Directory.Exists(logs))
                Directory.Delete(logs, true);
            log();
            return File.ReadAllText(Assert.Single(Directory.GetFiles(logs)));
        }

        private static DateTime Stamp(string line, string text)
        {
            Assert.EndsWith("] " + text, line);
            // "[Y.M.D :: H.M.S:ms] ", no part zero-padded.
            int[] p = Array.ConvertAll(line.Substring(1, line.IndexOf(']') - 1).Split(new[] { '.', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
            // Splitting on '.', ' ' and ':' with empty entries removed drops the "::" separator,
            // leaving seven numbers: year, month, day, hour, minute, second, millisecond.
            return new DateTime(p[0], p[1], p[2], p[3], p[4], p[5], p[6]);
        }

        [Fact]
        public void PrintInAPlayerWritesConsoleAndAppendsToTheRunsFile()
        {
            // One millisecond back, so a stamp taken in the same millisecond still falls inside
            // the range.
            DateTime before = DateTime.Now.AddMilliseconds(-1);
            ConsoleLog.Print("first");
            // The run's start is worked out as now minus realtimeSinceStartup, the same moment the
            // file name is expected to carry.
            DateTime started = DateTime.Now.AddSeconds(-Time.realtimeSinceStartup);

            Assert.Equal(new[] { "<color=black>General log: </color>first" }, ConsoleLines());
            string file = Assert.Single(Directory.GetFiles(logs));
            Assert.Equal("Game_Studio__" + started.Day + "-" + started.Month + "-" + started.Year + "__"
                         + started.Hour + "-" + started.Minute + "-" + started.Second + ".log", Path.GetFileName(file));

            // Waiting over a second forces a later stamp while the run's file name stays the same,
            // so the second line must append to the first file.
            Thread.Sleep(1100);
            ConsoleLog.Print("second");
            DateTime after = DateTime.Now;

            Assert.Equal(file, Assert.Single(Directory.GetFiles(logs)));
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            DateTime firstStamp = Stamp(lines[0], "General log: first");
            DateTime secondStamp = Stamp(lines[1], "General log: second");
            Assert.InRange(firstStamp, before, after);
            Assert.InRange(secondStamp, firstStamp.AddSeconds(1), after);
        }

        [Fact]
        public void WarningsAndErrorsReachTheirConsoleLevelsBehindTheColouredPrefix()
        {
            ConsoleLog.PrintWarning("careful", LogMessageType.NETWORKING);
            ConsoleLog.PrintError("broken", LogMessageType.TEST);

            Assert.Equal(new[] { "[Warning] <color=blue>Networking log: </color>careful", "[Error] <color=green>Test log: </color>broken" }, ConsoleLines());
        }

        [Fact]
        public void StackTraceIsAddedForSeriousAndWarningTypesOrWhenAsked()
        {
            const string trace = "WELVIZO.ConsoleLog.Print";
            Assert.Contains(trace, LoggedToFile(() => ConsoleLog.Print("a", LogMessageType.SERIOUS)));
            Assert.Contains(trace, LoggedToFile(() => ConsoleLog.PrintError("b", LogMessageType.WARNING)));
            // An EDITOR message with no trace flag gets no stack trace.
            Assert.DoesNotContain(trace, LoggedToFile(() => ConsoleLog.Print("c", LogMessageType.EDITOR)));
            Assert.Contains(trace, LoggedToFile(() => ConsoleLog.Print("d", true)));
        }

        [Fact]
        public void EditorWritesTheFileOnlyWhenEnabledAndMarksTheConsole()
        {
            // In the editor with EditorEnabled still false, the message reaches the console but no
            // Logs folder is created.
            Application.isEditor = true;
            ConsoleLog.Print("hidden");
            Assert.False(Directory.Exists(logs));

            ConsoleLog.EditorEnabled = true;
            ConsoleLog.Print("shown");
            Assert.EndsWith("] General log: shown" + Environment.NewLine, File.ReadAllText(Assert.Single(Directory.GetFiles(logs))));
            // Only the line that was also written to the file carries the red editor prefix on the
            // console.
            Assert.Equal(new[] { "<color=black>General log: </color>hidden", "<color=red>Writing log File From Editor: </color><color=black>General log: </color>shown" }, ConsoleLines());
        }
    }
}
