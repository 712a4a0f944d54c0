/*
 * Models a pitch pattern as a list of (count, hole-centre spacing) pairs that is read from and
 * written back to a text form separated by the culture's list separator. The PitchList string
 * constructor splits the text and turns each entry into a Pitch. The ToString overloads rebuild
 * the same form, always with an explicit count.
 */
using System;
using System.Text;
using System.Collections.Generic;
using TALLENEX.Shared.Utility;
using System.Globalization;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam
{
    public class Pitch
    {
        private int mNumber;
        /// <summary>
        /// The spacing is held as a double and converted to and from Length with explicit casts in
        /// the constructor and in HoleCentresSpacing.
        /// </summary>
        private double mHoleCentreSpacing;

        public Pitch(int number, Length spacing)
        {
            mNumber = number;
            mHoleCentreSpacing = (double)spacing;
        }

        public int Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }

        public Length HoleCentresSpacing
        {
            get { return (Length)mHoleCentreSpacing; }
            set { mHoleCentreSpacing = (double)value; }
        }
    }

    /// <summary>
    /// Pitches.
    /// The pattern of pitches is specified by a list of entries in the format
    ///    "n @ pitch"
    /// e.g.
    ///    1@90mm,3@65 mm,2@90mm,4@65mm
    /// which produces a specific pattern of pitches. An entry without "@" is a single pitch.
    /// </summary>
    public class PitchList : List<Pitch>
    {
        public PitchList() : base() {}
        public PitchList(string pitches, System.ComponentModel.ITypeDescriptorContext context) {
            string[] parts = null;
            // Only the first character of the culture's list separator is used, for example ','
            // for en-US, and blank entries are dropped by the split.
            char[] separator = new char[] { CultureInfo.CurrentCulture.TextInfo.ListSeparator[0] };
            parts = pitches.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            // Now parse each set of pitches
            bool success = true;
            for (int i=0; i<parts.Length; i++) {
                string pitchDesc = parts[i];
                int atIndex = pitchDesc.IndexOf('@');
                if (atIndex >= 0) {
                    int number;
                    // Parse the pitch and the spacing
                    success = int.TryParse(pitchDesc.Substring(0, atIndex), out number);
                    if (success) {
                        Length spacing;
                        bool wasParsed = Length.TryParse(pitchDesc.Substring(atIndex + 1), context.Instance as IUnitsProvider, out spacing);
                        if (!wasParsed) {
                            success = false;
                            // Returning here stops parsing at the first bad entry, and pitches
                            // added for earlier entries stay in the list.
                            return;
                        }

                        Pitch pitch = new Pitch(number, spacing);
                        Add(pitch);
                    }
                    else {
                        success = false;
                        return;
                    }
                }
                else {
                    Length spacing;
                    bool wasParsed = Length.TryParse(pitchDesc, context.Instance as IUnitsProvider, out spacing);
                    if (!wasParsed) {
                        success = false;
                        return;
                    }
                    // An entry without '@', such as '65mm', becomes a single pitch with count 1.
                    int number = 1;
                    Pitch pitch = new Pitch(number, spacing);
                    Add(pitch);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < Count; i++) {
                if (i > 0) sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                // Each entry is written as 'n@spacing' even when n is 1, so the text parses back
                // to the same counts.
                sb.Append(this[i].Number.ToString() + "@" + this[i].HoleCentresSpacing.ToString());
            }

            return sb.ToString();
        }

        public string ToString(IUnitsProvider unitsProvider)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < Count; i++) {
                if (i > 0) sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                // The spacing is formatted through the given units provider, falling back to the
                // parameterless Length.ToString when the provider is null.
                string s = (unitsProvider == null) ? this[i].HoleCentresSpacing.ToString() : this[i].HoleCentresSpacing.ToString(unitsProvider);
                sb.Append(this[i].Number.ToString() + "@" + s);
            }

            return sb.ToString();
        }
    }
}
