using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
	/// <summary>
	/// Copes describe how cuts are to be applied to profiles (webs and flanges)
	/// for the ends of a part. The Cope data comprises parameters and patterns.
	/// Parameters state the position of the cuts while patterns state the type
	/// and count of cuts. Cope objects allow the copes to be edited by users,
	/// generating profile cut edges from the parameters and pattern. Previous
	/// versions of this software stored profile edges in DSTV files. Version 8
	/// and 9 store pattern IDs & parameters and generate the profile edges on
	/// the fly, storing them in the Cope object for visualisation & export.
	/// </summary>
	public class Cope
	{
		public Cope(PieceView pieceView, bool editable)
		{
			mEditable = editable;
			mPieceView = pieceView;

			foreach (CopeSide side in Cope.AllSides)
			{
				mSideParameters.Add(side, new SideParameters(this, side));
			}

			foreach (FaceType face in AllFaces)
			{
				mHaunch.Add(face, new HaunchData());
				mCutOffFaceGeometry.Add(face, new CutOffFace());
			}
		}

		/// <summary>
		/// Right and Top profile sides store cope edges in reverse order compared with generated
		/// edges.
		/// </summary>
		public static bool CopeEdgesReversed(FaceType face, CopeSide copeSide)
		{
			ProfileSide profileSide = CopeSideToProfileSide(face, copeSide);

			return Cope.CopeEdgesReversed(profileSide);
		}

		public static bool CopeEdgesReversed(ProfileSide profileSide)
		{
			return profileSide == ProfileSide.Right || profileSide == ProfileSide.Top;
		}

		/// <summary>
		/// Top and bottom swap between WebFront/BotFlange and WebRear/TopFlange, because of how
		/// those faces are printed. Other faces map to Unknown.
		/// </summary>
		public static ProfileSide CopeSideToProfileSide(FaceType face, CopeSide copeSide)
		{
			ProfileSide profileSide = ProfileSide.Unknown;

			switch (copeSide)
			{
				case CopeSide.Left:
					profileSide = ProfileSide.Left;
					break;

				case CopeSide.Right:
					profileSide = ProfileSide.Right;
					break;

				case CopeSide.Top:
					if (face == FaceType.WebFront || face == FaceType.BotFlange)
						profileSide = ProfileSide.Top;
					else if (face == FaceType.WebRear || face == FaceType.TopFlange)
						profileSide = ProfileSide.Bot;
					break;

				case CopeSide.Bot:
					if (face == FaceType.WebFront || face == FaceType.BotFlange)
						profileSide = ProfileSide.Bot;
					else if (face == FaceType.WebRear || face == FaceType.TopFlange)
						profileSide = ProfileSide.Top;
					break;
			}

			return profileSide;
		}

		public static CopeSide ProfileSideToCopeSide(FaceType face, ProfileSide profileSide)
		{
			CopeSide copeSide = CopeSide.Unknown;

			switch (profileSide)
			{
				case ProfileSide.Left:
					copeSide = CopeSide.Left;
					break;

				case ProfileSide.Right:
					copeSide = CopeSide.Right;
					break;

				case ProfileSide.Top:
					if (face == FaceType.WebFront || face == FaceType.BotFlange)
						copeSide = CopeSide.Top;
					else if (face == FaceType.WebRear || face == FaceType.TopFlange)
						copeSide = CopeSide.Bot;
					break;

				case ProfileSide.Bot:
					if (face == FaceType.WebFront || face == FaceType.BotFlange)
						copeSide = CopeSide.Bot;
					else if (face == FaceType.WebRear || face == FaceType.TopFlange)
						copeSide = CopeSide.Top;
					break;
			}

			return copeSide;
		}

		public static bool CatchErrorsAndShowPopups = false;
		public static bool DebugTextEnabled = false;

		public enum Error
		{
			None,
			EdgeOutsidePieceBounds,
			EdgeIntersectsOppositeCope,
			EdgeIntersectsInnerprofile,
			RemovesInnerprofile,
			UnableToDetermineCopeOrigin,
			CornerCopesOnSameFaceIntersect
		}

		public static Error LastError = Error.None;
		public static Error LastWarning = Error.None;

		public static Dictionary<Error, string> ErrorMessageLookup = new Dictionary<Error, string>();

		public static readonly Dictionary<ShapeType, DSTVShapeType> ShapeTypeToDSTV = new Dictionary<ShapeType, DSTVShapeType>()
		{
			{ ShapeType.Unknown, DSTVShapeType.Unknown },
			{ ShapeType.UniversalBeam, DSTVShapeType.I },
			{ ShapeType.UniversalColumn, DSTVShapeType.I },
			{ ShapeType.RolledSteelJoists, DSTVShapeType.I },
			{ ShapeType.AsymmetricBeamSection, DSTVShapeType.I },
			{ ShapeType.RolledSteelChannels, DSTVShapeType.U },
			{ ShapeType.ParallelFlangeChannels, DSTVShapeType.U },
			{ ShapeType.RightSquareAngle, DSTVShapeType.L },
			{ ShapeType.CircularHollowSection, DSTVShapeType.RO },
			{ ShapeType.CircularSection, DSTVShapeType.RU },
			{ ShapeType.SquareHollowSection, DSTVShapeType.M },
			{ ShapeType.RectangularHollowSection, DSTVShapeType.M },
			{ ShapeType.TeeSection, DSTVShapeType.T },
			{ ShapeType.FlatSection, DSTVShapeType.B }
		};

		public static CopeSide[] AllSides = { CopeSide.Left, CopeSide.Right, CopeSide.Top, CopeSide.Bot };
		public static CopeSide[] AllSidesLeftRightLast = { CopeSide.Top, CopeSide.Bot, CopeSide.Left, CopeSide.Right };
		public static CopeSide[] LeftRightSides = { CopeSide.Left, CopeSide.Right };
		public static CopeSide[] TopBotSides = { CopeSide.Top, CopeSide.Bot };
		public static FaceType[] AllFaces = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

		static Cope()
		{
			ErrorMessageLookup.Add(Error.None, CamViewerStrings.CopeErrorNone);
			ErrorMessageLookup.Add(Error.EdgeOutsidePieceBounds, CamViewerStrings.CopeErrorEdgeOutsidePieceBounds);
			ErrorMessageLookup.Add(Error.EdgeIntersectsOppositeCope, CamViewerStrings.CopeErrorEdgeIntersectsOppositeCope);
			ErrorMessageLookup.Add(Error.EdgeIntersectsInnerprofile, CamViewerStrings.CopeErrorEdgeIntersectsInnerprofile);
			ErrorMessageLookup.Add(Error.RemovesInnerprofile, CamViewerStrings.CopeErrorRemovesInnerprofile);
			ErrorMessageLookup.Add(Error.UnableToDetermineCopeOrigin, CamViewerStrings.CopeErrorUnableToDetermineCopeOrigin);
			ErrorMessageLookup.Add(Error.CornerCopesOnSameFaceIntersect, CamViewerStrings.CopeErrorCornerCopesOnSameFaceIntersect);
		}

		private PieceView mPieceView = null;
		private bool mEditable = true;

		internal bool Editable
		{
			get { return mEditable; }
		}

		internal PieceView PieceView
		{
			get { return mPieceView; }
		}

		/// <summary>
		/// Contains parameters & patterns for all copes on each of the four
		/// sides of the part.
		/// </summary>
		private Dictionary<CopeSide, SideParameters> mSideParameters = new Dictionary<CopeSide, SideParameters>();

		private Cope mPreEditState = null;
		private CopePattern mApplyingPatternChange = null;

		/// <summary>
		/// Struct to store infomation relating to haunch when detected by current edit.
		/// </summary>
		internal class HaunchData
		{
			internal HaunchData Clone()
			{
				HaunchData data = new HaunchData();

				data.mDetected = mDetected;
				data.mAppliedToProfile = mAppliedToProfile;
				data.mApexAtFaceTop = mApexAtFaceTop;
				data.mIntersectPos = mIntersectPos;
				data.mStartIndexOfLeftEdges = mStartIndexOfLeftEdges;

				foreach (FaceType face in mFacesCutOff)
					data.mFacesCutOff.Add(face);

				return data;
			}
			internal Boolean mDetected = false;
			internal Boolean mAppliedToProfile = false;
			internal Boolean mApexAtFaceTop = false;
			internal Vector2 mIntersectPos = Vector2.Zero;
			internal Int32 mStartIndexOfLeftEdges = -1;
			internal List<FaceType> mFacesCutOff = new List<FaceType>();
		}
		private Dictionary<FaceType, HaunchData> mHaunch = new Dictionary<FaceType, HaunchData>();

		internal Dictionary<FaceType, HaunchData> Haunch
		{
			get { return mHaunch; }
			set { mHaunch = value; }
		}

		internal class CutOffFace
		{
			internal CutOffFace Clone()
			{
				CutOffFace cutFace = new CutOffFace();
				cutFace.mActive = mActive;
				// The solid is deep-cloned, so changes to the clone's cut-off geometry do not
				// reach the original.
				cutFace.mSolid  = mSolid == null ? null : mSolid.Clone();

				return cutFace;
			}
			internal Boolean mActive = false;
			internal Solid2D mSolid = null;
		}
		private Dictionary<FaceType, CutOffFace> mCutOffFaceGeometry = new Dictionary<FaceType, CutOffFace>();

		internal Dictionary<FaceType, CutOffFace> CutOffFaceGeometry
		{
			get { return mCutOffFaceGeometry; }
		}		

		private Boolean mResolveInternalPlateOffsetsEnabled = true;

		internal Boolean ResolveInternalPlateOffsetsEnabled
		{
			get { return mResolveInternalPlateOffsetsEnabled; }
			set { mResolveInternalPlateOffsetsEnabled = value; }
		}

		/// <summary>
		/// The selection and the pre-edit state are not copied.
		/// </summary>
		public Cope Clone()
		{
			Cope cope = new Cope(mPieceView, mEditable);

			foreach (CopeSide side in mSideParameters.Keys)
			{
				SideParameters sideParams = mSideParameters[side].Clone(cope, side);
				cope.SetSideParameters(sideParams);
			}

			foreach (FaceType face in AllFaces)
			{
				cope.Haunch[face] = Haunch[face].Clone();
				cope.CutOffFaceGeometry[face] = CutOffFaceGeometry[face].Clone();
			}

			return cope;
		}

		internal SideParameters GetSideParameters(CopeSide copeSide)
		{
			if (mSideParameters.ContainsKey(copeSide))
				return mSideParameters[copeSide];
			else
				return null;
		}

		internal void SetSideParameters(SideParameters sideParameters)
		{
			mSideParameters[sideParameters.CopeSide] = sideParameters;
		}

		internal Dictionary<FaceType, Double> FaceOrigins(CopeSide copeSide)
		{
			if (mSideParameters.ContainsKey(copeSide))
				return mSideParameters[copeSide].mFaceOrigins;
			else
				throw new Exception("Cope.FaceOrigins - copeSide not found");
		}

		//--------------------------------------------------------------------------------------------------
		#region User editing variables specified in patterns 
		//--------------------------------------------------------------------------------------------------

		/// <summary>
		/// To provide some intelligence when users edit pattern variables in UI controls.
		/// For example, to make edits in controls greyed out when they won't apply to the pattern. 
		/// </summary>
		public List<FaceType> GetAllFacesAssociatedWithVariable(string patternID, string variableName, CopeSide copeSide)
		{
			List<FaceType> faces = new List<FaceType>();

			CopeParameters copeParams = GetParametersImplementingPattern(copeSide, patternID);

			if (copeParams.Variables.ContainsKey(variableName))
			{
				faces = copeParams.Variables[variableName].AllAssociatedFaces;
			}
			return faces;
		}

		public Boolean SetVariable(CopeParameters copeParams, string variableName, double value)
		{
			Boolean retVal = false;

			if (copeParams != null)
			{
				if (copeParams.Variables.ContainsKey(variableName))
				{
					CopeVariable variable = copeParams.Variables[variableName];
					// Maps the variable again first, so that variables not resolved while reading
					// the DSTV can now be applied.
					variable.MapToCope(copeParams); // any variables not applied successfully while reading the DSTV now resolvable
					variable.SetValue(value);
					retVal |= copeParams.ApplyVariablesToPiece();
				}
			}
			return retVal;
		}

		public Boolean GetVariable(CopeParameters copeParams, string variableName,
			out CopeVariable var)
		{
			Boolean retVal = false;
			var = null;

			if (copeParams != null)
			{
				retVal = copeParams.GetVariable(variableName, out var);
			}

			return retVal;
		}

		#endregion //--------------------------------------------------------------------------------------------------

		public void RefreshInternalPlateIntersectionData()
		{
			if (this.PieceView.ShapeType != ShapeType.CircularHollowSection &&
				this.PieceView.ShapeType != ShapeType.CircularSection)
			{

				foreach (CopeSide copeSide in Cope.LeftRightSides)
				{
					foreach (CopeParameters copeParams in mSideParameters[copeSide].CopeParameters)
					{
						foreach (FaceType faceType in AllFaces)
						{
							copeParams.IntersectionData[faceType] = copeParams.GatherInternalPlateIntersectionData(faceType,
								InternalPlateIntersection.TypeMask.Origins | InternalPlateIntersection.TypeMask.Bevels);
						}
					}
				}
			}
		}

		public Boolean ContainsUnknownCopes(CopeSide copeSide)
		{
			Boolean retVal = false;

			FaceType[] allFaces = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

			foreach (CopeParameters cope in mSideParameters[copeSide].CopeParameters)
			{
				foreach (FaceType face in allFaces)
				{
					// The break ends only the face loop, but the result is the same because the
					// pattern check does not depend on the face.
					if (cope.ProfileParameters.ContainsKey(face))
					{
						if (cope.Pattern.IsUnknownCutPattern())
						{
							retVal = true;
							break;
						}
					}
				}
			}
			return retVal;
		}

		public Boolean FaceContainsUnknownCopes(FaceType faceType, CopeSide copeSide)
		{
			Boolean retVal = false;

			foreach (CopeParameters cope in mSideParameters[copeSide].CopeParameters)
			{
				if (cope.ProfileParameters.ContainsKey(faceType))
				{
					if (cope.Pattern.IsUnknownCutPattern())
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// This method identifies which faces have edited edge parameters, specifically so 
		/// that those faces can be processed for edits first. The edits in this first round
		/// need to intialise the changed state of faces that are associates i.e. haunches
		/// and internal plate offsets.
		/// </summary>
		private Boolean FindFacesWithEditedEdges( out List<Pair<CopeSide, FaceType> > editedFaceList, Boolean checkEdgeVectors, Boolean checkBevels)
		{
			// Parameters are matched by UID between the snapshot and the current state. Parameters
			// present on only one side count as wholly edited, whether they were added or removed.
			List<ProfileParameters> editedParams = new List<ProfileParameters>();

			foreach (CopeSide side in Cope.AllSides)
			{
				List<CopeParameters> preEditParams = mPreEditState.GetSideParameters(side).CopeParameters;
				List<CopeParameters> postEditParams = mSideParameters[side].CopeParameters;
				Dictionary<Int32, CopeParameters> copeParamLookup = new Dictionary<Int32, CopeParameters>();

				foreach (CopeParameters c in postEditParams)
				{
					if (!copeParamLookup.ContainsKey(c.UID))
						copeParamLookup.Add(c.UID, c);
				}
				foreach (CopeParameters c in preEditParams)
				{
					if (!copeParamLookup.ContainsKey(c.UID))
						copeParamLookup.Add(c.UID, c);
				}

				//add new or modified parameters
				foreach (CopeParameters postParams in postEditParams)
				{
					foreach (CopeParameters preParams in preEditParams)
					{
						if (preParams.UID == postParams.UID)
						{
							copeParamLookup.Remove(postParams.UID);

							List<ProfileParameters> pps = postParams.FindParametersWithEdits(preParams, checkEdgeVectors, checkBevels);

							editedParams.AddRange(pps);
						}
					}
				}

				//add any removed parameters
				foreach (var c in copeParamLookup.Values)
					editedParams.AddRange(c.ProfileParameters.Values);
			}


			//further reduce to unique faces
			List<Pair<CopeSide, FaceType> > editedFaceList0 = new List<Pair<CopeSide, FaceType>>();
			foreach (ProfileParameters pp in editedParams)
			{
				Pair<CopeSide, FaceType> e = new Pair<CopeSide, FaceType>(pp.CopeSide, pp.FaceType);
	
				if (!IsInEditedFaceList(editedFaceList0, e))
					editedFaceList0.Add(e);
			}

			// We now have a raw list of faces that have been edited, but the edited values will not 
			// have been processed yet. The important thing is that the edited faces
			// must be processed in the correct order.

			// Faces with a haunch also need the same face on the opposite side to be processed
			List<Pair<CopeSide, FaceType> > editedFaceList1 = new List<Pair<CopeSide, FaceType>>();
			// A face with a haunch on one end also needs the same face on the opposite end,
			// because the haunch edge joins both sides.
			foreach (Pair<CopeSide, FaceType> entry in editedFaceList0)
			{
				CopeSide copeSide = entry.First;
				FaceType faceType = entry.Second;
				if (mHaunch[faceType].mDetected ||mHaunch[faceType].mAppliedToProfile)
				{
					Pair<CopeSide, FaceType> oppSideFace = new Pair<CopeSide, FaceType>(
						copeSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left,
						faceType);

					if (!IsInEditedFaceList(editedFaceList0, oppSideFace))
						editedFaceList1.Add(oppSideFace);
				}
			}

			editedFaceList0.AddRange(editedFaceList1);


			//edited faces should be processed in this order
			List<FaceType> facesOrdered = new List<FaceType>();

			// Faces are ordered by the coping axes of the changed patterns. Edits across more than
			// one pattern throw unless every pattern is all mid-span, because no single axis order
			// exists.
			if (mApplyingPatternChange == null)
			{
				List<CopePattern> patternList = new List<CopePattern>();
				
				foreach (ProfileParameters pp in editedParams)
				{
					CopePattern pattern = pp.CopeParameters.Pattern;

					if (!patternList.Contains(pattern))
						patternList.Add(pattern);
				}

				// Determine coping axis order to perform edits in (treat flanges as coping axis type faces if the axis is mid-span)
				int numMidSpanCopes = 0;
				foreach (CopePattern p in patternList)
				{
					if (p.IsAllMidSpans())
						++numMidSpanCopes;

					foreach (FaceType f in p.CopingAxes)
					{
						if (!facesOrdered.Contains(f))
							facesOrdered.Add(f);
					}
				}

				Boolean allMidSpans = numMidSpanCopes == patternList.Count;
				if (patternList.Count > 1 && !allMidSpans)
				{
					throw new Exception("FindFacesWithEditedEdges: Changes applied to more than 1 pattern, coping axis order cannot be determined.");
				}
			}
			else
			{
				foreach (FaceType face in mApplyingPatternChange.CopingAxes)
				{
					if (!facesOrdered.Contains(face))
						facesOrdered.Add(face);
				}
			}

			//default ordering for faces that weren't associated with a coping axis (flanges are typically not in the set)
			FaceType[] copingOrderPref = {FaceType.WebFront, FaceType.WebRear, FaceType.BotFlange, FaceType.TopFlange};
			foreach (FaceType f in copingOrderPref)
			{
				if (!facesOrdered.Contains(f))
					facesOrdered.Add(f);
			}

			// Go through the ordered faces list and add in the edited faces in the correct order
			editedFaceList = new List<Pair<CopeSide, FaceType> >();
			foreach (FaceType f in facesOrdered)
			{
				foreach (Pair<CopeSide, FaceType> p in editedFaceList0)
				{
					if (p.Second == f)
						editedFaceList.Add(p);
				}
			}

			return editedFaceList.Count > 0;
		}

		/// <summary>
		/// utility to find pairs in a list.
		/// Pairs added to a list in this class are unique.
		/// </summary>
		private Boolean IsInEditedFaceList(List<Pair<CopeSide, FaceType> > editedFaceList, Pair<CopeSide, FaceType> pair)
		{
			Boolean retVal = false;

			foreach (Pair<CopeSide, FaceType> entry in editedFaceList)
			{
				if (entry.First == pair.First && entry.Second == pair.Second)
				{
					retVal = true;
					break;
				}
			}
			return retVal;
		}


		private void RestorePreEditFaceState()
		{
			if (mPreEditState == null)
			{
				throw new Exception("RestorePreEditFaceState - Pre edit state not set");
			}

			// Side parameters are cloned from the snapshot so that it stays reusable. Haunch and
			// cut-off data are shared with the snapshot, not copied.
			foreach (CopeSide cs in Cope.AllSides)
				SetSideParameters(mPreEditState.GetSideParameters(cs).Clone(this, cs));

			FaceType[] faces = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };
			foreach (FaceType f in faces)
			{
				mHaunch[f] = mPreEditState.Haunch[f];
				mCutOffFaceGeometry[f] = mPreEditState.CutOffFaceGeometry[f];
			}
		}

		/// <summary>
		/// Clones ~this to record the state of the neighbouring faces that may get changed in response to an edit in a face.
		/// This state is checked when resolving changes in case coincidental edits are found,
		/// whereby in which case the pre edit state is restored.
		/// </summary>
		public void PrepareToEdit()
		{
			if (DebugTextEnabled)
				Debug.WriteLine("Cope: Prepare to edit face");

			// We have to generate all edges for all faces at this point...some edge parameters can depend on edits to edges outside its own face.
			LastError = Cope.Error.None;
			LastWarning = Cope.Error.None;
			foreach (FaceType faceType in AllFaces)
			{
				foreach (CopeSide copeSide in AllSides)
					UpdateGeneratedEdges(faceType, copeSide);
			}

			RefreshInternalPlateIntersectionData();

			mApplyingPatternChange = null;
			// Must come after mApplyingPatternChange is reset, because Clone does not copy that
			// field.
			mPreEditState = Clone();

			LastError = Cope.Error.None;
			LastWarning = Cope.Error.None;
		}

		private List<Pair<CopeSide, FaceType>> mForceEditedFaces = new List<Pair<CopeSide, FaceType>>();

		public void ForceEditedFace(CopeSide copeSide, FaceType faceType)
		{
			mForceEditedFaces.Add(new Pair<CopeSide, FaceType>(copeSide, faceType));
		}
		private void ClearForceEditedFaces()
		{
			mForceEditedFaces.Clear();
		}

		/// <summary>
		/// Compares ~this to the state ~this had when PrepareEdits was called (ie, before edits were applied).
		/// If any faces are edited the profile edges for each face is regenerated, then the associate faces are updated.
		/// </summary>
		public Boolean ResolveEdits( Boolean isUserEdit = false )
		{
			Boolean retVal = false;

            if (isUserEdit && !mPieceView.WriteCopeCommentBlock)
                mPieceView.WriteCopeCommentBlock = true;

            if (mPreEditState == null)
			{
				Debug.WriteLine("ResolveEdits - PrepareToEdit not called before making changes to newParams");
				return retVal;
			}

            //Find all edits that have occurred. Note, in some cases we can actually have made multiple identical edits from mouse motions.
            //That's okay, because an edit that takes place multiple times has no ill effect.
            //However, we had to do this in order to discern edits that had occurred compared to the state leftover from a previous edit.
            List<Pair<CopeSide, FaceType>> editedFaces;
			FindFacesWithEditedEdges(out editedFaces, true, true);

			// Forced faces are added after the ordered list, so they are processed last.
			editedFaces.AddRange(mForceEditedFaces);
			if ( editedFaces.Count == 0)
			{
				ClearForceEditedFaces();

				if (DebugTextEnabled)
					Debug.WriteLine("Cope: ResolveEdits did not find any edits");

				retVal = false;
			}
			else
			{
				FindFacesWithEditedEdges(out editedFaces, true, false);
				
                editedFaces.AddRange(mForceEditedFaces);
				ClearForceEditedFaces();

				if (DebugTextEnabled)
				{
					foreach (Pair<CopeSide, FaceType> pair in editedFaces)
						Debug.WriteLine("Cope::ResolveEdits Found edits in order " + pair.First + " " + pair.Second);
				}

				//process the edited faces in one at a time
				foreach (Pair<CopeSide, FaceType> entry in editedFaces)
				{
					Cope tempClone = this.Clone();
					tempClone.RefreshInternalPlateIntersectionData();

					CopeSide editedCopeSide	= entry.First;
					FaceType editedFaceType = entry.Second;

					// Faces removed by a haunch are skipped, because their edges have no profile
					// to attach to.
					if (IsCutOffByHaunch(editedFaceType))
					{
						Debug.WriteLine("ResolveEdits - Edited face is cut off by haunch. You should not edit faces that are in this state.");
						continue;
					}

					PreResolveEditedFace(editedFaceType, editedCopeSide);
					GenerateEditedEdgesDetectingHaunches(editedFaceType, editedCopeSide);

					LastError = Cope.Error.None;
				}

				ResolveInternalPlateBevels();

				// regenerate edge data in all faces
				foreach (FaceType faceType in AllFaces)
				{
					foreach (CopeSide copeSide in AllSides)
					{
						UpdateGeneratedEdges(faceType, copeSide);
					}

					// An edge outside the piece bounds is expected where a haunch was detected on the face.
					if (LastError == Error.EdgeOutsidePieceBounds && Haunch[faceType].mDetected)
						LastError = Cope.Error.None;
				}

				retVal = true;

				if (CatchErrorsAndShowPopups)
				{
					//Errors are a problem. We want to restore the state to exclude the changes that led to the problem
					//Warnings are just information for the user. Possibly some difference that they ought to be aware of.
					if (LastError != Cope.Error.None)
					{
						Debug.WriteLine("Resolve Edits: **Error applying changes** Restoring pre-edited state [" + LastError + "]");
						RestorePreEditFaceState();

						if (isUserEdit)
						{
							System.Windows.Forms.MessageBox.Show(ErrorMessageLookup[LastError],
								CamViewerStrings.CopeInvalidParametersCaption,
								System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
					}

					retVal = LastError == Cope.Error.None;

					//error overrules the warning.
					if (retVal)
					{
						if (LastWarning != Cope.Error.None)
						{
							if (isUserEdit)
							{
								if (System.Windows.Forms.MessageBox.Show(ErrorMessageLookup[LastWarning],
									CamViewerStrings.WarningCaption,
									System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning)
									== System.Windows.Forms.DialogResult.Cancel)
								{
									RestorePreEditFaceState();
									retVal = false;
								}
							}
						}
					}
				}
			}

			// Each ResolveEdits needs a new PrepareToEdit, because the saved state is cleared here
			// on every path except the early return.
			mPreEditState = null;
			mApplyingPatternChange = null;

			return retVal;
		}

		public void GenerateEditedEdgesDetectingHaunches(FaceType editedFace, CopeSide editedSide)
		{
			// Handle the matched face that will be accompanying for this edit (if the pattern is 'matched')
			FaceType sharedFace = MirrorSharedFaceParameters(editedFace, editedSide);

			//If we have done mirror specific behaviour, we must regenerate the edges for the
			//shared face as well.
			UpdateGeneratedEdges(editedFace, editedSide);
			if (sharedFace != FaceType.Unknown)
				UpdateGeneratedEdges(sharedFace, editedSide);

			if (!TopBotSides.Contains(editedSide))
			{
				DetectHaunches(editedFace, editedSide);
				if (sharedFace != FaceType.Unknown)
					DetectHaunches(sharedFace, editedSide);

				if (ResolveInternalPlateOffsetsEnabled)
				{
					ResolveInternalPlateOffsets(editedFace, editedSide);
				}
			}
		}

		private void DetectHaunches(FaceType editedFace, CopeSide editedSide)
		{
			foreach (CopeParameters copeParams in mSideParameters[editedSide].CopeParameters)
			{
				copeParams.DetectHaunches(editedFace, editedSide);
			}
		}

		/// <summary>
		/// Stored edges are replaced only when generation gives a non-empty list. Otherwise the
		/// previous edges stay.
		/// </summary>
		private Boolean UpdateGeneratedEdges(FaceType faceType, CopeSide copeSide)
		{
			Boolean retVal = false;

			List<Edge2D> edges = GenerateAndStitchEdgesForFace(faceType, copeSide);
			if (edges != null && edges.Count > 0)
			{
				mSideParameters[copeSide].SetGeneratedStitchedEdges(faceType, edges);
				retVal = true;
			}

			return retVal;
		}

		internal List<Edge2D> GenerateAndStitchEdgesForFace(FaceType faceType, CopeSide copeSide)
		{
			List<Edge2D> buildEdges = new List<Edge2D>();

			Boolean containsUnknownCopes = FaceContainsUnknownCopes(faceType, copeSide);
			Boolean ctnFaceCutOffByHaunch = IsCutOffByHaunch(faceType);

			Boolean ctnFaceExistsOnShape = faceType == FaceType.TopFlange || faceType == FaceType.BotFlange ? mPieceView.HasFlanges() : true;

			Boolean edgesAreVertical = copeSide == CopeSide.Left || copeSide == CopeSide.Right;

			// Faces that have unknown cope type keep their existing edges. Otherwise
			// use the pattern edge parameters to generate edges & stitch gaps between cope edges...
			if (!containsUnknownCopes && !ctnFaceCutOffByHaunch && ctnFaceExistsOnShape)
			{
				// Parameters are ordered along the side, and each pattern's edges are stitched to
				// the previous one. A face with unknown patterns keeps its stored edges. A face
				// cut off by a haunch, or a flange the shape lacks, gets an empty list.
				List<ProfileParameters> copeParams = mSideParameters[copeSide].GetOrderedParametersForFace(faceType);
				Vector3 pieceSize = new Vector3(
									mPieceView.OriginalPiece.Section.Depth,
									mPieceView.OriginalPiece.Section.Width,
									mPieceView.PieceLength);
				// Face size is (length, width) for flanges and (length, depth) for webs.
				Vector2 faceSize = faceType == FaceType.TopFlange || faceType == FaceType.BotFlange ?
					new Vector2(pieceSize.Z, pieceSize.Y) :
					new Vector2(pieceSize.Z, pieceSize.X );

				for (Int32 paramsIndex = 0; paramsIndex < copeParams.Count; ++paramsIndex)
				{
					ProfileParameters profileParams = copeParams[paramsIndex];
					ProfileParameters previousProfileParams = paramsIndex == 0 ? null : copeParams[paramsIndex - 1];

					Vector2 origin = this.SideOrigin(copeSide, faceType);
					if (edgesAreVertical)
					{
						origin += new Vector2(FaceOrigin(copeSide, faceType) + profileParams.EdgesOriginOffsetX, 0.0);

						// Each later pattern on a vertical side starts measured back from the
						// face's far edge by the pattern's total edge delta. Example: face height
						// 300 and delta Y 100 put the origin at Y = 200.
						if(paramsIndex != 0)
						{
							Vector2 previousProfileSizeDelta = profileParams.DeltaSumAllEdges;
							origin.Y = faceSize.Y - previousProfileSizeDelta.Y;
						}
					}
					else
					{
						origin += profileParams.CopeParameters.MidOrigin;
					}


					// If this is marked as no cope AND the edges are 'non-vertical' then set the
					// cope edges only. The web edges will be collinear with the web's origin so don't move the
					// origin.
					Boolean setCopeEdgesOnly = !edgesAreVertical && profileParams.CopeParameters.Pattern.IsNoneCutPattern();

					profileParams.GenerateEdges(faceSize, origin, setCopeEdgesOnly);

					//
					// Stitch: Now we've calculated the edges for the current pattern and part edge, we must consider
					//	how they fit with the edges from the preceeding pattern.

					List<Edge2D> linkEdges = profileParams.GeneratedPartEdges;
					if (linkEdges != null)
					{
						if (paramsIndex == 0)
						{
							buildEdges.AddRange(linkEdges);
						}
						else if (buildEdges != null)
						{
							buildEdges = StitchCopeEdgesTogether(copeSide, buildEdges, previousProfileParams, linkEdges, profileParams, faceSize);
						}
					}
				}
			}
			else if (containsUnknownCopes)
			{
				buildEdges = EdgesForFace(faceType, copeSide);
			}

			// Adjust edges for faces that have shared parameters governed by the original piece's geometry
			if (buildEdges != null && buildEdges.Count > 0)
			{
				// The ends of top and bottom side edges are pinned to the end points of the left
				// and right copes, so the corners close exactly.
				if (!edgesAreVertical)
				{
					Vector2 topLeft, topRight, botLeft, botRight;
					GetCopeStitchPositions(faceType, out topLeft, out topRight, out botLeft, out botRight);

					ProfileSide profileSide = CopeSideToProfileSide(faceType, copeSide);

					if (profileSide == ProfileSide.Top)
					{
						buildEdges.First().StartVertex.Position = topLeft;
						buildEdges.Last().EndVertex.Position = topRight;
					}
					else
					{
						buildEdges.First().StartVertex.Position = botLeft;
						buildEdges.Last().EndVertex.Position = botRight;
					}
				}
			}


			return buildEdges;
		}

		/// <summary>
		/// Starts from the face's bounding corners. Each corner moves to the first or last edge end
		/// of the nearest left or right parameters that have generated edges. For unknown patterns
		/// the stored stitched edges are used.
		/// </summary>
		private void GetCopeStitchPositions(FaceType face, out Vector2 topLeft, out Vector2 topRight, out Vector2 botLeft, out Vector2 botRight)
		{
			ProfileView pv = mPieceView.GetProfileView(face);

			topLeft = Vector2.Zero;
			botLeft = new Vector2(0, pv.ProfileSize.Y);
			topRight = new Vector2(pv.ProfileSize.X,0);
			botRight = pv.ProfileSize;

			List<ProfileParameters> leftParams = mSideParameters[CopeSide.Left].GetOrderedParametersForFace(face);
			List<ProfileParameters> rightParams = mSideParameters[CopeSide.Right].GetOrderedParametersForFace(face);


			if (leftParams.Count > 0)
			{
				ProfileParameters firstLeftParams = null;
				for (Int32 i = 0; i < leftParams.Count; ++i)
				{
					if (leftParams[i].GeneratedPartEdges != null && leftParams[i].GeneratedPartEdges.Count > 0)
					{
						firstLeftParams = leftParams[i];
						break;
					}
				}
				if (firstLeftParams != null)
				{
					if (firstLeftParams.CopeParameters.Pattern.IsUnknownCutPattern())
					{
						List<Edge2D> leftEdges = EdgesForFace(face, Cope.ProfileSideToCopeSide(face, ProfileSide.Left));
						if (leftEdges != null && leftEdges.Count > 0)
							topLeft = leftEdges.First().StartVertex.Position;
					}
					else
					{
						topLeft = firstLeftParams.GeneratedPartEdges.First().StartVertex.Position;
					}
				}



				ProfileParameters lastLeftParams = null;
				for (Int32 i = leftParams.Count - 1; i >= 0; --i)
				{
					if (leftParams[i].GeneratedPartEdges != null && leftParams[i].GeneratedPartEdges.Count > 0)
					{
						lastLeftParams = leftParams[i];
						break;
					}
				}
				if (lastLeftParams != null)
				{
					if (lastLeftParams.CopeParameters.Pattern.IsUnknownCutPattern())
					{
						List<Edge2D> leftEdges = EdgesForFace(face, Cope.ProfileSideToCopeSide(face, ProfileSide.Left));
						if (leftEdges != null && leftEdges.Count > 0)
							botLeft = leftEdges.Last().EndVertex.Position;
					}
					else
					{
						botLeft = lastLeftParams.GeneratedPartEdges.Last().EndVertex.Position;
					}
				}
			}
			if (rightParams.Count > 0)
			{
				ProfileParameters firstRightParams = null;
				for (Int32 i = 0; i < rightParams.Count; ++i)
				{
					if (rightParams[i].GeneratedPartEdges != null && rightParams[i].GeneratedPartEdges.Count > 0)
					{
						firstRightParams = rightParams[i];
						break;
					}
				}
				if (firstRightParams != null)
				{
					if (firstRightParams.CopeParameters.Pattern.IsUnknownCutPattern())
					{
						List<Edge2D> rightEdges = EdgesForFace(face, Cope.ProfileSideToCopeSide(face, ProfileSide.Right));
						if (rightEdges != null && rightEdges.Count > 0)
							topRight = rightEdges.First().StartVertex.Position;
					}
					else
					{
						topRight = firstRightParams.GeneratedPartEdges.First().StartVertex.Position;
					}
				}



				ProfileParameters lastRightParams = null;
				for (Int32 i = rightParams.Count - 1; i >= 0; --i)
				{
					if (rightParams[i].GeneratedPartEdges != null && rightParams[i].GeneratedPartEdges.Count > 0)
					{
						lastRightParams = rightParams[i];
						break;
					}
				}
				if (lastRightParams != null)
				{
					if (lastRightParams.CopeParameters.Pattern.IsUnknownCutPattern())
					{
						List<Edge2D> rightEdges = EdgesForFace(face, Cope.ProfileSideToCopeSide(face, ProfileSide.Right));
						if (rightEdges != null && rightEdges.Count > 0)
							botRight = rightEdges.Last().EndVertex.Position;
					}
					else
					{
						botRight = lastRightParams.GeneratedPartEdges.Last().EndVertex.Position;
					}
				}
			}
		}

		private List<Edge2D> StitchCopeEdgesTogether(CopeSide copeSide, List<Edge2D> buildEdges, ProfileParameters previousParams, List<Edge2D> addEdges, ProfileParameters addParams, Vector2 faceSize)
		{
			// Calculate some places to go to when we decide how to stitch the end of a cope to the beginning of the next cope pattern.

			Boolean bEdgesVertical = copeSide == CopeSide.Left || copeSide == CopeSide.Right;

			// Joins the next pattern's edges onto those built so far, adding short link edges so
			// the outline stays continuous. Returns buildEdges with addEdges appended, and may
			// change the end vertices of both lists.
			Boolean prevIsNoneCutType = previousParams.CopeParameters.Pattern.IsNoneCutPattern();
			Boolean addIsNoneCutType = addParams.CopeParameters.Pattern.IsNoneCutPattern();

			Vector2 fromEdgeEndPos   = buildEdges.Last().EndVertex.Position;
			Vector2 toEdgeStartPos   = addEdges.First().StartVertex.Position;


			// Special case handling
			Boolean mended = false;
			// Two adjacent no-cut patterns merge into one straight edge that runs to the far face
			// edge. The second pattern's edges are dropped.
			if (prevIsNoneCutType && addIsNoneCutType)
			{
				if (bEdgesVertical)
					buildEdges.Last().EndVertex.Position = new Vector2(fromEdgeEndPos.X, faceSize.Y);
				else
					buildEdges.Last().EndVertex.Position = new Vector2(faceSize.X, fromEdgeEndPos.Y);
				addEdges.Clear();
				mended = true;
			}
			
			if (!mended)
			{
				if (bEdgesVertical)
				{
					if (fromEdgeEndPos.Y != toEdgeStartPos.Y)
					{
						if (addIsNoneCutType)
						{
							addEdges[0].StartVertex.Position = new Vector2(toEdgeStartPos.X, fromEdgeEndPos.Y);
							addEdges[0].EndVertex.Position   = new Vector2(toEdgeStartPos.X, faceSize.Y);
							mended = true;
						}
						else if (prevIsNoneCutType)
						{
							buildEdges.Last().EndVertex.Position = new Vector2(fromEdgeEndPos.X, toEdgeStartPos.Y);
							mended = true;
						}
					}
				}
				else
				{
					if (fromEdgeEndPos.X != toEdgeStartPos.X)
					{
						if (addIsNoneCutType)
						{
							addEdges[0].StartVertex.Position = new Vector2(fromEdgeEndPos.X, toEdgeStartPos.Y);
							addEdges[0].EndVertex.Position   = new Vector2(faceSize.X, toEdgeStartPos.Y);
							mended = true;
						}
						else if (prevIsNoneCutType)
						{
							buildEdges.Last().EndVertex.Position = new Vector2(toEdgeStartPos.X, fromEdgeEndPos.Y);
							mended = true;
						}
					}
				}
			}


			// Check for intersections between out angular edges that will not be caught by the code that doesn't handle
			// single edges on the ends of patterns. This would lead to invalid geometry,
			// so we need to handle it here.
			if ( !mended )
			{
				// Default codepath
				fromEdgeEndPos = buildEdges.Last().EndVertex.Position;
				toEdgeStartPos = addEdges.First().StartVertex.Position;

				// Ends within 0.1 of each other on an axis are snapped together, so a rounding gap
				// does not produce a tiny extra link edge.
				Double edgeEqualityEpsilon = 0.1;

				if (Math.Abs(fromEdgeEndPos.Y - toEdgeStartPos.Y) < edgeEqualityEpsilon)
					toEdgeStartPos.Y = fromEdgeEndPos.Y;
				if (Math.Abs(fromEdgeEndPos.X - toEdgeStartPos.X) < edgeEqualityEpsilon)
					toEdgeStartPos.X = fromEdgeEndPos.X;

				// Build linkage edges...different behaviours for Top/Both face versus Left/Right face situations
				if (bEdgesVertical)
				{
					if (fromEdgeEndPos.Y < toEdgeStartPos.Y)
					{
						if (fromEdgeEndPos.X == toEdgeStartPos.X)
						{
							Vector2 start = fromEdgeEndPos;
							Vector2 end   = toEdgeStartPos;

							Edge2D stitchEdge = new Edge2D(new Vertex2D(start), new Vertex2D(end), new Bevel2D(), new Bevel2D());
							buildEdges.Add(stitchEdge);
						}
						else
						{
							// Add a middle edge that interpolates the two x positions we have given we know they don't line up
							Double middleHeight = fromEdgeEndPos.Y + (toEdgeStartPos.Y - fromEdgeEndPos.Y) * 0.5;


							Vector2 start1 = fromEdgeEndPos;
							Vector2 end1   = new Vector2(fromEdgeEndPos.X, middleHeight);

							Vector2 start2 = new Vector2(toEdgeStartPos.X, middleHeight);
							Vector2 end2   = toEdgeStartPos;

							Edge2D stitchEdge1 = new Edge2D(new Vertex2D(start1), new Vertex2D(end1), new Bevel2D(), new Bevel2D());
							Edge2D stitchEdge2 = new Edge2D(new Vertex2D(start2), new Vertex2D(end2), new Bevel2D(), new Bevel2D());
							buildEdges.Add(stitchEdge1);
							buildEdges.Add(stitchEdge2);

							fromEdgeEndPos.Y = toEdgeStartPos.Y = middleHeight;
						}
					}
					else if (fromEdgeEndPos.Y > toEdgeStartPos.Y)
					{
						// Edge swaps exist inside existing edges from two cope edges on the same face
						LastError = Error.CornerCopesOnSameFaceIntersect;
					}

					// Edge case where previous if...else builds stitch edges, but sets next edge assuming second stitch will occur...
					if (fromEdgeEndPos.Y == toEdgeStartPos.Y && fromEdgeEndPos.X != toEdgeStartPos.X)
					{
						Edge2D stitchEdge = new Edge2D(new Vertex2D(fromEdgeEndPos), new Vertex2D(toEdgeStartPos), new Bevel2D(), new Bevel2D());
						buildEdges.Add(stitchEdge);
					}
				}
				else
				{
					if (fromEdgeEndPos.X < toEdgeStartPos.X)
					{
						if (fromEdgeEndPos.Y == toEdgeStartPos.Y)
						{
							// Straight line
							Vector2 start = fromEdgeEndPos;
							Vector2 end   = toEdgeStartPos;

							Edge2D stitchEdge = new Edge2D(new Vertex2D(start), new Vertex2D(end), new Bevel2D(), new Bevel2D());
							buildEdges.Add(stitchEdge);
						}
						else
						{
							// Add a middle edge that interpolates the two x positions we have given we know they don't line up
							Double middleWidth = fromEdgeEndPos.X + (toEdgeStartPos.X - fromEdgeEndPos.X) * 0.5;

							Vector2 start1 = fromEdgeEndPos;
							Vector2 end1   = new Vector2(middleWidth, fromEdgeEndPos.Y);

							Vector2 start2 = new Vector2(middleWidth, toEdgeStartPos.Y);
							Vector2 end2   = toEdgeStartPos;

							Edge2D stitchEdge1 = new Edge2D(new Vertex2D(start1), new Vertex2D(end1), new Bevel2D(), new Bevel2D());
							Edge2D stitchEdge2 = new Edge2D(new Vertex2D(start2), new Vertex2D(end2), new Bevel2D(), new Bevel2D());
							buildEdges.Add(stitchEdge1);
							buildEdges.Add(stitchEdge2);

							fromEdgeEndPos.X = toEdgeStartPos.X = middleWidth;
						}
					}

					// Edge case where previous if...else builds stitch edges, but sets next edge assuming second stitch will occur...
					if (fromEdgeEndPos.X == toEdgeStartPos.X &&fromEdgeEndPos.Y != toEdgeStartPos.Y)
					{
						Edge2D stitchEdge = new Edge2D(new Vertex2D(fromEdgeEndPos), new Vertex2D(toEdgeStartPos), new Bevel2D(), new Bevel2D());
						buildEdges.Add(stitchEdge);
					}
				}
			}

			// Add the rest of the edges
			buildEdges.AddRange(addEdges);

			return buildEdges;
		}

		/// <summary>
		/// Note; Some faces have no parameters (that is possible)
		/// </summary>
		private void PreResolveEditedFace(FaceType editedFace, CopeSide editedCopeSide)
		{
			for (Int32 i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; ++i)
			{
				if (mSideParameters[editedCopeSide].CopeParameters[i].Pattern.DelegateResolveEditedFace != null)
				{
					mSideParameters[editedCopeSide].CopeParameters[i].Pattern.DelegateResolveEditedFace(
                        this, editedFace, editedCopeSide);
				}
			}
		}

		private void ResolveInternalPlateOffsets(FaceType editedFace, CopeSide editedCopeSide)
		{
			if (this.PieceView.ShapeType != ShapeType.CircularHollowSection &&
				this.PieceView.ShapeType != ShapeType.CircularSection)
			{
				for (Int32 i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; ++i)
				{
					mSideParameters[editedCopeSide].CopeParameters[i].ResolveInternalPlateOffsets(editedFace, editedCopeSide);
				}
			}
		}

		private FaceType MirrorSharedFaceParameters(FaceType editedFace, CopeSide editedCopeSide)
		{
			FaceType copiedFace = FaceType.Unknown;

			if (this.PieceView.ShapeType != ShapeType.CircularHollowSection &&
				this.PieceView.ShapeType != ShapeType.CircularSection)
			{
				for (Int32 i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; ++i)
				{
					copiedFace = mSideParameters[editedCopeSide].CopeParameters[i].MirrorSharedFaceParameters(
						editedFace, editedCopeSide);
				}
			}
			return copiedFace;
		}

		private void ResolveInternalPlateBevels()
		{
			if (this.PieceView.ShapeType != ShapeType.CircularHollowSection &&
				this.PieceView.ShapeType != ShapeType.CircularSection)
			{
				foreach (CopeSide copeSide in Cope.LeftRightSides)
				{
					for (Int32 i = 0; i < mSideParameters[copeSide].NumCopeParameters; ++i)
					{
						if (!mSideParameters[copeSide].CopeParameters[i].Pattern.IsUnknownCutPattern())
						{
							mSideParameters[copeSide].CopeParameters[i].ResolveInternalPlateBevels();
						}
					}
				}
			}
		}

		public void AddMatchedParameters(CopeParameters newParams,
				Dictionary<FaceType, Int32> startIndicesInFinalEdges,
				Dictionary<FaceType, List<Edge2D>> matchedCopeEdges, Boolean ExceptionIfConflictingPatternExists = true)
		{
			CopeSide copeSide               = newParams.CopeSide;
			SideParameters sideParams       = mSideParameters[copeSide];
			CopePattern newPattern          = newParams.Pattern;
			List<CopeParameters> removeList = new List<CopeParameters>();

			// Remove any conflicting copes..
			foreach (CopeParameters existingParams in sideParams.CopeParameters)
			{
				if (newPattern.ConflictsWith(existingParams.Pattern))
				{
					if (!removeList.Contains(existingParams))
						removeList.Add(existingParams);
				}
			}
			if (removeList.Count > 0)
			{
				//This exception indicates that file contains more than one set of patterns applied over the top
				//of each other. Since we here utilise the Origin patterns to determine how to map positions of
				//faces along the piece, we cannot safely resolve how to deal with the stretching/moving of faces
				//that relies on the structural origin pattern in force!
				if (ExceptionIfConflictingPatternExists)
				{
					throw new Exception("Cope::AddMatchedParameters - Existing parameters conflict with new parameters");
				}

				foreach (CopeParameters toRemove in removeList)
					sideParams.CopeParameters.Remove(toRemove);
			}
			sideParams.CopeParameters.Add(newParams);


			Boolean ctnPatternIsUnknownType = newParams.Pattern.IsUnknownCutPattern();
			foreach (ProfileParameters profileParams in newParams.ProfileParameters.Values)
			{
				FaceType faceType = profileParams.FaceType;

				//preload defensive nulls
				sideParams.SetGeneratedStitchedEdges(faceType, null);
				profileParams.SetGeneratedPartEdges(null, false);

				if (matchedCopeEdges != null && matchedCopeEdges.ContainsKey(faceType))
				{
					sideParams.SetGeneratedStitchedEdges(faceType, matchedCopeEdges[faceType]);

					Int32 paramsOrigin = startIndicesInFinalEdges[faceType];
					List<Edge2D> edgesForParams = new List<Edge2D>();

					// Unknown patterns take every edge from their start index to the end.
					if (ctnPatternIsUnknownType)
					{
						for (Int32 index = paramsOrigin, count = matchedCopeEdges[faceType].Count; index < count; ++index)
							edgesForParams.Add(matchedCopeEdges[faceType][index]);
					}
					else
					{
						Int32 paramsEndIndex = Math.Min(matchedCopeEdges[faceType].Count, paramsOrigin + profileParams.EdgeParameters.Count);

						// Bot-span edges are counted from the end of the edge list. Example: 10
						// edges, origin 0, count 3 takes indices 7 to 9.
						if (profileParams.Pattern.Span == CopeSpan.Bot)
						{
							Int32 t_paramsOrigin    = paramsOrigin;
							Int32 t_paramsEndIndex  = paramsEndIndex;

							paramsOrigin   = matchedCopeEdges[faceType].Count - t_paramsEndIndex;
							paramsEndIndex = matchedCopeEdges[faceType].Count - t_paramsOrigin;

							for (Int32 i = paramsOrigin; i < paramsEndIndex; ++i)
								edgesForParams.Add(matchedCopeEdges[faceType][i]);
						}
						else
						{
							for (Int32 i = paramsOrigin; i < paramsEndIndex; ++i)
								edgesForParams.Add(matchedCopeEdges[faceType][i]);
						}
					}
					
					profileParams.SetGeneratedPartEdges(edgesForParams, false);
				}
			}
		}

		public Int32 ApplyPatternWithDefaults(String newPatternID, CopeSide side, Boolean ApplyDefaultPatternToUndefinedFaces = true, Double midOrigin = 0)
		{
			Int32 primaryParamsUID = -1;
			CopePattern newPattern = CopeLibrary.Pattern(newPatternID);

			if (newPattern != null)
			{
				List<CopeParameters> addedParams = new List<CopeParameters>();

				//Set to user selected pattern, to make validation pass (in CopeParameters).
				//We must now ensure that the nearest coping axis is mApplyingPatternChange (ie, the user's choosen pattern),
				//so that the correct ordering for edit resolution occurs.
				mApplyingPatternChange = newPattern;

				CopeParameters applyParams  = new CopeParameters(this, newPattern, side, Vector2.Zero, null, -1);
				CopeSide applyToSide = applyParams.CopeSide;

				List<CopeParameters> removeParams = new List<CopeParameters>();
				SideParameters sideParams = mSideParameters[applyToSide];

				// First check for pattern conflicts, then apply the new params.
				foreach (CopeParameters existingParams in sideParams.CopeParameters)
				{
					if (newPattern.ConflictsWith(existingParams.Pattern))
					{
						if (!removeParams.Contains(existingParams))
						{
							removeParams.Add(existingParams);
						}
					}
				}
				foreach (CopeParameters toRemove in removeParams)
				{
					if (DebugTextEnabled)
						Debug.WriteLine("Cope: Removing pattern on " + applyToSide + ": " + toRemove.Pattern.ID);
					sideParams.CopeParameters.Remove(toRemove);
				}

				// Then add the user's selected pattern
				if (DebugTextEnabled)
					Debug.WriteLine("Cope: Adding pattern on " + applyToSide + ": " + applyParams.Pattern.ID);
				sideParams.CopeParameters.Add(applyParams);
				addedParams.Add(applyParams);
				

				// Apply to undefined faces?
				if (ApplyDefaultPatternToUndefinedFaces)
				{
					//add default params for missing profiles
					foreach (FaceType faceType in AllFaces)
					{
						Boolean undefinedFace = GetParametersForFace(applyToSide, faceType, CopeSpan.Full) == null;
						if (undefinedFace)
						{
							if (LeftRightSides.Contains(applyToSide))
							{
								Boolean containsTopSpan = GetParametersForFace(applyToSide, faceType, CopeSpan.Top) != null;
								Boolean containsBotSpan = GetParametersForFace(applyToSide, faceType, CopeSpan.Bot) != null;

								if (!containsTopSpan)
								{
									CopeSpan copeSpan = CopeSpan.Top;
									CopePattern noctPattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
									if (noctPattern == null)
									{
										throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType + " | " + copeSpan);
									}
									CopeParameters defaultParams = new CopeParameters(this, noctPattern, side, Vector2.Zero, null, -1);
									sideParams.CopeParameters.Add(defaultParams);
									addedParams.Add(defaultParams);

									if (DebugTextEnabled)
										Debug.WriteLine("Cope: Adding pattern to undefined face " + applyToSide + ": " + defaultParams.Pattern.ID);
								}

								if (!containsBotSpan)
								{
									CopeSpan copeSpan = CopeSpan.Bot;
									CopePattern noctPattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
									if (noctPattern == null)
									{
										throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType + " | " + copeSpan);
									}
									CopeParameters defaultParams = new CopeParameters(this, noctPattern, side, Vector2.Zero, null, -1);
									sideParams.CopeParameters.Add(defaultParams);
									addedParams.Add(defaultParams);

									if (DebugTextEnabled)
										Debug.WriteLine("Cope: Adding pattern to undefined face " + applyToSide + ": " + defaultParams.Pattern.ID);
								}
							}
							else
							{
								Boolean containsMidSpan = GetParametersForFace(applyToSide, faceType, CopeSpan.Mid) != null;
								if (!containsMidSpan)
								{
									CopeSpan copeSpan = CopeSpan.Mid;
									CopePattern noctPattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
									if (noctPattern == null)
									{
										throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType + " | " + copeSpan);
									}
									CopeParameters defaultParams = new CopeParameters(this, noctPattern, side, Vector2.Zero, null, -1);
									sideParams.CopeParameters.Add(defaultParams);
									addedParams.Add(defaultParams);

									if (DebugTextEnabled)
										Debug.WriteLine("Cope: Adding pattern to undefined face " + applyToSide + ": " + defaultParams.Pattern.ID);
								}
							}
						}
					}
				}

				//reset default face origins
				foreach (CopeParameters cp in addedParams)
				{
					foreach (ProfilePattern pp in cp.Pattern.ProfilePatterns.Values)
					{
						FaceType faceType = pp.FaceType;
						// Bot-span faces keep their origin, which matches
						// ProfilePattern.GetParameterEdits.
						if (pp.Span != CopeSpan.Bot)//this line matches the default edit definitions set in ProfilePattern.GetParameterEdits
							sideParams.mFaceOrigins[faceType] = 0;
					}	 
				}

				// Set all variables to default
				Boolean oldBoundsChecking = CopeVariable.BoundsCheckEnabled;
				CopeVariable.BoundsCheckEnabled = false;
				foreach (CopeParameters cope in addedParams)
				{
					CopePattern cp = cope.Pattern;

					foreach (CopeVariablePattern varPat in cope.Pattern.VariablePatterns.Values)
					{
						List<FaceType>  assocFaces = GetAllFacesAssociatedWithVariable(cp.ID, varPat.Name, applyToSide);

						if (CopeLibrary.AngleVariableNames.Contains(varPat.Name))
						{
							// set variables with an angle pattern to their default angle value
							SetVariable(cope, varPat.Name, varPat.DefaultValue);
						}
						else
						{
							// set any other variables to their default distance (percentage of a face edge size)...
							CopeVariable variable;
							if (GetVariable(cope, varPat.Name, out variable))
							{
								Double componentSize = 0;
								CopeEdgeComponent.Component componentUsed = variable.PrimaryEdgeComponent.ComponentType;

								if (componentUsed == CopeEdgeComponent.Component.MidOrigin)
								{
									// Use the supplied value
									componentSize = midOrigin;
								}
								else if (componentUsed == CopeEdgeComponent.Component.BevelDepthA ||
									componentUsed == CopeEdgeComponent.Component.BevelDepthB)
								{
									Boolean onWeb = assocFaces.Contains(FaceType.WebFront) || assocFaces.Contains(FaceType.WebRear);
									Boolean onFlg = assocFaces.Contains(FaceType.TopFlange) || assocFaces.Contains(FaceType.BotFlange);
									// A bevel depth on both web and flange has no single plate
									// thickness to take, so it throws.
									if (onWeb && onFlg)
										throw new Exception("ApplyPatternWithDefaults - Bevel depth variable effects web and flange. Do not know which plate to pull depth from");

									if (onWeb)
										componentSize = this.PieceView.OriginalPiece.Section.WebThickness;
									else
										componentSize = this.PieceView.OriginalPiece.Section.FlangeThickness;
								}
								else
								{
									// Use the size of the relevant face edge (as determined by the component it uses)
									Vector3 pieceSize = new Vector3(
										this.PieceView.OriginalPiece.Section.Depth,
										this.PieceView.OriginalPiece.Section.Width,
										this.PieceView.PieceLength);
									Vector2 printFaceXSize = new Vector2(pieceSize.Z, pieceSize.X);
									Vector2 printFaceYSize = new Vector2(pieceSize.Z, pieceSize.Y);

									Boolean onWeb = assocFaces.Contains(FaceType.WebFront) || assocFaces.Contains(FaceType.WebRear);
									Boolean onFlg = assocFaces.Contains(FaceType.TopFlange) || assocFaces.Contains(FaceType.BotFlange);
									Boolean bBeamCope = side == CopeSide.Top || side == CopeSide.Bot;

									if (bBeamCope)
										componentSize = pieceSize.Z;

									if (onWeb && onFlg)
										componentSize = this.PieceView.HasFlanges() ?
											 Math.Min(printFaceXSize.Y, printFaceYSize.Y) :
											 printFaceXSize.Y;
									else if (onWeb)
										componentSize = printFaceXSize.Y;
									else
										componentSize = printFaceYSize.Y;

									componentSize = Math.Min(componentSize, pieceSize.Z * 0.5);
								}
								Double newValue = varPat.DefaultValue * componentSize;
								SetVariable(cope, varPat.Name, newValue);
							}
						}
					}
				}
				CopeVariable.BoundsCheckEnabled = oldBoundsChecking;

				//now that variables are initialised..recalculate actual values for all variables...
				foreach (CopeParameters cope in addedParams)
				{
					CopePattern cp = cope.Pattern;
					foreach (CopeVariablePattern varPat in cope.Pattern.VariablePatterns.Values)
					{
						// Read the value that was calculated by the initialise loop
						CopeVariable var;
						GetVariable(cope, varPat.Name, out var);

						//recalculate it given that we are reinitialising the mid origin of the piece
						//take a look in ApplyVariablesToPiece to see why doesn't this step isn't redundant.
						this.SetVariable(cope, varPat.Name, var.Value);

						List<FaceType>  assocFaces = GetAllFacesAssociatedWithVariable(cp.ID, varPat.Name, applyToSide);
						foreach (FaceType f in assocFaces)
							this.MirrorSharedFaceParameters(f, side);
					}
				}

				//some defensive code to exceute after initialisation
				foreach (FaceType faceType in AllFaces)
				{
					foreach (CopeSide copeSide in AllSides)
						UpdateGeneratedEdges(faceType, copeSide);
				}


				primaryParamsUID = applyParams.UID;
			}
			return primaryParamsUID;
		}

		public Boolean ImplementsPattern(CopeSide copeSide, String patternID)
		{
			return GetParametersImplementingPattern(copeSide, patternID) != null;
		}
		public CopeParameters GetParametersImplementingPattern(CopeSide copeSide, String patternID)
		{
			CopeParameters retVal = null;
			SideParameters sideParams = mSideParameters[copeSide];
			foreach (CopeParameters cs in sideParams.CopeParameters)
			{
				if (cs.Pattern.ID == patternID)
				{
					retVal = cs;
					break;
				}
			}
			return retVal;
		}

		//--------------------------------------------------------------------------------------------------
		#region Origin determination
		//--------------------------------------------------------------------------------------------------

		public Vector2 SideOrigin(CopeSide copeSide, FaceType face)
		{
			ProfileSide profileSide = CopeSideToProfileSide(face, copeSide);


			Vector2 origin = new Vector2(0, 0);
			if (mPieceView != null)
			{
				// Right side origins sit at the piece length, and Bot origins at the face height.
				// Left and Top origins stay at zero.
				if (profileSide == ProfileSide.Right)
				{
					origin = new Vector2(mPieceView.PieceLength, 0);
				}
				else if (profileSide == ProfileSide.Bot)
				{
					ProfileView view = mPieceView.GetProfileView(face);
					Vector2 heightWidth = view.ProfileSize;
					origin = new Vector2(0, heightWidth.Y);
				}
			}
			return origin;
		}

		/// <summary>
		/// Determines where the face origin is that we will measure its edge cuts from.
		/// This origin is the side bounds of the part, except for the edited face, whos
		/// origin value has been adjusted by the user.
		/// </summary>
		public Double FaceOrigin(CopeSide copeSide, FaceType faceType)
		{
			// FaceOrigins throws for an unknown side, so the null checks here never take effect.
			Dictionary<FaceType, double> faceOrigins = FaceOrigins(copeSide);
			if (faceOrigins != null)
				return faceOrigins[faceType];

			return 0;
		}

		public Boolean SetFaceOrigin(FaceType faceType, CopeSide copeSide, double origin)
		{
			Boolean retVal = false;
			Dictionary<FaceType, double> faceOrigins = FaceOrigins(copeSide);
			if (faceOrigins != null)
			{
				faceOrigins[faceType] = origin;
				retVal = true;
			}
			return retVal;
		}

		#endregion //--------------------------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------------------------
		#region Selection of patterns within GUI controls
		//--------------------------------------------------------------------------------------------------

		private CopeSide   mSelectedSide   = CopeSide.Unknown;
		private FaceType   mSelectedFace   = FaceType.Unknown;
		private CopeSpan   mSelectedSpan   = CopeSpan.Unknown;
		private int        mSelectedUID    = -1;

		internal CopeSide SelectedSide
		{
			get { return mSelectedSide; }
		}
		internal FaceType SelectedFace
		{
			get { return mSelectedFace; }
		}
		internal CopeSpan SelectedSpan
		{
			get { return mSelectedSpan; }
		}
		internal CopeParameters SelectedParameters
		{
			get { return GetParametersWithUID(mSelectedUID); }
		}
		internal CopePattern SelectedPattern
		{
			get
			{
				CopePattern pattern = null;
				CopeParameters cp = SelectedParameters;
				if (cp != null)
					pattern = SelectedParameters.Pattern;
				return pattern;
			}
		}

		/// <summary>
		/// Verifies that the arguments can be safely used to select the
		/// pattern with the specified uid. On success, stored the args.
		/// Returns false on failure.
		/// </summary>
		public bool SetSelection(CopeSide copeSide, FaceType faceType, CopeSpan span, int copeParamsUID)
		{
			bool retVal = false;

			if (mSideParameters.ContainsKey(copeSide))
			{
				foreach (CopeParameters cp in mSideParameters[copeSide].CopeParameters)
				{
					if (cp.UID == copeParamsUID)
					{
						retVal = true;
						break;
					}
				}
			}


			if (retVal)
			{
				mSelectedSide = copeSide;
				mSelectedFace = faceType;
				mSelectedSpan = span;
				mSelectedUID  = copeParamsUID;
			}

			return retVal;
		}

		/// <summary>
		/// Clears the pattern currently selected
		/// </summary>
		public void ClearSelection()
		{
			mSelectedSide = CopeSide.Unknown;
			mSelectedFace = FaceType.Unknown;
			mSelectedSpan = CopeSpan.Unknown;
			mSelectedUID  = -1;
		}

		/// <summary>
		/// Returns true if the args are equal to the values set in SetSelection/ClearSelection.
		/// </summary>
		public bool IsExactSelectedFace(CopeSide copeSide, FaceType faceType, CopeSpan span, int copeParamsUID)
		{
			return (mSelectedSide == copeSide &&
					mSelectedFace == faceType &&
					mSelectedSpan == span &&
					mSelectedUID  == copeParamsUID);
		}

		/// <summary>
		/// Returns true if the pattern with the specified uid is currently selected (via SetSelection).
		/// </summary>
		public bool IsPartOfSelectedPattern(int copeParamsUID)
		{
			return mSelectedUID == copeParamsUID;
		}

		/// <summary>
		/// Returns the first cope that matches the specified criteria.
		/// </summary>
		public ProfileParameters GetParametersForFace(CopeSide copeSide, FaceType faceType, CopeSpan span)
		{
			ProfileParameters retVal = null;

			if (mSideParameters.ContainsKey(copeSide))
			{
				List<CopeParameters> copeParams = mSideParameters[copeSide].CopeParameters;
				if (copeParams != null)
				{
					foreach (CopeParameters cp in copeParams)
					{
						if (cp.ProfileParameters.ContainsKey(faceType))
						{
							ProfilePattern pp = cp.Pattern.ProfilePattern(faceType);
							if (pp.Span == span)
							{
								retVal = cp.ProfileParameters[faceType];
								break;
							}
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns the parameters with the specified uid.
		/// </summary>
		public CopeParameters GetParametersWithUID(int uid)
		{
			CopeParameters copeParams = null;
			// Only the inner loop breaks, so a UID repeated across sides returns the last match.
			foreach (SideParameters side in mSideParameters.Values)
			{
				foreach (CopeParameters cp in side.CopeParameters)
				{
					if (cp.UID == uid)
					{
						copeParams = cp;
						break;
					}
				}
			}
			return copeParams;
		}
		
		#endregion //--------------------------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------------------------
		#region Geometry for rendering..constructed post edit state resolve
		//--------------------------------------------------------------------------------------------------

		public List<Edge2D> EdgesForFace(FaceType faceType, CopeSide copeSide)
		{
			Dictionary<FaceType, List<Edge2D>> edges = mSideParameters[copeSide].GeneratedStitchedEdges;
			if (edges != null && edges.ContainsKey(faceType))
			{
				return edges[faceType];
			}
			return null;
		}

		internal Dictionary<FaceType, List<Edge2D>> ExtractCopeEdgesAndValidateEditable(CopeSide copeSide)
		{
			Dictionary<FaceType, List<Edge2D>> edges = new Dictionary<FaceType, List<Edge2D>>();

			FaceType[] faces = new FaceType[] {FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear};
			foreach (FaceType face in faces)
			{
				ProfileView view = mPieceView.GetProfileView(face);

				if (view != null)
				{
					Int32 iStart = -1, iEnd = -1;
					Loop2D firstLoop, lastLoop;

					FindCopeEndsInProfile(copeSide, face, out firstLoop, out iStart, out lastLoop, out iEnd);

					List<Edge2D> edgeList = new List<Edge2D>();

					// A missing range makes the whole cope read-only. The exceptions are absent
					// flanges, and top/bottom sides whose neighbouring ends lie on different
					// loops.
					if (iStart == -1 || iEnd == -1)
					{
						// Flanges that don't exist on the shape have no edges to find.
						Boolean ignoreFace = (face == FaceType.TopFlange || face == FaceType.BotFlange) &&
							mPieceView.HasFlanges() == false;

						if ((copeSide == CopeSide.Top || copeSide == CopeSide.Bot) && firstLoop != lastLoop)
						{
							ignoreFace = true;
						}

						if (ignoreFace == false)
						{
							mEditable = false;
						}
					}
					else
					{
						if (firstLoop != lastLoop)
							throw new Exception("ExtractCopeEdgesAndValidateEditable: Profile loops for start & end are not same!");

						Loop2D profileLoop = firstLoop;

						// A start index past the end index means the range wraps round the end of
						// the loop.
						if (iStart <= iEnd)
						{
							for (Int32 i = iStart; i <= iEnd; ++i)
							{
								edgeList.Add(profileLoop.Edges[i].Clone());
							}
						}
						else
						{
							for (Int32 i = iStart; i < profileLoop.Edges.Count; ++i)
							{
								edgeList.Add(profileLoop.Edges[i].Clone());
							}
							for (Int32 i = 0; i <= iEnd; ++i)
							{
								edgeList.Add(profileLoop.Edges[i].Clone());
							}
						}

						// The edges from the PrintFaces are going to be in a different orientation to the targets (CopeSides)...
						// so flip them here to match cope sides...

						if (CopeEdgesReversed(face, copeSide))
						{
							foreach (var vertex in edgeList)
								vertex.Reverse();
							edgeList.Reverse();
						}

						edges.Add(face, edgeList);
					}


				}
			}


			return edges;
		}

		/// <summary>
		/// Returns the Loop2d on which the cope is and the start index and end index of the cope relative to the printing orientation of the face.
		/// </summary>
		public Boolean FindCopeEndsInProfile(CopeSide copeSide, FaceType faceType,
			out Loop2D firstLoop, out Int32 first, out Loop2D lastLoop, out Int32 last)
		{
			// Returns false with both indices at -1 when no range is found, including when there
			// is no view.
			last = first = -1;
			firstLoop = lastLoop = null;

			ProfileView view = this.PieceView.GetProfileView(faceType);
			ProfileSide profileSide = CopeSideToProfileSide(faceType, copeSide);


			if (view != null)
			{
				//The left-right sides can actually straddle both top and bottom profile lines.
				//So we cannot just use the index options default in the OutsideProfileView (which
				//only has one loop). We need the mechanism that was in ProfileView (which is what that mechanism/class was intended for)
				//in the first place.
				if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
				{
					Int32 l_firstLeftIndex = -1, r_firstLeftIndex = -1;
					Int32 l_lastRightIndex = -1, r_lastRightIndex = -1;
					Loop2D l_firstLoopLeft, r_firstLoopLeft;
					Loop2D l_lastLoopRight, r_lastLoopRight;

					FindCopeEndsInProfile(CopeSide.Left,  faceType, out l_firstLoopLeft, out l_firstLeftIndex, out r_firstLoopLeft, out r_firstLeftIndex);
					FindCopeEndsInProfile(CopeSide.Right, faceType, out l_lastLoopRight, out l_lastRightIndex, out r_lastLoopRight, out r_lastRightIndex);

					if (l_firstLeftIndex != -1 && l_lastRightIndex != -1 &&
						r_firstLeftIndex != -1 && r_lastRightIndex != -1)
					{
						if (profileSide == ProfileSide.Top)
						{

							firstLoop = r_lastLoopRight;
							first = firstLoop.AddToEdgeIndex(r_lastRightIndex, 1);

							lastLoop = l_firstLoopLeft;
							last = lastLoop.AddToEdgeIndex(l_firstLeftIndex, -1);
						}
						else
						{
							firstLoop = r_firstLoopLeft;
							first = firstLoop.AddToEdgeIndex(r_firstLeftIndex, 1);

							lastLoop = l_lastLoopRight;
							last = lastLoop.AddToEdgeIndex(l_lastRightIndex, -1);
						}

						//Make sure we didn't mix inner/outer profile geometry...
						if (firstLoop != lastLoop)
						{
							last = first = -1;
						}
					}
				}
				else
				{
					view.FindCopeFirstEdgeIndex( profileSide, out firstLoop, out first );
					view.FindCopeLastEdgeIndex(profileSide, out lastLoop, out last);

					//Make sure we didn't mix inner/outer profile geometry...
					if (firstLoop != lastLoop)
					{
						last = first = -1;
					}

					// Handle Haunch detection
					if (mHaunch[faceType].mAppliedToProfile)
					{
						bool faceTopIsApex = mHaunch[faceType].mApexAtFaceTop;

						if (faceTopIsApex)
						{
							if (profileSide == ProfileSide.Left)
							{
								first = mHaunch[faceType].mStartIndexOfLeftEdges;
							}
							else if (profileSide == ProfileSide.Right)
							{
								Int32 haunchIndex = mHaunch[faceType].mStartIndexOfLeftEdges;
								Loop2D profileLoop = view.GetExternalProfileLoop(ProfileSide.Left);
								last = profileLoop.AddToEdgeIndex(haunchIndex, -1);
							}
						}
						else
						{
							if (profileSide == ProfileSide.Left)
							{
								last = mHaunch[faceType].mStartIndexOfLeftEdges;
							}
							else if (profileSide == ProfileSide.Right)
							{
								Int32 haunchIndex = mHaunch[faceType].mStartIndexOfLeftEdges;
								Loop2D profileLoop = view.GetExternalProfileLoop(ProfileSide.Left);
								first = profileLoop.AddToEdgeIndex(haunchIndex, 1);
							}
						}
					}
					else if (IsCutOffByHaunch(faceType))
					{
						// When an edge cuts another edge, the original indices that we gather from the piece view don't line up
						// so here we redo the raw lookup on a solid geometry created by the cut-off face(s)

						if (mCutOffFaceGeometry.ContainsKey(faceType) &&
							mCutOffFaceGeometry[faceType].mActive &&
							mCutOffFaceGeometry[faceType].mSolid != null)
						{
							// The view's solid is swapped temporarily for the saved cut-off solid
							// so that the index lookup runs on that geometry. The original solid
							// is always put back afterwards.
							Solid2D preserve = view.SolidGeometry;
							view.SolidGeometry = mCutOffFaceGeometry[faceType].mSolid;

							view.FindCopeFirstEdgeIndex( profileSide, out firstLoop, out first );
							view.FindCopeLastEdgeIndex(  profileSide, out lastLoop, out last );

							view.SolidGeometry = preserve;
						}
					}
				}
			}


			return first != -1 && last != -1;
		}

		#endregion //--------------------------------------------------------------------------------------------------

		public void ClearDetectedHaunch(FaceType editedFace)
		{
			mHaunch[editedFace].mDetected = false;
			mHaunch[editedFace].mFacesCutOff.Clear();
		}

		public void OnDetectedHaunch(FaceType editedFace, Vector2 intersectionPoint, Boolean apexAtTop)
		{
			mHaunch[editedFace].mDetected = true;
			// The haunch may cover internal plates. Plates lying wholly beyond the intersection Y
			// toward the apex have both of their faces marked as cut off.
			mHaunch[editedFace].mIntersectPos = mHaunch[editedFace].mIntersectPos = intersectionPoint;
			mHaunch[editedFace].mApexAtFaceTop = apexAtTop;

			// Haunch might cut into internal plates - clip cope to stop at the IP.
			if (this.PieceView.ShapeType != ShapeType.CircularHollowSection &&
				this.PieceView.ShapeType != ShapeType.CircularSection)
			{
				ProfileView cutProfile = mPieceView.GetProfileView(editedFace);

				foreach (InternalPlateDef ip in this.PieceView.GetProfileView(editedFace).InternalPlates)
				{
					Double ipTop, ipBot;
					if (cutProfile.GetInternalPlateYPositions(
								ProfileView.InternalFaceTypeToFaceType(ip.FaceTypes.First),
								out ipTop, out ipBot))
					{
						Boolean eliminate = mHaunch[editedFace].mApexAtFaceTop ? ipTop <= mHaunch[editedFace].mIntersectPos.Y : ipBot >= mHaunch[editedFace].mIntersectPos.Y;
						
						if (eliminate)
						{
							FaceType eliminatedFace = ProfileView.InternalFaceTypeToFaceType(ip.FaceTypes.First);
							if (!mHaunch[editedFace].mFacesCutOff.Contains(eliminatedFace))
							{
								mHaunch[editedFace].mFacesCutOff.Add(eliminatedFace);
							}

							eliminatedFace = ProfileView.InternalFaceTypeToFaceType(ip.FaceTypes.Second);
							if (!mHaunch[editedFace].mFacesCutOff.Contains(eliminatedFace))
							{
								mHaunch[editedFace].mFacesCutOff.Add(eliminatedFace);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the generated profile edges for all copes defined on each of the four
		/// faces (webs & flanges) and inserts them into the profile views for the piece.
		/// </summary>
		public void ApplyToProfileView()
		{
			FaceType[] faces = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };
			foreach (FaceType faceType in faces)
			{
				ProfileView profileView = this.PieceView.GetProfileView(faceType);
				if (profileView != null)
				{
					// A face cut off by a haunch keeps a copy of its solid geometry, and its loops
					// are cleared. When the face is uncut later, the copy is put back below.
					if (IsCutOffByHaunch(faceType))
					{
						if (profileView.SolidGeometry.HasAnyGeometry())
						{
							mCutOffFaceGeometry[faceType].mSolid = profileView.SolidGeometry.Clone();
							mCutOffFaceGeometry[faceType].mActive = true;

							profileView.RemoveAllProfileLoops();
						}
						// The face being cut off has already had its profile stored off in its associate face, so no need to do anything here
					}
					else
					{
						Boolean wasPreviouslyApplied = mCutOffFaceGeometry[faceType].mActive;
						// Restores the geometry saved while the face was cut off, so the normal
						// index lookups work on the full profile again.
						if (mCutOffFaceGeometry[faceType].mActive)
						{
							profileView.SolidGeometry = mCutOffFaceGeometry[faceType].mSolid;
							mCutOffFaceGeometry[faceType].mActive = false;
						}

						Dictionary<CopeSide, Int32> startIndex = new Dictionary<CopeSide, int>();
						Dictionary<CopeSide, Int32> endIndex   = new Dictionary<CopeSide, int>();
						Dictionary<CopeSide, Loop2D> profile   = new Dictionary<CopeSide, Loop2D>();

						foreach (CopeSide copeSide in Cope.AllSides)
						{
							Int32 iStart = -1, iEnd = -1;
							Loop2D firstLoop, lastLoop;

							FindCopeEndsInProfile(copeSide, faceType, out firstLoop, out iStart, out lastLoop, out iEnd);

							profile.Add(copeSide, firstLoop == lastLoop ? firstLoop : null);
							startIndex.Add(copeSide, iStart);
							endIndex.Add(copeSide, iEnd);
						}


						// Top and bottom sides are inserted before left and right, so the index
						// lookups for the left and right sides see the loop after the top and
						// bottom edges are already in place.
						foreach (CopeSide copeSide in Cope.AllSidesLeftRightLast)
						{
							ProfileSide profileSide  = CopeSideToProfileSide(faceType, copeSide);
							List<Edge2D> copeEdges   = CloneEdgesForProfileInsertion(faceType, copeSide);

							if (copeEdges == null)
								continue;

							// After each insertion into a loop, the indices go stale unless solid
							// geometry was restored, so the cope ends are looked up again before
							// each side. When cut-off geometry was just restored, the indices
							// gathered above are reused as they are.
							if (!wasPreviouslyApplied)
							{
								foreach (CopeSide copeSide2 in Cope.AllSides)
								{
									Int32 iStart = -1, iEnd = -1;
									Loop2D firstLoop, lastLoop;

									FindCopeEndsInProfile(copeSide2, faceType, out firstLoop, out iStart, out lastLoop, out iEnd);

									profile[copeSide2] = firstLoop == lastLoop ? firstLoop : null;
									startIndex[copeSide2] = iStart;
									endIndex[copeSide2]   = iEnd;
								}
							}

							Loop2D profileLoop = profile[copeSide];
							Int32 profileStart = startIndex[copeSide];
							Int32 profileEnd   = endIndex[copeSide];



							// Connect the start and end points of the haunch edge so that they line up
							// with the the stored mIntersectPos in the top or bottom faces.
							if (Cope.LeftRightSides.Contains(copeSide))
							{
								if (Haunch[faceType].mDetected)
								{
									if (Haunch[faceType].mApexAtFaceTop)
										copeEdges[0].StartVertex.Position = Haunch[faceType].mIntersectPos;
									else
										copeEdges[0].EndVertex.Position = Haunch[faceType].mIntersectPos;

									// Haunch going into a web has to be applied to the profile view...
									if (Haunch[faceType].mAppliedToProfile == false)
									{
										// Remove edges that we will be replacing with our custom left-right cope sides given we detected a haunch on what is normally an 'overall' side
										Int32 startIndexTemp = Haunch[faceType].mApexAtFaceTop ?
											profileLoop.AddToEdgeIndex(startIndex[CopeSide.Right], 1) :
											profileLoop.AddToEdgeIndex(endIndex[CopeSide.Left], 1);

										Int32 endIndexTemp = Haunch[faceType].mApexAtFaceTop ?
											profileLoop.AddToEdgeIndex(startIndex[CopeSide.Left], -1) :
											profileLoop.AddToEdgeIndex(endIndex[CopeSide.Right], -1);

										// The list of indices shift when we remove edges..so we have to account for them to keep them correct.
										profileStart = IndexAfterRemovingEdgesFromLoop(profileLoop, profileStart, startIndexTemp, endIndexTemp);
										profileEnd   = IndexAfterRemovingEdgesFromLoop(profileLoop, profileEnd, startIndexTemp, endIndexTemp);

										RemoveEdgesFromLoop(profileLoop, startIndexTemp, endIndexTemp);

										// The remapped start index is recorded so that
										// FindCopeEndsInProfile and a later haunch removal can
										// locate the haunch edges again.
										Haunch[faceType].mStartIndexOfLeftEdges = profileStart;
										Haunch[faceType].mAppliedToProfile = true;
									}
								}
								else if (Haunch[faceType].mAppliedToProfile)
								{
									if (Haunch[faceType].mApexAtFaceTop)
									{
										Vector2 leftEndPos = copeEdges[0].StartVertex.Position;
										Vector2 launchLeft  = leftEndPos;
										Vector2 launchRight = leftEndPos;

										if (leftEndPos.X < mPieceView.PieceLength * 0.5)
											launchLeft += copeSide == CopeSide.Left ? Vector2.XAxis : -Vector2.XAxis;
										else
											launchRight += copeSide == CopeSide.Left ? -Vector2.XAxis : Vector2.XAxis;

										Edge2D launchEdge = new Edge2D(new Vertex2D(launchLeft), new Vertex2D(launchRight), new Bevel2D(), new Bevel2D());
										copeEdges.Insert(0, launchEdge);
									}
									else
									{
										Vector2 rightEndPos = copeEdges[0].EndVertex.Position;
										Vector2 launchLeft   = rightEndPos;
										Vector2 launchRight  = rightEndPos;

										if (rightEndPos.X < mPieceView.PieceLength * 0.5)
											launchRight += copeSide == CopeSide.Left ? Vector2.XAxis : -Vector2.XAxis;
										else
											launchLeft += copeSide == CopeSide.Left ? -Vector2.XAxis : Vector2.XAxis;

										Edge2D launchEdge = new Edge2D(new Vertex2D(launchLeft), new Vertex2D(launchRight), new Bevel2D(), new Bevel2D());
										copeEdges.Add(launchEdge);
									}

									profileStart = profileEnd = Haunch[faceType].mStartIndexOfLeftEdges;
									Haunch[faceType].mAppliedToProfile = false;
								}
							}
							else if (Cope.TopBotSides.Contains(copeSide))
							{
								if (Haunch[faceType].mDetected || Haunch[faceType].mAppliedToProfile)
								{
									// The side that holds the haunch apex loses its top/bottom
									// stitching so that the corner copes can meet directly.
									if ((Haunch[faceType].mApexAtFaceTop && profileSide == ProfileSide.Top) ||
										(!Haunch[faceType].mApexAtFaceTop && profileSide == ProfileSide.Bot))
									{
										//remove top/bot stitching, because we want a nice corner cope now.
										profileStart = profileEnd = -1;
									}
								}
							}

							if (profileStart != -1 && profileEnd != -1)
							{
								// Generated edges run in cope-side order. Right and Top profile
								// sides store them in the opposite direction, so both each edge
								// and the list order are reversed before insertion.
								if (CopeEdgesReversed(faceType, copeSide))
								{
									if (copeEdges != null)
									{
										foreach (Edge2D edge in copeEdges)
											edge.Reverse();
										copeEdges.Reverse();
									}
								}
								int removed = RemoveEdgesFromLoop(profileLoop, profileStart, profileEnd);
								// The cope edges go in where the removed range began, which is 0
								// when the range wrapped.
								profileLoop.Edges.InsertRange(removed, copeEdges);
							}
						}
					}
				}
			}
		}

		private List<Edge2D> CloneEdgesForProfileInsertion(FaceType faceType, CopeSide copeSide)
		{
			List<Edge2D> edges      = EdgesForFace(faceType, copeSide);
			List<Edge2D> clonedList = null;

			if (edges != null)
			{
				clonedList = new List<Edge2D>();
				foreach (Edge2D edge in edges)
				{
					clonedList.Add(edge.Clone());
				}
			}
			return clonedList;
		}

		public Boolean IsCutOffByHaunch(FaceType faceType)
		{
			Boolean retVal = false;
			FaceType[] faces = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };
			foreach (FaceType face in faces)
			{
				if (Haunch[face].mFacesCutOff.Contains(faceType))
				{
					// True if any face's haunch lists this face as cut off.
					retVal = true;
					break;
				}
			}
			return retVal;
		}

		private int IndexAfterRemovingEdgesFromLoop(Loop2D profileLoop, Int32 index, Int32 startIndex, Int32 endIndex)
		{
			int newIndex;
			if (endIndex < startIndex)
			{
				// Wrapped case example: 10 edges, start 8, end 1. Edges 8,9 and 0,1 go, so 6
				// remain. Index 5 becomes 5 - 2 = 3, and a removed index maps to 6 - 1 = 5.
				int elementsAtEndOfArray			= profileLoop.Edges.Count - startIndex;
				int numElementsMiddleSectionExclusive = endIndex + 1;
				int arrayIndexAfterEnd			= numElementsMiddleSectionExclusive + elementsAtEndOfArray;
				int totalElementsLeft			= profileLoop.Edges.Count - arrayIndexAfterEnd;

				if (index > endIndex && index < startIndex)
				{
					newIndex = index - numElementsMiddleSectionExclusive;
				}
				else
				{
					newIndex = totalElementsLeft - 1;
				}
				
			}
			else
			{
				// Plain case example: 10 edges, start 3, end 5. Index 7 becomes 4, index 4 becomes
				// 2 and index 1 is unchanged. With start 0, a removed index wraps to the new last
				// edge, totalElementsLeft - 1.
				int numElements		= endIndex - startIndex + 1;
				int totalElementsLeft = profileLoop.Edges.Count - numElements;

				if (index > endIndex)
				{
					newIndex = index - numElements;
				}
				else if (index >= startIndex)
				{
					if ( startIndex == 0)
						newIndex = totalElementsLeft - 1;
					else
						newIndex = startIndex - 1;
				}
				else
				{
					newIndex = index;
				}
			}
			return newIndex;
		}

		// Handles the start/end index pairs with wrapping.
		private int RemoveEdgesFromLoop(Loop2D profileLoop, int startIndex, int endIndex)
		{
			int retIndex;
			if (endIndex < startIndex)
			{
				// Remove edges at the end of the array first to avoid invalidating indices
				int elementsAtEndOfArray = profileLoop.Edges.Count - startIndex;
				profileLoop.Edges.RemoveRange(startIndex, elementsAtEndOfArray);
				profileLoop.Edges.RemoveRange(0, endIndex + 1);
				retIndex = 0;
			}
			else
			{
				int elements = endIndex - startIndex + 1;
				profileLoop.Edges.RemoveRange(startIndex, elements);
				retIndex = startIndex;
			}

			return retIndex;
		}

	}
}
