/*
 * Console ILogWriter: writes the prefix and line in the config's colour, then resets the colour so
 * later console output is not tinted.
 */
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Models.Log;

namespace JsonRPC.Backend.Utils;

internal class ConsoleWriter : ILogWriter
{
    public void WriteLine(Config config, string prefix, string line)
    {
        Console.ForegroundColor = config.ConsoleColor;
        Console.WriteLine($"{prefix} {line}");
        Console.ResetColor();
    }
}
