using UnityEngine;
using WELVIZO;

// Does the host's part: the first argument is the game's data folder. The log file goes to
// Logs/ beside it.
Application.dataPath = args[0];

ConsoleLog.Print("Game started");
ConsoleLog.PrintWarning("Low on memory");
ConsoleLog.PrintError("Could not save the game", LogMessageType.SERIOUS);
