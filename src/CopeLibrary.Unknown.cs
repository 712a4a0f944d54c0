/*
 * Builds one read-only catch-all pattern for the "Unknown" cut, covering all profiles and sides.
 * For each face it adds a full-span profile and a delegate match that never matches, then
 * registers the pattern.
 */
using System;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		public static string IDUnknownCut { get { return "Unknown"; } }

		private void BuildUnknownLibrary()
		{
			mBuildCopePattern = new CopePattern(IDUnknownCut, CutTypeFlags.Unknown, mProfilesAll, mSidesAll, FaceType.Unknown, CopePattern.Flags.ReadOnly);

			foreach (FaceType f in Cope.AllFaces)
			{
				var span = CopeSpan.Full;
				mBuildCopePattern.AddProfilePattern(new ProfilePattern(f, span,false,  mEdgeLineVerticalDown));
				mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_Never));
			}

			AddPattern(mBuildCopePattern);
		}
	}
}
