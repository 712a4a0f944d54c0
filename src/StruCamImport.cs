/*
 * Walks a line-based CAM text file from top to bottom. ImportCamFile parses a key/value header
 * line, then a fixed series of single-value lines, three counted blocks, header-item groups and
 * finally bracketed sections, passing section bodies to ParseShapeProfile and ParseScribeData.
 * Every read after the first goes through GetNextLine on the shared mStream field, which skips
 * lines starting with '*' and advances mLineNumber. Any failure is rethrown with the file name and
 * that line number.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace TALLENEX.Applications.Cam
{
    public class StruCamImport
    {
        private StreamReader mStream;
        /// <summary>
        /// Number of the last line read, counting skipped '*' lines; it is 1 for the header line.
        /// </summary>
        private int mLineNumber;

        public void ImportCamFile(string filename)
        {
            try {
            // The field and the local refer to the same reader, so the helper methods read from
            // the stream that this using block disposes.
            using (StreamReader stream = mStream = File.OpenText(filename))
            {
                mLineNumber = 1;

                string line = mStream.ReadLine();

                // Pairs look like 'Key : Value' with one space on each side of the colon, and
                // values may be empty. For example, 'Mark : B3 Revision : 2' gives Mark=B3 and
                // Revision=2; Dictionary.Add throws on a repeated key.
                Regex re = new Regex(@"(\w+) : ([\w./:]*)");
                Dictionary<string, string> properties = new Dictionary<string, string>();
                MatchCollection matches = re.Matches(line);
                foreach (Match match in matches) {
                    string key = match.Groups[1].Value;
                    string value = match.Groups[2].Value;
                    properties.Add(key, value);                    
                }
                // Read the data
                string contract = properties["Contract"];
                string mark = properties["Mark"];
                string revision = properties["Revision"];
                string date = properties["Date"];
                string version = properties["Version"];
                string type = properties["Type"];

                // Numbers are parsed with the current culture, so the decimal separator in the
                // weight line must match it.
                int processControl = int.Parse(GetNextLine());
                int pieceOrientation = int.Parse(GetNextLine());
                int colourCode = int.Parse(GetNextLine());
                string steelGrade = GetNextLine();
                string sectionClass = GetNextLine();
                string materialCode = GetNextLine();
                string sectionType = GetNextLine();
                string shapeProfile = GetNextLine();
                double weightperlength = double.Parse(GetNextLine());
                string flatBar = GetNextLine();
                string extra1 = GetNextLine();
                string extra2 = GetNextLine();

                // Each counted block is a count line followed by that many lines.
                int numberOfConsumableRollers = int.Parse(GetNextLine());
                for (int rollerIndex = 0; rollerIndex < numberOfConsumableRollers; rollerIndex++) {
                    string consumableRollerText = GetNextLine();
                    string[] consumableRollerFields = consumableRollerText.Split(',');
                }
                int numberOfTools = int.Parse(GetNextLine());
                for (int toolIndex = 0; toolIndex < numberOfTools; toolIndex++) {
                    string toolText = GetNextLine();
                }
                int numberOfStatistics = int.Parse(GetNextLine());
                for (int statisticIndex = 0; statisticIndex < numberOfStatistics; statisticIndex++) {
                    string statisticsText = GetNextLine();
                }

                bool inSection = false;
                do {
                    string line1 = GetNextLine();

                    // Until the first line starting with '[', each line is a header-item count
                    // followed by one header line and that many item lines. Once a section has
                    // been seen, every further line read here must be a known section name, or the
                    // import throws.
                    if (!line1.StartsWith("[") && !inSection) {
                        // We are processing header items.
                        int numberOfHeaderItems = int.Parse(line1);
                        string header = GetNextLine();
                        for (int headerItemIndex = 0; headerItemIndex < numberOfHeaderItems; headerItemIndex++) {
                            string headerItem = GetNextLine();
                        }
                    }
                    else {
                        inSection = true;
                        switch (line1) {
                            case "[ShapeProfile]":
                                ParseShapeProfile();
                                break;
                            case "[ScribeData]":
                                ParseScribeData();
                                break;
                            default:
                                throw new Exception("Unrecognised section name");
                        }
                    }

                } while (!mStream.EndOfStream);

            }
            }
            catch (Exception ex) {
                // Wraps any failure, including missing keys and parse errors, with the file name
                // and the number of the last line read.
                throw new Exception(String.Format("Failed to parse {0} on line {1}", filename, mLineNumber), ex);
            }
        }

        private void ParseShapeProfile()
        {
            string shapeName = GetNextLine();
            double length = double.Parse( GetNextLine() );
            int numberOfRollers = int.Parse(GetNextLine());
            for (int rollerIndex = 0; rollerIndex < numberOfRollers; rollerIndex++)
            {
                string rollerInfo = GetNextLine();
            }

            int numberOfInstructions = int.Parse(GetNextLine());
            for (int instructionIndex = 0; instructionIndex < numberOfInstructions; instructionIndex++)
            {
                string instructionText = GetNextLine();
            }
        }

        private void ParseScribeData()
        {
            int numberOfPunches = int.Parse(GetNextLine());
            for (int punchIndex = 0; punchIndex < numberOfPunches; punchIndex++)
            {
                string punchText = GetNextLine();
            }
        }

        /// <summary>
        /// At end of stream this returns the last line read even if it starts with '*', or an empty
        /// string if nothing was left to read.
        /// </summary>
        private string GetNextLine()
        {
            string result = String.Empty;
            while (!mStream.EndOfStream) {
                mLineNumber++;
                result = mStream.ReadLine();
                if (!result.StartsWith("*")) {
                    break;
                }
            }
            return result;
        }
    }
}
