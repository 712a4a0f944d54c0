namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Fittings that mark one thing together: a weld, or the layout of a part on the piece.
    /// </summary>
    [Serializable]
    public class FittingGroup
    {
        #region Enumerations

        /// <summary>
        /// What a group of fittings marks.
        /// </summary>
        [Serializable]
        public enum GroupType
        {
            /// <summary>
            /// A plain group with no marking data.
            /// </summary>
            Default = 0,

            /// <summary>
            /// The marking of a weld (data: <see cref="FittingGroupWeldMarkingData"/>).
            /// </summary>
            WeldMarking,

            /// <summary>
            /// The layout marking of a part (data: <see cref="FittingGroupLayoutMarkingData"/>).
            /// </summary>
            LayoutMarking
        }

        #endregion

        #region Data

        private GroupType mGroupType;
        private FittingGroupData mData;
        private List<Fitting> mFittings = new List<Fitting>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty group with its marking data (null for a Default group).
        /// </summary>
        public FittingGroup(GroupType groupType, FittingGroupData data)
        {
            mGroupType = groupType;
            mData = data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// What the group marks.
        /// </summary>
        public GroupType TypeOfGroup
        {
            get { return mGroupType; }
        }

        /// <summary>
        /// The marking data of the group, or null.
        /// </summary>
        public FittingGroupData Data
        {
            get { return mData; }
        }

        /// <summary>
        /// The fittings of the group; each is also in the piece's Fittings.
        /// </summary>
        public List<Fitting> Fittings
        {
            get { return mFittings; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a fitting to the group.
        /// </summary>
        public void AddFitting(Fitting fitting)
        {
            mFittings.Add(fitting);
        }

        #endregion
    }

    /// <summary>
    /// The marking data of a fitting group.
    /// </summary>
    [Serializable]
    public abstract class FittingGroupData
    {
    }

    /// <summary>
    /// The weld a group marks and the two parts it joins.
    /// </summary>
    [Serializable]
    public class FittingGroupWeldMarkingData : FittingGroupData
    {
        private Guid mWeldGuid;
        private Guid mPrimaryGuid;
        private Guid mSecondaryGuid;

        /// <summary>
        /// Creates the data of a weld between a primary and a secondary part.
        /// </summary>
        public FittingGroupWeldMarkingData(Guid weldGuid, Guid primaryGuid, Guid secondaryGuid)
        {
            mWeldGuid = weldGuid;
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// The weld.
        /// </summary>
        public Guid WeldGuid
        {
            get { return mWeldGuid; }
        }

        /// <summary>
        /// The part the weld is on.
        /// </summary>
        public Guid PrimaryGuid
        {
            get { return mPrimaryGuid; }
        }

        /// <summary>
        /// The part welded to it.
        /// </summary>
        public Guid SecondaryGuid
        {
            get { return mSecondaryGuid; }
        }
    }

    /// <summary>
    /// The part whose layout a group marks, and the part it is laid out on.
    /// </summary>
    [Serializable]
    public class FittingGroupLayoutMarkingData : FittingGroupData
    {
        private Guid mPrimaryGuid;
        private Guid mSecondaryGuid;

        /// <summary>
        /// Creates the layout data of a secondary part on a primary part.
        /// </summary>
        public FittingGroupLayoutMarkingData(Guid primaryGuid, Guid secondaryGuid)
        {
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// The part the layout is marked on.
        /// </summary>
        public Guid PrimaryGuid
        {
            get { return mPrimaryGuid; }
        }

        /// <summary>
        /// The part whose layout is marked.
        /// </summary>
        public Guid SecondaryGuid
        {
            get { return mSecondaryGuid; }
        }
    }
}
