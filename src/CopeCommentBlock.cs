using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Graphics3D;

namespace TALLENEX.Applications.Cam
{
	/// <summary>
	/// Encodes and hides indentifying information about a cope pattern in a comment block in the received DSTV file.
	/// The comment block begins before our first Section and ends just before the end of the header.
	/// So it does not interfere with ProPos lines or any other existing DSTV lines.
	/// </summary>
	public class CopeCommentBlock
	{
		#region constructor

		/// <summary>
		/// Creates a comment block from the given cope set, using the given version of the cope comment system.
		/// </summary>
		/// <param name="version">Must be a valid cope block version supported by this code.</param>
		/// <param name="cope">The cope to comment on. This method gives us all the variables for it.</param>
		public CopeCommentBlock(int version, Cope cope)
		{
			mValid = true;
			mVersion = version;
			mParsedCommentLines = new List<CopeCommentLine>();

			// Start filling the ParsedCommentLines list one by one. Version 0 only includes the left and right sides.

			CopeSide[] sidesToInclude = mVersion == 0 ? Cope.LeftRightSides : Cope.AllSides;
			foreach (CopeSide side in sidesToInclude)
			{
				List<CopeParameters> copeParams = cope.GetSideParameters(side).CopeParameters;

				foreach (CopeParameters copeParam in copeParams)
				{
					// Read-only patterns are left out of the block entirely.
					if (!copeParam.Pattern.HasFlag(CopePattern.Flags.ReadOnly))
					{
						List<Tuple<string, double>> vars = new List<Tuple<string,double>>();

						foreach (CopeVariable cpVar in copeParam.Variables.Values)
						{
							vars.Add(new Tuple<string,double>(cpVar.Name, cpVar.Value));
						}

						CopeCommentLine cl = new CopeCommentLine(mVersion, side, copeParam.Pattern.ID, vars);

						// A single invalid line marks the whole block invalid, but every line is
						// still added.
						mValid &= cl.Valid;

						mParsedCommentLines.Add(cl);
					}
				}

					
			}
		}

		/// <summary>
		/// Creates a comment block from the given list of header comment lines, including any comments we are about to parse.
		/// </summary>
		/// <param name="headerComments">The comment lines of the file header.</param>
		public CopeCommentBlock(List<string> headerComments)
		{
			mParsedCommentLines = new List<CopeCommentLine>();

			// With null input the block stays invalid and keeps the default version,
			// ms_CurrentVersion.
			if (headerComments != null)
			{
				// first we need to find whether we have a block at all so we can take not of the version number that it uses
            
				bool bInCommentBlock = false;

				foreach (string line in headerComments)
				{
					if (!bInCommentBlock)
					{
						// The pre-version begin token is checked first; the versioned token does
						// not contain it, so the order only decides which match wins on a line
						// holding both.
						if (line.Contains(ms_BeginTokenPreVersionNumbers))
						{
							mVersion = 0;

							bInCommentBlock = true;
							mValid = true;
						}
						else if (line.Contains(ms_BeginToken))
						{
							// Now we should see the version number in the remaining characters of this line.
							mVersion = ParseBeginLineToReadVersionNumber(line);
							// -1 means no number followed the V, so the line does not open a block
							// and searching goes on.
							if (mVersion != -1)
							{
								bInCommentBlock = true;
								mValid = true;
							}
						}
					}
					else
					{
						// Only versions 0 and 1 have a recognised end token; with any other parsed
						// version the loop never breaks and every remaining header line is read as
						// a cope line.
						if (mVersion == 0 && line.Contains(ms_EndTokenPreVersionNumbers) || mVersion == 1 && line.Contains(ms_EndToken))
						{
							// We have found the comment block's end. Stop parsing lines.
							break;
						}
						else
						{
							// Parse and remember the contents of this comment line
							CopeCommentLine cl = new CopeCommentLine(mVersion, line);
							// Invalid lines are kept so that a rewritten header still has one line
							// per line that was read.
							mParsedCommentLines.Add(cl); // Even if it is not valid, we will need to count it when we write a new header.
							mValid &= cl.Valid;
						}
					}
				}
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets whether this comment block was read or can be written without missing information (or large invalid data)
		/// </summary>
		internal bool Valid
		{
			get { return mValid; }
		}

		internal int Version
		{
			get { return mVersion; }
		}

		internal List<CopeCommentLine> ParsedCommentLines
		{
			get { return mParsedCommentLines; }
		}

		
		/// <summary>
		/// Gets the comment block as a list of strings to write in the DSTV file.
		/// </summary>
		internal List<string> CommentLineStrings
		{
			get 
			{
				List<string> strings = new List<string>();

				// The block is always written with the pre-version tokens, which the reading
				// constructor treats as version 0, whatever Version is.
				strings.Add(ms_BeginTokenPreVersionNumbers + "***************************************************");

				foreach (CopeCommentLine cl in mParsedCommentLines)
					strings.Add(cl.ToCommentString());

				strings.Add(ms_EndTokenPreVersionNumbers + "****************************************************");

				return strings;
			}
		}
		#endregion

		#region member functions

		private int ParseBeginLineToReadVersionNumber(string line)
		{
			int retVal = -1;

			int ind = line.IndexOf(ms_BeginToken);
			if (ind >= 0)
			{
				// Find the 'V' character after BEGIN
				string versionStr = line.Substring(ind + ms_BeginToken.Length);
				int verInd = versionStr.IndexOf("V");
				// Requires at least one character after the V so that the substring below is not
				// empty.
				if (verInd >= 0 && verInd + 1 < versionStr.Length)
				{
					// drop all chars before V and make the first character after it the first char in the string
					versionStr = versionStr.Substring(verInd+1);
					// Parse all following chars as a number
					int stringIndex = 0;
					int charsToParse = 1;
					int num = -1;
					// Grows the substring one character at a time and keeps the last value that
					// still parses, so "V12abc" yields 12 and a non-digit right after V leaves -1.
					while (stringIndex + charsToParse <= versionStr.Length 
							&& int.TryParse(versionStr.Substring(stringIndex, charsToParse), out num))
					{
						retVal = num;
						charsToParse++;
					}
				}

			}

			return retVal;
		}

		#endregion

		#region static members

		/// <summary>
		/// Used as the version of a block read from a header that holds no recognised begin line.
		/// </summary>
		public static int ms_CurrentVersion = 0;

		private static string ms_BeginTokenPreVersionNumbers = "STRUMIS_BEGIN_CUTS";
		private static string ms_EndTokenPreVersionNumbers = "STRUMIS_END_CUTS";
		private static string ms_BeginToken = "STRUMIS_BEGIN_CUT_TYPES";
		private static string ms_EndToken = "STRUMIS_END_CUT_TYPES";
		#endregion

		#region private members
		private bool mValid = false;
		private int mVersion = ms_CurrentVersion;
		private List<CopeCommentLine> mParsedCommentLines = null;

		#endregion
	}

	public class CopeCommentLine
	{
		#region constructors

		/// <summary>
		/// Creates a comment block line as a set of information
		/// about the pattern it describes
		/// </summary>
		/// <param name="commentBlockVersion">The version of the comment block the line belongs to.</param>
		/// <param name="commentLine">The comment line to parse.</param>
		public CopeCommentLine(int commentBlockVersion, string commentLine)
		{
			Version = commentBlockVersion;
			Valid = FromCommentString(commentLine);
		}

		/// <summary>
		/// Use this constructor when you want to create the debug info based on a given set of cope variables
		/// </summary>
		/// <param name="commentBlockVersion">Must be a valid cope block version supported by this code.</param>
		/// <param name="copeSide">The side the cope pattern is applied to.</param>
		/// <param name="copePatternID">The ID of the cope pattern.</param>
		/// <param name="copeVars">The names and values of the cope variables.</param>
		public CopeCommentLine(int commentBlockVersion, CopeSide copeSide, string copePatternID, List<Tuple<string, double>> copeVars)
		{
			Version = commentBlockVersion;
			this.CopeSide = copeSide;
			CopePatternID = copePatternID;
			CopeVariables = copeVars;
			Valid = this.CopeSide != CopeSide.Unknown;
			Valid &= CopeLibrary.IsValidCopePatternID(CopePatternID);
		}

		#endregion

		#region member functions

		/// <summary>
		/// Parses the given comment
		/// </summary>
		/// <returns>true if the line was valid.</returns>
		private bool FromCommentString(string commentLine)
		{
			bool valid = false;

			// Only version 0 lines can be parsed; any other version leaves the line invalid and
			// its side, pattern ID and variables unset.
			if (Version == 0)
				valid = FromCommentString_Version0(commentLine);

			return valid;
		}

		internal string ToCommentString()
		{
			string commentLine = "";

			// Any version other than 0 produces an empty line.
			if (Version == 0)
				commentLine = ToCommentString_Version0();

			return commentLine;
		}

		/// <summary>
		/// Parses the given comment
		/// </summary>
		/// <returns>true if the line was valid.</returns>
		private bool FromCommentString_Version0(string commentLine)
		{
			// Syntax after the comment prefix: SIDE|PATTERNID|NAME=VALUE|NAME=VALUE|...

			bool valid = false;

			if (commentLine != null && commentLine.Length > 4)
			{
				// Drops the first three characters, taken to be the comment prefix that precedes
				// the payload; the length check above guarantees at least one character remains.
				commentLine = commentLine.Remove(0, 3);

				string[] parts = commentLine.Split('|');
				if (parts.Length >= 2)
				{
					// First set whether the side and pattern ID are right.

					string patternID = parts[1];

					valid = CopeLibrary.IsValidCopePatternID(patternID);

					CopeSide side;

					// Enum.TryParse also accepts numeric strings that name no defined side.
					valid &= Enum.TryParse<CopeSide>(parts[0], out side);

					List<Tuple<string, double>> copeVars = new List<Tuple<string, double>>();

					for (int i = 2; i < parts.Length; i++)
					{
						string[] varParts = parts[i].Split('=');
						// Segments without exactly one '=' are skipped without affecting validity,
						// which includes the empty segment after the trailing '|' that writing
						// always appends.
						if (varParts.Length == 2)
						{
							string name = varParts[0];

							valid &= CopeLibrary.IsValidVarName(name);

							double num;
							// Double.TryParse uses the invariant culture, as does the
							// double-to-string conversion in ToCommentString_Version0.
							valid &= Double.TryParse(varParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out num);

							// Once any earlier check has failed, no further variables are
							// collected; the collected list is kept only if every check passed.
							if (valid)
								copeVars.Add(new Tuple<string, double>(name, num));
						}
					}

					// Properties are assigned only on a fully valid parse, so an invalid line
					// keeps its default side, a null pattern ID and null variables.
					if (valid)
					{
						CopeSide = side;
						CopePatternID = patternID;
						CopeVariables = copeVars;
					}

				}
				
			}

			return valid;
		}

		internal string ToCommentString_Version0()
		{
			string line = this.CopeSide + "|";

			line += CopePatternID + "|";

			foreach (var copeVar in CopeVariables)
				line += copeVar.Item1 + "=" + copeVar.Item2.ToString(CultureInfo.InvariantCulture) + "|";

			return line;
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets whether this object contains a valid read or can be written without missing information (or large invalid data)
		/// </summary>
		internal bool Valid { get; set; }

		internal int Version { get; set; }
		
		internal CopeSide CopeSide { get; set; }

		internal string CopePatternID { get; set; }

		internal List<Tuple<string, double>> CopeVariables { get; set; }

		#endregion
	}


	
}
