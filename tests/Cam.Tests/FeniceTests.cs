// The usings stand outside the namespace as in PieceView.Output.cs, so that FeniceWriter.FeniceWriter
// names the class in the namespace of the same name here as it does there.
using System.Globalization;
using System.IO;
using System.Linq;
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

        private const string Angle =
            "Contract : C Mark : M Revision : A Date : 2024/01/01 Version : 30 Type : RSA\n" +
            "0\n0\n0\nS275\n\n\n\n\n0\n0\n\n\n0\n0\n0\n" +
            "[Piece]\n1000\n1\n0\n[Section]\n100x100x10\n100\n100\n10\n10\n12\n100,100,10,10,12\n";

        /// <summary>
        /// An angle with a pattern of the cope library applied to its left end as the cope editor
        /// does (select the end's cope, PieceView.ApplyNewPatternToSelectedCope) and its span
        /// variables a, b, ... set, saved through PieceView.SavePieceAsFenice: a Ficep notch is
        /// written as its macro with the values in order; a cope with no macro makes it false.
        /// </summary>
        [Theory]
        [InlineData("HF_L_ND01", true, "MACRO NDLW01 A=10 B=20 C=30 D=40 E=15 F=25 G=35 H=45")]
        [InlineData("RoundedCornerBotFlangeBot_L", false, null)]
        public void SaveAsFeniceWritesTheNotchMacroOrRefusesTheCope(string patternId, bool translated, string macroLine)
        {
            string camFile = Path.GetTempFileName() + ".cam";
            string feniceFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(camFile, Angle);
                PieceView view = PieceView.LoadCamFile(camFile, false, false);
                Cope cope = view.Cope;
                ProfileParameters end = cope.GetParametersForFace(CopeSide.Left, FaceType.WebFront, CopeSpan.Top);
                Assert.True(cope.SetSelection(CopeSide.Left, FaceType.WebFront, CopeSpan.Top, end.CopeParameters.UID));
                int uid = view.ApplyNewPatternToSelectedCope(patternId, true);
                CopeParameters applied = cope.GetParametersWithUID(uid);
                Assert.Equal(patternId, applied.Pattern.ID);
                if (macroLine != null)
                {
                    double[] values = { 10, 20, 30, 40, 15, 25, 35, 45 };
                    cope.PrepareToEdit();
                    for (int i = 0; i < values.Length; i++)
                    {
                        cope.SetVariable(applied, CopeLibrary.SpanVariableNames[i], values[i]);
                    }
                    cope.ResolveEdits(true);
                }

                Assert.Equal(translated, view.SavePieceAsFenice(feniceFile, null));
                string[] lines = File.ReadAllLines(feniceFile);
                Assert.Equal(new[] { "PIECE 1", "CONTRACT C1", "MARK M1" }, lines.Take(3));
                Assert.Equal(macroLine == null ? new string[0] : new[] { macroLine },
                    lines.Where(x => x.StartsWith("MACRO")));
            }
            finally
            {
                File.Delete(camFile);
                File.Delete(feniceFile);
            }
        }
    }
}
