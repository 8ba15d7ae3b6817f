/*
 * Appends messages to log.txt, filtered by a global minimum level.
 */
using System.IO;

public enum LogLevel : int
{
    FullDebug = 1,
    NormalOperation = 10
}
public static class Sc2EditorLogger
{
    static int _level = (int)LogLevel.FullDebug;
    public static int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }
    public static void LogMessage(string Message, LogLevel LLevel)
    {
        LogMessage(Message, (int)LLevel);
    }
    public static void LogMessage(string Message, int LLevel)
    {
        // Writes when the message level is at least _level; at the default of 1 all pass, while
        // Level = 10 drops FullDebug.
        if (_level <= LLevel)
        {
            using (TextWriter tw = new StreamWriter(new FileStream("log.txt", FileMode.Append)))
            {
                tw.WriteLine(Message);
            }
        }
    }
}
