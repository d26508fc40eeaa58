/*
 * Sends log messages to two places: a per-run text file in a Logs folder next to the data path,
 * and the Unity console at a chosen severity. Each Print call defaults the message type to general
 * and forces a stack trace for serious and warning types. Outside the editor it always writes the
 * file; inside the editor it writes only when EditorEnabled is set. The file name is kept in
 * static state, so every message in one process goes to the same file. LogMessageType supplies the
 * prefix and colour that both outputs use.
 */
using UnityEngine;
using System.IO;
using System;

namespace WELVIZO
{
    /// <summary>
    /// Picks which console call Print makes: Debug.Log, Debug.LogWarning or Debug.LogError.
    /// </summary>
    public enum OutputType
    {
        Normal,
        Warning,
        Error
    }


    public static class ConsoleLog
    {
        private static string LogFolerName = "";
        /// <summary>
        /// An empty value means no file name has been built yet; once set, it stays for the life of
        /// the process.
        /// </summary>
        private static string LogName = "";

        /// <summary>
        /// When false, editor sessions write no file and use the plain console format; builds
        /// ignore this flag for file writing.
        /// </summary>
        public static bool EditorEnabled = false;

       
        /// <summary>
        /// Error severity affects only the console call; a stack trace is still added only on
        /// request or for serious and warning types.
        /// </summary>
        public static void PrintError(object message, LogMessageType logType = null, bool isIncludingStackTrack = false)
        {
            Print(message, logType, isIncludingStackTrack, OutputType.Error);
        }


        public static void PrintWarning(object message, LogMessageType logType = null, bool isIncludingStackTrack = false)
        {
            Print(message, logType, isIncludingStackTrack, OutputType.Warning);
        }


        public static void Print(object message, LogMessageType logType = null, bool isIncludingStackTrack = false, OutputType outputType = OutputType.Normal)
        {
            if (logType == null)
                logType = LogMessageType.GENERAL;

            // Types are matched by prefix text, not by reference, so any type sharing those
            // prefixes also gets a trace.
            if (logType.GetPrefix() == LogMessageType.SERIOUS.GetPrefix() || logType.GetPrefix() == LogMessageType.WARNING.GetPrefix())
                isIncludingStackTrack = true;

            // Parsed as (editor and enabled) or not editor, because && binds tighter than ||.
            if (Application.isEditor && EditorEnabled || !Application.isEditor)
            {
                if (isIncludingStackTrack)
                {
                    // The trace is captured inside Print, so its top frames are the logging calls
                    // themselves.
                    LogToFile(logType.ErrorPrefix(false) + message + Environment.NewLine + Environment.StackTrace);
                }
                else
                {
                    LogToFile(logType.ErrorPrefix(false) + message);
                }
            }

            // ErrorPrefix() opens a colour tag without closing it; the "</color>" after it ends
            // that tag before the message.
            if (Application.isEditor && EditorEnabled)
            {
                if (outputType == OutputType.Error)
                {
                    Debug.LogError("<color=red>Writing log File From Editor: </color>" + logType.ErrorPrefix() + "</color>" + message);
                }
                else if (outputType == OutputType.Warning)
                {
                    Debug.LogWarning("<color=red>Writing log File From Editor: </color>" + logType.ErrorPrefix() + "</color>" + message);
                }
                else
                {
                    Debug.Log("<color=red>Writing log File From Editor: </color>" + logType.ErrorPrefix() + "</color>" + message);
                }
            }
            else
            {
                if (outputType == OutputType.Error)
                {
                    Debug.LogError(logType.ErrorPrefix() + "</color>" + message);
                }
                else if (outputType == OutputType.Warning)
                {
                    Debug.LogWarning(logType.ErrorPrefix() + "</color>" + message);
                }
                else
                {
                    Debug.Log(logType.ErrorPrefix() + "</color>" + message);
                }
            }
        }


        /// <summary>
        /// With no type given, the message is logged as general at normal severity.
        /// </summary>
        public static void Print(object message)
        {
            Print(message, null, false, OutputType.Normal);
        }


        public static void Print(object message, bool isIncludingStackTrack)
        {
            Print(message, null, isIncludingStackTrack, OutputType.Normal);
        }


        /// <summary>
        /// Opens, appends to and closes the file on every call; any IO exception reaches the caller
        /// of Print.
        /// </summary>
        private static void LogToFile(string logToPrint)
        {
            LogFolerName = Application.dataPath + "/../Logs/";

            // Seconds since startup, subtracted from now to get the start time: at 14:30:10 with
            // 70 s elapsed, the start is 14:29:00.
            float timeSinceStartup = Time.realtimeSinceStartup;

            // The name is built once, on the first message, from the moment the game started, so
            // messages from one run share a file name. Each line is stamped with the current time.
            DateTime timeStarted = DateTime.Now.AddSeconds(-timeSinceStartup);
            DateTime timeNow = DateTime.Now;

            if (LogName == "")
            {
                // Date and time parts are not zero-padded, so minute 7 is written as "7".
                LogName = Application.productName + "_"
                                                  + Application.companyName + "__"
                                                  + timeStarted.Day + "-" + timeStarted.Month + "-" + timeStarted.Year
                                                  + "__"
                                                  + timeStarted.Hour + "-" + timeStarted.Minute + "-" + timeStarted.Second
                                                  + ".log";
            }

            // Fields are not padded either, so 9 ms shows as ":9" and sorts badly as text.
            string timeStamp = "[" + timeNow.Year + "."
                                    + timeNow.Month + "."
                                    + timeNow.Day + " :: "
                                    + timeNow.Hour + "."
                                    + timeNow.Minute + "."
                                    + timeNow.Second + ":" + timeNow.Millisecond + "] ";

            if (!Directory.Exists(LogFolerName))
            {
                Directory.CreateDirectory(LogFolerName);
            }
            // Passing true appends to the file rather than overwriting it, so lines from earlier
            // calls stay.
            StreamWriter writeLog = new StreamWriter(LogFolerName + LogName, true);
            writeLog.WriteLine(timeStamp + logToPrint);
            writeLog.Close();
        }
    }


    /// <summary>
    /// The constructor is private, so the six static instances are the only types that exist.
    /// </summary>
    public class LogMessageType
    {
        public static readonly LogMessageType EDITOR = new LogMessageType("Editor log", "white");
        public static readonly LogMessageType NETWORKING = new LogMessageType("Networking log", "blue");
        public static readonly LogMessageType TEST = new LogMessageType("Test log", "green");
        public static readonly LogMessageType GENERAL = new LogMessageType("General log", "black");
        public static readonly LogMessageType SERIOUS = new LogMessageType("Serious log", "red");
        public static readonly LogMessageType WARNING = new LogMessageType("Warning Log", "yellow");

        private readonly string prefix;
        private readonly string colour;

        LogMessageType(string prefix, string colour)
        {
            this.prefix = prefix;
            this.colour = colour;
        }

        public string GetPrefix()
        {
            return prefix;
        }


        /// <summary>
        /// With colour, a tag is left open for the caller to close; without it, the plain form is
        /// what goes into the file.
        /// </summary>
        public string ErrorPrefix(bool withColour = true)
        {
            if (withColour)
                return "<color=" + colour + ">" + prefix + ": ";

            return prefix + ": ";
        }
    }


}//WELVIZO
