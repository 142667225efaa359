using System;
using System.Windows.Forms;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Shows the wait cursor while it lives (use with "using"); restores the previous cursor.
    /// </summary>
    public sealed class WaitStateIndicator : IDisposable
    {
        private readonly Cursor previousCursor;

        public WaitStateIndicator()
        {
            previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = previousCursor;
        }
    }
}
