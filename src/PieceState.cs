/*
 * Takes snapshots of the editable contents of a PieceView and puts them back, to support undo and
 * redo. PieceState.SavePieceState deep-copies the profile solid geometry, holes, measurements,
 * scribes and length, plus the width for plates. RestorePieceState clears the view's lists and
 * writes fresh clones back, so a snapshot is never shared with the live view and can be restored
 * more than once. UndoManager holds the current snapshot between an undo stack and a redo stack;
 * callers call SaveState after each edit, and Undo or Redo move the current snapshot onto the
 * opposite stack. Around each restore the cope selection is recorded and then reapplied.
 */
using System.Collections.Generic;

using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
	public class PieceState
	{
		/// <summary>
		/// One cloned Solid2D per face; Dictionary.Add in SavePieceState throws if two profile
		/// views report the same FaceType.
		/// </summary>
		Dictionary<FaceType, Solid2D>		mSolidGeometry		= new Dictionary<FaceType, Solid2D>();
		List<HoleView>						mHoles				= new List<HoleView>();
		List<Measurement>					mMeasurements		= new List<Measurement>();
		List<Scribe>						mScribes			= new List<Scribe>();
		double								mLength;
		/// <summary>
		/// Only set when the original piece is a plate, otherwise left at 0; restore reads it only
		/// for plates.
		/// </summary>
		double								mWidth;

		public void RestorePieceState(PieceView pieceView)
		{
			pieceView.Holes.Clear();
			pieceView.Scribes.Clear();
			pieceView.Measurements.Clear();

			foreach(KeyValuePair<FaceType, Solid2D> faceToSolidGeometry in mSolidGeometry)
			{
				FaceType		faceType		= faceToSolidGeometry.Key;
				Solid2D			solidGeometry	= faceToSolidGeometry.Value;
				ProfileView		profileView		= pieceView.GetProfileView(faceType);

				// Faces with no matching profile view in the target are skipped silently.
				if(profileView != null)
					profileView.SolidGeometry = solidGeometry.Clone();
			}

			// Maps each original group to a single clone so holes that shared a group still share
			// one group afterwards; three holes in group G all end up pointing at the same clone
			// G'.
			var				holeGroupMap		= new Dictionary<HoleViewGroup, HoleViewGroup>();

			foreach(HoleView holeView in this.mHoles)
			{
				if(holeView.Group != null && !holeGroupMap.ContainsKey(holeView.Group))
					holeGroupMap.Add(holeView.Group, holeView.Group.Clone());
			}

			foreach(HoleView holeView in mHoles)
			{
				HoleView					clonedHole	= holeView.Clone();

				// get the holes to hook to the new group clones
				if(clonedHole.Group != null && holeGroupMap.ContainsKey(clonedHole.Group))
				{
					// ensure they are of the new group clones now
					clonedHole.Group				= holeGroupMap[clonedHole.Group];
				}

				pieceView.Holes.Add(clonedHole);
			}

			foreach(Measurement measurement in mMeasurements)
				pieceView.Measurements.Add(measurement.Clone());

			foreach(Scribe scribe in mScribes)
				pieceView.Scribes.Add(scribe.Clone());

			// Length is only reset when it differs from the view's current length.
			if(mLength != pieceView.PieceLength)
			{
				pieceView.SetPieceLength(mLength, true);
			}

			if(pieceView.OriginalPiece.IsAPlate() && mWidth != pieceView.OriginalPiece.Section.Depth) pieceView.SetPieceWidth(mWidth, true);

			// Runs after geometry and holes are restored so copes are detected from the restored
			// state.
			pieceView.ReDetectCopes();
		}

		public static PieceState SavePieceState(PieceView pieceView)
		{
			PieceState				result				= new PieceState();

			// get our solid geometry
			foreach(ProfileView profileView in pieceView.ProfileViews)
			{
				result.mSolidGeometry.Add(profileView.FaceType, profileView.SolidGeometry.Clone());
			}

			var						holeGroupMap		= new Dictionary<HoleViewGroup, HoleViewGroup>();

			foreach(HoleView holeView in pieceView.Holes)
			{
				if(holeView.Group != null && !holeGroupMap.ContainsKey(holeView.Group))
					holeGroupMap.Add(holeView.Group, holeView.Group.Clone());
			}

			foreach(HoleView holeView in pieceView.Holes)
			{
				HoleView				clonedHole	= holeView.Clone();

				// get the holes to hook to the new group clones
				if(clonedHole.Group != null && holeGroupMap.ContainsKey(clonedHole.Group))
				{
					// ensure they are of the new group clones now
					clonedHole.Group				= holeGroupMap[clonedHole.Group];
				}

				result.mHoles.Add(clonedHole);
			}

			foreach(Measurement measurement in pieceView.Measurements)
				result.mMeasurements.Add(measurement.Clone());

			foreach(Scribe scribe in pieceView.Scribes)
				result.mScribes.Add(scribe.Clone());

			result.mLength		= pieceView.PieceLength;

			if(pieceView.OriginalPiece.IsAPlate()) result.mWidth = pieceView.OriginalPiece.Section.Depth;

			return result;
		}
	}

	public class UndoManager
	{
		readonly PieceView				mPieceView;

		Stack<PieceState>				mUndoStack						= new Stack<PieceState>();
		Stack<PieceState>				mRedoStack						= new Stack<PieceState>();
		PieceState						mCurrentState					= null;

		FaceType						mPreStateChangeSelectedFace;
		CopeSide						mPreStateChangeSelectedSide;
		CopeSpan						mPreStateChangeSelectedSpan;
		int								mPreStateChangeSelectedUID;

		public UndoManager(PieceView pieceView)
		{
			this.mPieceView			= pieceView;

			// Takes the initial snapshot as the current state, so the undo stack starts empty and
			// CanUndo is false.
			SaveState();
		}

		public bool CanUndo
		{
			get { return this.mUndoStack.Count > 0; }
		}

		public bool CanRedo
		{
			get { return this.mRedoStack.Count > 0; }
		}

		void RestorePieceState(PieceState pieceState)
		{
			PreStateRestore();
			pieceState.RestorePieceState(this.mPieceView);
			mCurrentState		= pieceState;
			this.mPieceView.RefreshLayout();
			PostStateRestore();
		}

		void PreStateRestore()
		{
			mPreStateChangeSelectedFace		= mPieceView.Cope.SelectedFace;
			mPreStateChangeSelectedSide		= mPieceView.Cope.SelectedSide;
			mPreStateChangeSelectedSpan		= mPieceView.Cope.SelectedSpan;
			// Stores -1 when no cope parameters are selected.
			mPreStateChangeSelectedUID		= mPieceView.Cope.SelectedParameters == null ? -1 : mPieceView.Cope.SelectedParameters.UID;
		}
		void PostStateRestore()
		{
			mPieceView.Cope.ClearSelection();

			// When the exact selection can't be reapplied, falls back to the first pattern on the
			// same side that implements the saved face and span.
			if(!mPieceView.Cope.SetSelection(mPreStateChangeSelectedSide, mPreStateChangeSelectedFace, mPreStateChangeSelectedSpan, mPreStateChangeSelectedUID))
			{
				// if didn't work directly, try to find another suitable pattern to select
				SideParameters					sideParams		= mPieceView.Cope.GetSideParameters(mPreStateChangeSelectedSide);

				if(sideParams != null)
				{
					foreach(CopeParameters copeParams in sideParams.CopeParameters)
					{
						if(copeParams.Pattern.ImplementsFaceAndSpan(mPreStateChangeSelectedFace, mPreStateChangeSelectedSpan, false))
						{
							mPieceView.Cope.SetSelection(mPreStateChangeSelectedSide, mPreStateChangeSelectedFace, mPreStateChangeSelectedSpan, copeParams.UID);
							break;
						}
					}
				}
			}
		}

		public bool Undo()
		{
			if(mUndoStack.Count == 0) return false;

			// The state being left goes onto the redo stack before the undo state replaces it, so
			// Redo can return to it.
			mRedoStack.Push(mCurrentState);

			PieceState			undoState			= mUndoStack.Pop();
			RestorePieceState(undoState);

			return true;
		}

		public bool Redo()
		{
			if(mRedoStack.Count == 0) return false;

			mUndoStack.Push(mCurrentState);

			PieceState			redoState			= mRedoStack.Pop();
			RestorePieceState(redoState);

			return true;
		}

		public void SaveState()
		{
			// Null only on the first call from the constructor.
			if(mCurrentState != null)
				mUndoStack.Push(mCurrentState);

			mCurrentState		= PieceState.SavePieceState(this.mPieceView);

			// A new edit starts a new branch of history, so older redo states are discarded.
			mRedoStack.Clear();
		}
	}
}
