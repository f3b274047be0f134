using System;

namespace ValviNia.UI.Windows
{
    /// <summary>
    /// The buttons an InfoWindow shows; Accept | Cancel shows both.
    /// </summary>
    [Flags]
    public enum DialogButtons
    {
        Accept = 1,
        Cancel = 2
    }
}
