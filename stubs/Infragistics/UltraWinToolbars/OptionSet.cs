// Stand-in for the Infragistics types OptionSet and OptionSetCollection (namespace
// Infragistics.Win.UltraWinToolbars): a group of state buttons of which one at most is checked.
// Written from the callers in this project; only the members they use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// The state buttons whose OptionSetKey is this set's key behave as radio buttons.
    /// </summary>
    public class OptionSet
    {
        public OptionSet(string key)
        {
            Key = key;
            AllowAllUp = true;
        }

        #region Public properties

        public string Key { get; private set; }

        /// <summary>
        /// Whether the checked button can be unchecked, leaving none checked. True by default.
        /// </summary>
        public bool AllowAllUp { get; set; }

        /// <summary>
        /// The root state buttons of the set, found by key.
        /// </summary>
        public ToolsCollection Tools
        {
            get { return ToolsCollection.CreateView(Members); }
        }

        /// <summary>
        /// The checked button of the set, or null. Setting a button checks it as a click would
        /// (raising ToolClick when it was not checked); setting null unchecks the checked one.
        /// </summary>
        public StateButtonTool SelectedTool
        {
            get { return Members.FirstOrDefault(t => t.Checked); }
            set
            {
                if (value != null)
                {
                    value.Checked = true;
                }
                else
                {
                    StateButtonTool selected = SelectedTool;
                    if (selected != null)
                    {
                        selected.Uncheck();
                    }
                }
            }
        }

        #endregion

        #region Internal members

        internal UltraToolbarsManager Manager { get; set; }

        private IEnumerable<StateButtonTool> Members
        {
            get
            {
                if (Manager == null)
                {
                    return Enumerable.Empty<StateButtonTool>();
                }

                return Manager.Tools.OfType<StateButtonTool>().Where(t => t.OptionSetKey == Key);
            }
        }

        #endregion
    }

    /// <summary>
    /// The option sets of a manager, found by key.
    /// </summary>
    public class OptionSetCollection
    {
        private readonly UltraToolbarsManager mManager;
        private readonly List<OptionSet> mSets = new List<OptionSet>();

        internal OptionSetCollection(UltraToolbarsManager manager)
        {
            mManager = manager;
        }

        /// <summary>
        /// The set with the key, or null.
        /// </summary>
        public OptionSet this[string key]
        {
            get { return mSets.Find(s => s.Key == key); }
        }

        public void Add(OptionSet optionSet)
        {
            if (optionSet == null) throw new ArgumentNullException("optionSet");

            optionSet.Manager = mManager;
            mSets.Add(optionSet);
        }
    }
}
