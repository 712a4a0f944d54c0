namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A set of holes of a piece laid out together: a row, a column or an array.
    /// </summary>
    [Serializable]
    public class HoleGroup
    {
        #region Enumerations

        /// <summary>
        /// How the holes of a group are laid out.
        /// </summary>
        [Serializable]
        public enum GroupType
        {
            /// <summary>
            /// A row along the piece (X).
            /// </summary>
            Row = 0,

            /// <summary>
            /// A column across the piece (Y).
            /// </summary>
            Column,

            /// <summary>
            /// A rectangular array.
            /// </summary>
            Array
        }

        #endregion

        #region Data

        private GroupType mGroupType;
        private List<Hole> mHoles = new List<Hole>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty group of the given layout.
        /// </summary>
        public HoleGroup(GroupType groupType)
        {
            mGroupType = groupType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The layout of the group.
        /// </summary>
        public GroupType TypeOfGroup
        {
            get { return mGroupType; }
            set { mGroupType = value; }
        }

        /// <summary>
        /// The holes of the group; each is also in the piece's HoleList.
        /// </summary>
        public List<Hole> Holes
        {
            get { return mHoles; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a hole to the group.
        /// </summary>
        public void AddHole(Hole hole)
        {
            mHoles.Add(hole);
        }

        #endregion
    }
}
