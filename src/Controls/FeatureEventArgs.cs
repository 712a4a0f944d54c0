namespace TALLENEX.Applications.Cam.Controls {
	#region Using

	using System;
	using System.Collections.Generic;

	#endregion

	/// <summary>Feature Event arguments.</summary>
	public class FeatureEventArgs : EventArgs {
		/// <summary>
		/// Holds the caller's list itself, not a copy, so handlers see later changes to it and may
		/// change it.
		/// </summary>
		private List<ISelectable> mFeatures;

		/// <summary>Initializes a new instance of the FeatureEventArgs class.</summary>
		/// <param name="features">Features.</param>
		public FeatureEventArgs(List<ISelectable> features) {
			// A null list is stored as given.
			mFeatures = features;
		}

		/// <summary>Get a list of features.</summary>
		public List<ISelectable> Features {
			get { return mFeatures; }
		}
	}
}
