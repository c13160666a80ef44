namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// What the startup sequence does once the main window has closed. None ends the program;
    /// WipeAndSwap (another database was chosen) and Skip (change database or crew) start again
    /// from the splash and login; Quit leaves the message loop at once.
    /// </summary>
    public enum RestartMode { None, WipeAndSwap, Skip, Quit }
}
