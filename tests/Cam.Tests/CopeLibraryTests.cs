namespace TALLENEX.Applications.Cam.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Xunit;

    /// <summary>
    /// The cope pattern library: every pattern it registers must be whole enough to be applied to
    /// a piece, and the patterns that other parts of the program ask for by ID must be there.
    /// </summary>
    public class CopeLibraryTests
    {
        /// <summary>
        /// Applying a pattern (CopeParameters) parses each edge component expression against the
        /// pattern's own faces and binds each variable to the components it names, so a builder
        /// that pairs components with the wrong faces, indexes past a face's edges or maps a
        /// variable to a component it never added breaks the cope the first time it is used.
        /// </summary>
        [Fact]
        public void EveryRegisteredPatternIsBuiltWhole()
        {
            Dictionary<string, CopePattern> patterns = CopeLibrary.AllPatterns;
            Assert.NotEmpty(patterns);
            Regex edgeReference = new Regex(@"^[+-]?(wf|wr|tf|bf)(\d+)\.");

            foreach (KeyValuePair<string, CopePattern> entry in patterns)
            {
                CopePattern pattern = entry.Value;
                Assert.Equal(entry.Key, pattern.ID);
                Assert.True(pattern.ProfilePatterns.Count > 0, pattern.ID + " has no face");
                foreach (ProfilePattern profile in pattern.ProfilePatterns.Values)
                {
                    Assert.True(profile.EdgePatterns.Count > 0 && profile.EdgePatterns.All(e => e != null), pattern.ID + " has an empty edge on " + profile.FaceType);
                }

                foreach (KeyValuePair<string, string> component in pattern.EdgeComponentExpressions)
                {
                    // Throws when the expression names a face that the pattern does not carry.
                    new CopeEdgeComponent(component.Key, component.Value, pattern);
                    Match match = edgeReference.Match(component.Value);
                    FaceType face = CopeLibrary.FaceCodeToFaceType[match.Groups[1].Value];
                    Assert.True(int.Parse(match.Groups[2].Value) < pattern.ProfilePatterns[face].EdgePatterns.Count,
                        pattern.ID + ": " + component.Key + "=" + component.Value + " is past the last edge of " + face);
                }

                foreach (CopeVariablePattern variable in pattern.VariablePatterns.Values)
                {
                    IEnumerable<string> named = (variable.DiagramComponents ?? new string[0]).Concat(variable.BoundsComponents ?? new string[0]);
                    foreach (string name in named)
                    {
                        Assert.True(pattern.EdgeComponentExpressions.ContainsKey(name), pattern.ID + ": variable " + variable.Name + " names no component " + name);
                    }
                }
            }
        }

        /// <summary>
        /// The rathole box of the cope editor swaps a square notch for the pattern whose ID reads
        /// "NotchSquareRathole" for "NotchSquare" (and back) and carries the variable values over
        /// by name, so each square notch needs a twin of the other kind on the same faces.
        /// </summary>
        [Fact]
        public void EverySquareNotchHasItsRatholeTwin()
        {
            List<CopePattern> notches = CopeLibrary.AllPatterns.Values.Where(p => p.IsNotchSquarePattern()).ToList();
            Assert.Contains(notches, p => p.CutType == CutTypeFlags.MiddleNotchSquareRathole);
            Assert.Contains(notches, p => p.CutType == CutTypeFlags.CentreNotchSquareRatholeFullDepth);

            foreach (CopePattern pattern in notches)
            {
                bool rathole = pattern.IsNotchSquareRatholePattern();
                string twinID = rathole ? pattern.ID.Replace("NotchSquareRathole", "NotchSquare") : pattern.ID.Replace("NotchSquare", "NotchSquareRathole");
                CopePattern twin = CopeLibrary.Pattern(twinID);
                Assert.True(twin != null, pattern.ID + " has no twin " + twinID);
                Assert.NotEqual(rathole, twin.IsNotchSquareRatholePattern());
                Assert.Equal(pattern.CopingAxes, twin.CopingAxes);
                Assert.Equal(pattern.ProfilePatterns.Values.Select(p => p.FaceType + "/" + p.Span + "/" + p.EdgePatterns.Count).OrderBy(s => s),
                             twin.ProfilePatterns.Values.Select(p => p.FaceType + "/" + p.Span + "/" + p.EdgePatterns.Count).OrderBy(s => s));
                Assert.Equal(pattern.VariablePatterns.Keys.OrderBy(k => k), twin.VariablePatterns.Keys.OrderBy(k => k));
            }
        }

        /// <summary>
        /// IDs that the output, the batch actions and the cope editor look patterns up by.
        /// </summary>
        [Theory]
        [InlineData("IDFicepHFL_NL_01")]
        [InlineData("IDFicepHFL_NR_01")]
        [InlineData("IDFicepHFL_ND_01")]
        [InlineData("IDEndMitre")]
        [InlineData("IDEndMitreB")]
        [InlineData("IDBevelledMitre")]
        [InlineData("IDMidNotchFlangeBot_L")]
        [InlineData("IDNotchSquareTopFlangeOnlyTop_L")]
        [InlineData("IDNotchChamferedTopFlangeOnlyTop_L")]
        public void PatternsNamedByOtherPartsAreRegistered(string idProperty)
        {
            string id = (string)typeof(CopeLibrary).GetProperty(idProperty).GetValue(null);
            Assert.True(CopeLibrary.IsValidCopePatternID(id), id);
        }
    }
}
