// Stand-in for the game's core library, which these machines lack: the chat's focus, which the
// host sets, and the game's log, one line a message with its level, on standard error.
using System;

namespace BattleRight.Core
{
    public static class GameChat
    {
        public static bool ChatIsFocused { get; set; }
    }
}

namespace BattleRight.Helper
{
    public static class Logs
    {
        public static void Debug(string message) => Console.Error.WriteLine($"[Debug] {message}");

        public static void Info(string message) => Console.Error.WriteLine($"[Info] {message}");

        public static void Error(string message) => Console.Error.WriteLine($"[Error] {message}");

        public static void Log(Exception exception) => Error(exception.ToString());
    }
}
