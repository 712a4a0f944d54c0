using System;
using System.ComponentModel;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// A property's display name in a property grid, looked up by resource key in the shared
    /// strings (<see cref="SystemStringHandler"/>), so it reads the same as the
    /// <see cref="StruCadSystemStrings"/> property of that key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Event)]
    public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string mResourceKey;

        /// <summary>
        /// Creates the attribute for a resource key.
        /// </summary>
        /// <param name="resourceKey">The key of the name, e.g. "HoleTypeCaption".</param>
        public LocalizedDisplayNameAttribute(string resourceKey)
            : base(resourceKey)
        {
            mResourceKey = resourceKey;
        }

        /// <summary>
        /// Gets the localised name.
        /// </summary>
        public override string DisplayName
        {
            get { return SystemStringHandler.GetString(mResourceKey); }
        }
    }
}
