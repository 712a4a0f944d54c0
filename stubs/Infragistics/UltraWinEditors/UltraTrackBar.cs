// Stand-in for the Infragistics control UltraTrackBar (namespace Infragistics.Win.UltraWinEditors):
// a track bar whose range is MinValue..MaxValue. Written from the callers in this project; only
// the members they use.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// A horizontal track bar. Setting <see cref="TrackBar.Value"/> from code raises
    /// <see cref="TrackBar.ValueChanged"/> as a drag does. Begin/EndInit come from
    /// <see cref="TrackBar"/>'s <see cref="System.ComponentModel.ISupportInitialize"/>.
    /// </summary>
    public class UltraTrackBar : TrackBar
    {
        public UltraTrackBar()
        {
            TickStyle = TickStyle.BottomRight;
            Width = 200;
        }

        /// <summary>
        /// The value at the left end.
        /// </summary>
        public int MinValue
        {
            get { return Minimum; }
            set { Minimum = value; }
        }

        /// <summary>
        /// The value at the right end.
        /// </summary>
        public int MaxValue
        {
            get { return Maximum; }
            set { Maximum = value; }
        }
    }
}
