// Stand-in for the Infragistics tool collections of namespace Infragistics.Win.UltraWinToolbars
// (ToolsCollection, RootToolsCollection): the tools of a manager, ribbon group, menu, toolbar or
// option set, found by key. Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Something that holds tools and belongs (once set up) to a manager: the manager itself, a
    /// ribbon group, a menu area, a toolbar, a popup menu tool.
    /// </summary>
    internal interface IToolsOwner
    {
        UltraToolbarsManager Manager { get; }
    }

    /// <summary>
    /// Tools in order, found by key. Adding a tool places it in this collection's owner.
    /// </summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        #region Private member variables

        private readonly IToolsOwner mOwner;
        private readonly List<ToolBase> mTools = new List<ToolBase>();

        #endregion

        internal ToolsCollection(IToolsOwner owner)
        {
            mOwner = owner;
        }

        #region Public members

        public int Count
        {
            get { return mTools.Count; }
        }

        /// <summary>
        /// The tool with the key, or null when there is none.
        /// </summary>
        public ToolBase this[string key]
        {
            get { return mTools.Find(t => t.Key == key); }
        }

        public void AddRange(ToolBase[] tools)
        {
            if (tools == null) throw new ArgumentNullException("tools");

            foreach (ToolBase tool in tools)
            {
                if (tool == null) throw new ArgumentNullException("tools");

                OnAdding(tool);
                mTools.Add(tool);
                tool.SetCollection(this);
            }

            OnChanged();
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return mTools.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mTools.GetEnumerator();
        }

        #endregion

        #region Internal members

        /// <summary>
        /// The manager of the owner, or null while the owner is not in a manager.
        /// </summary>
        internal UltraToolbarsManager Manager
        {
            get { return mOwner != null ? mOwner.Manager : null; }
        }

        /// <summary>
        /// A read-only list of tools that stay where they are (an option set's tools).
        /// </summary>
        internal static ToolsCollection CreateView(IEnumerable<ToolBase> tools)
        {
            ToolsCollection view = new ToolsCollection(null);
            view.mTools.AddRange(tools);
            return view;
        }

        internal virtual void OnAdding(ToolBase tool)
        {
        }

        private void OnChanged()
        {
            UltraToolbarsManager manager = Manager;
            if (manager != null)
            {
                manager.OnStructureChanged();
            }
        }

        #endregion
    }

    /// <summary>
    /// The root tools of a manager: one tool per key, whose settings and state the placements of
    /// that key share.
    /// </summary>
    public class RootToolsCollection : ToolsCollection
    {
        internal RootToolsCollection(UltraToolbarsManager manager)
            : base(manager)
        {
        }

        /// <summary>
        /// A manager has one root tool per key.
        /// </summary>
        internal override void OnAdding(ToolBase tool)
        {
            if (this[tool.Key] != null)
            {
                throw new ArgumentException("The toolbars manager already has a tool with the key '" + tool.Key + "'.", "tool");
            }
        }
    }
}
