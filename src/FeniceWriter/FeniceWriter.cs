using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using FeniceUtility.EntityClasses;

namespace FeniceWriter
{
    /// <summary>
    /// Writes Fenice data to a plain text file from which a machine operator reads which macros
    /// each piece needs.
    /// </summary>
    /// <remarks>
    /// <para>One record a line, lines ending in CR LF, numbers with a full stop. For each piece,
    /// in order:</para>
    /// <list type="number">
    /// <item>"PIECE n", n counting the pieces from 1;</item>
    /// <item>"CONTRACT c" and "MARK m", the two codes given to the writer;</item>
    /// <item>when <see cref="FeniceOutputOptions.OutputMacros"/> is on, a line per macro:
    /// "MACRO name" followed by its parameters in order, each " letter=value", e.g.
    /// "MACRO NDLW01 A=40 B=20 C=0 D=0 E=0 F=0 G=0 H=0";</item>
    /// <item>"END PIECE".</item>
    /// </list>
    /// </remarks>
    public class FeniceWriter
    {
        #region Data

        private readonly FeniceData mData;
        private readonly string mContract;
        private readonly string mMark;
        private readonly FeniceOutputOptions mOptions;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a writer of the given pieces, each written with the same contract and mark
        /// codes. Null options write the default set.
        /// </summary>
        public FeniceWriter(FeniceData data, string contract, string mark, FeniceOutputOptions options)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            mData = data;
            mContract = contract ?? string.Empty;
            mMark = mark ?? string.Empty;
            mOptions = options ?? new FeniceOutputOptions();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the file, replacing any file of that name.
        /// </summary>
        public void Output(string filename)
        {
            StringBuilder text = new StringBuilder();
            int pieceNumber = 0;
            foreach (FenicePiece piece in mData.Pieces)
            {
                pieceNumber++;
                AppendLine(text, "PIECE " + pieceNumber.ToString(CultureInfo.InvariantCulture));
                AppendLine(text, "CONTRACT " + mContract);
                AppendLine(text, "MARK " + mMark);
                if (mOptions.OutputMacros)
                {
                    foreach (FeniceMacro macro in piece.Macros)
                    {
                        AppendLine(text, MacroLine(macro));
                    }
                }
                AppendLine(text, "END PIECE");
            }
            File.WriteAllText(filename, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// The line of a macro: its name, then each parameter as letter=value.
        /// </summary>
        private static string MacroLine(FeniceMacro macro)
        {
            StringBuilder line = new StringBuilder("MACRO ");
            line.Append(macro._MacroName);
            foreach (KeyValuePair<string, double> parameter in macro._NumericParameters)
            {
                line.Append(' ');
                line.Append(parameter.Key);
                line.Append('=');
                line.Append(FormatNumber(parameter.Value));
            }
            return line.ToString();
        }

        /// <summary>
        /// A value to six decimals at most, without trailing zeros or exponent, and never "-0".
        /// Example: 12.5 gives "12.5", -0.0000001 gives "0".
        /// </summary>
        private static string FormatNumber(double value)
        {
            double rounded = Math.Round(value, 6);
            if (rounded == 0)
            {
                rounded = 0;
            }
            return rounded.ToString("0.######", CultureInfo.InvariantCulture);
        }

        private static void AppendLine(StringBuilder text, string line)
        {
            text.Append(line);
            text.Append("\r\n");
        }

        #endregion
    }
}
