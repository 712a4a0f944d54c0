// The usings stand outside the namespace as in PieceView.3.cs, so that FeniceWriter.FeniceWriter
// names the class in the namespace of the same name here as it does there.
using System.Globalization;
using System.IO;
using System.Threading;
using FeniceUtility.EntityClasses;
using FeniceWriter;
using Xunit;

namespace TALLENEX.Applications.Cam.Tests
{
    /// <summary>
    /// The Fenice (.fnc) file as PieceView.SavePieceAsFenice writes it: one piece, its notch
    /// macros and their lettered parameters, the codes "C1" and "M1" and macro output on.
    /// </summary>
    public class FeniceTests
    {
        [Fact]
        public void WriterListsEachMacroWithItsParametersInOrderWhateverTheCulture()
        {
            FenicePiece piece = new FenicePiece();
            FeniceMacro notch = new FeniceMacro { _MacroName = "NDLW01" };
            notch._NumericParameters.Add("A", 40);
            notch._NumericParameters.Add("B", 12.5);
            notch._NumericParameters.Add("C", 0);
            notch._NumericParameters.Add("D", -0.0000001);
            piece.Macros.Add(notch);
            FeniceMacro flange = new FeniceMacro { _MacroName = "NRTW01" };
            flange._NumericParameters.Add("B", 2);
            flange._NumericParameters.Add("A", 1);
            piece.Macros.Add(flange);
            FeniceData data = new FeniceData();
            data.Pieces.Add(piece);
            FeniceOutputOptions options = new FeniceOutputOptions();
            options.OutputMacros = true;

            string filename = Path.GetTempFileName();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // An operator's machine may use a decimal comma; the file must not.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
                new FeniceWriter.FeniceWriter(data, "C1", "M1", options).Output(filename);

                Assert.Equal(
                    "PIECE 1\r\nCONTRACT C1\r\nMARK M1\r\n" +
                    "MACRO NDLW01 A=40 B=12.5 C=0 D=0\r\n" +
                    "MACRO NRTW01 B=2 A=1\r\n" +
                    "END PIECE\r\n",
                    File.ReadAllText(filename));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(filename);
            }
        }
    }
}
