// Stand-in for the Infragistics class Office2007ColorTable: the application-wide choice of the
// Office 2007 colour scheme, with an event when it changes. Written from the callers in this
// project; only the members they use.
using System;

namespace Infragistics.Win
{
    /// <summary>
    /// Holds the colour scheme every control of the application draws with.
    /// </summary>
    public static class Office2007ColorTable
    {
        private static Office2007ColorScheme sColorScheme = Office2007ColorScheme.Default;

        /// <summary>
        /// Raised after <see cref="ColorScheme"/> changes; the sender is null.
        /// </summary>
        public static event EventHandler ColorSchemeChanged;

        /// <summary>
        /// The scheme in use; setting another one raises <see cref="ColorSchemeChanged"/>.
        /// </summary>
        public static Office2007ColorScheme ColorScheme
        {
            get { return sColorScheme; }
            set
            {
                if (sColorScheme != value)
                {
                    sColorScheme = value;
                    EventHandler handler = ColorSchemeChanged;
                    if (handler != null)
                    {
                        handler(null, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
