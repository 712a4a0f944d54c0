namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		/// <summary>
		/// Builds two web patterns, bottom then top. Each pairs a cut-through profile on one web
		/// face with one on the other face at the opposite side, for example front bottom with rear
		/// top.
		/// </summary>
		private void Build_SquareMidRatholeNotch_B()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebBot_B, CutTypeFlags.MiddleNotchSquareRathole, mProfilesB, CopeSide.Bot, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebTop_B, CutTypeFlags.MiddleNotchSquareRathole, mProfilesB, CopeSide.Top, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFTopComponents);
		}

		/// <summary>
		/// The first pattern is on the flange axis, with top-flange top and bottom-flange bottom
		/// profiles. The second is the web top pattern, with the same profiles and components as
		/// the second pattern in the B method.
		/// </summary>
		private void Build_SquareMidRatholeNotch_L()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeBot_L, CutTypeFlags.MiddleNotchSquareRathole, mProfilesL, CopeSide.Bot, mCopingAxisFlanges);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebTop_L, CutTypeFlags.MiddleNotchSquareRathole, mProfilesL, CopeSide.Top, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFTopComponents);
		}

		/// <summary>
		/// Both patterns use CopeSide.Bot with an explicit flange face instead of a coping-axis
		/// field. Each has a single profile that is not a cut-through variant.
		/// </summary>
		private void Build_SquareMidRatholeNotch_U()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeBot_U, CutTypeFlags.MiddleNotchSquareRathole,
				mProfilesU, CopeSide.Bot, FaceType.BotFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfile);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeBot_U, CutTypeFlags.MiddleNotchSquareRathole,
				mProfilesU, CopeSide.Bot, FaceType.TopFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfile);
			AddMidSquareNotch(mMidNotchSquareTFTopComponents);
		}

		/// <summary>
		/// Builds four patterns, one per flange and side. For the top flange, the Bot side uses the
		/// TFTop profile and components and the Top side uses TFBot. For the bottom flange, the
		/// profile names match the sides.
		/// </summary>
		private void Build_SquareMidRatholeNotch_I()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeBot_I, CutTypeFlags.MiddleNotchSquareRathole, mProfilesI,
				CopeSide.Bot, FaceType.BotFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfile);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeTop_I, CutTypeFlags.MiddleNotchSquareRathole, mProfilesI,
				CopeSide.Top, FaceType.BotFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFTopProfile);
			AddMidSquareNotch(mMidNotchSquareBFTopComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeBot_I, CutTypeFlags.MiddleNotchSquareRathole, mProfilesI,
				CopeSide.Bot, FaceType.TopFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfile);
			AddMidSquareNotch(mMidNotchSquareTFTopComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeTop_I, CutTypeFlags.MiddleNotchSquareRathole, mProfilesI,
				CopeSide.Top, FaceType.TopFlange);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFBotProfile);
			AddMidSquareNotch(mMidNotchSquareTFBotComponents);
		}

		/// <summary>
		/// Builds three patterns: a web bottom pattern as in the B method, then flange-axis bottom
		/// and top patterns. Each flange pattern has one top-flange and one bottom-flange
		/// cut-through profile.
		/// </summary>
		private void Build_SquareMidRatholeNotch_T()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebBot_T, CutTypeFlags.MiddleNotchSquareRathole, mProfilesT,
				CopeSide.Bot, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeBot_T, CutTypeFlags.MiddleNotchSquareRathole, mProfilesT,
				CopeSide.Bot, mCopingAxisFlanges);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeTop_T, CutTypeFlags.MiddleNotchSquareRathole, mProfilesT,
				CopeSide.Top, mCopingAxisFlanges);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFTopComponents);
		}
	}
}
