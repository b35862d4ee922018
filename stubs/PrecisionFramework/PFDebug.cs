// Replacement for PrecisionFramework's PFDebug (the UI framework): logs to the error stream.
public static class PFDebug
{
    public static void CLog(string sText)
    {
        System.Console.Error.WriteLine("[log] " + sText);
    }
}
