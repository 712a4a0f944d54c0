// Stand-in for the Infragistics types GridKeyActionMapping and GridKeyActionMappings: keys mapped
// to grid actions in given grid states. Written from the callers in this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Maps a key to a grid action, when the grid is in every required state and in no disallowed
    /// one, and the modifier keys down include every required one and no disallowed one.
    /// </summary>
    public class GridKeyActionMapping
    {
        public GridKeyActionMapping(Keys keyCode, UltraGridAction actionCode, UltraGridState stateDisallowed, UltraGridState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
        {
            KeyCode = keyCode;
            ActionCode = actionCode;
            StateDisallowed = stateDisallowed;
            StateRequired = stateRequired;
            SpecialKeysDisallowed = specialKeysDisallowed;
            SpecialKeysRequired = specialKeysRequired;
        }

        public Keys KeyCode { get; private set; }

        public UltraGridAction ActionCode { get; private set; }

        public UltraGridState StateDisallowed { get; private set; }

        public UltraGridState StateRequired { get; private set; }

        public SpecialKeys SpecialKeysDisallowed { get; private set; }

        public SpecialKeys SpecialKeysRequired { get; private set; }

        /// <summary>
        /// Whether the mapping applies to the key (with its modifiers) in the given grid state.
        /// </summary>
        internal bool Matches(Keys keyData, UltraGridState state)
        {
            if ((keyData & Keys.KeyCode) != KeyCode) return false;
            if ((state & StateRequired) != StateRequired) return false;
            if ((state & StateDisallowed) != 0) return false;

            foreach (KeyValuePair<Keys, SpecialKeys> modifier in ModifierKeys)
            {
                bool down = (keyData & modifier.Key) == modifier.Key;
                bool disallowed = (SpecialKeysDisallowed & modifier.Value) == modifier.Value;
                bool required = (SpecialKeysRequired & modifier.Value) == modifier.Value;

                if (down && disallowed) return false;
                if (!down && required) return false;
            }

            return true;
        }

        private static readonly KeyValuePair<Keys, SpecialKeys>[] ModifierKeys =
        {
            new KeyValuePair<Keys, SpecialKeys>(Keys.Shift, SpecialKeys.Shift),
            new KeyValuePair<Keys, SpecialKeys>(Keys.Control, SpecialKeys.Ctrl),
            new KeyValuePair<Keys, SpecialKeys>(Keys.Alt, SpecialKeys.Alt)
        };
    }

    /// <summary>
    /// The key mappings of a grid, tried in the order added before the grid's own key handling.
    /// </summary>
    public class GridKeyActionMappings : IEnumerable<GridKeyActionMapping>
    {
        private readonly List<GridKeyActionMapping> mMappings = new List<GridKeyActionMapping>();

        internal GridKeyActionMappings()
        {
        }

        public int Count
        {
            get { return mMappings.Count; }
        }

        public int Add(GridKeyActionMapping mapping)
        {
            if (mapping == null) throw new ArgumentNullException("mapping");

            mMappings.Add(mapping);
            return mMappings.Count - 1;
        }

        public IEnumerator<GridKeyActionMapping> GetEnumerator()
        {
            return mMappings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mMappings.GetEnumerator();
        }
    }
}
