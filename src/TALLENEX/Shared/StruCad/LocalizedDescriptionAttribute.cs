using System;
using System.ComponentModel;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// A property's description in a property grid, looked up by resource key in the shared
    /// strings (<see cref="SystemStringHandler"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string mResourceKey;

        /// <summary>
        /// Creates the attribute for a resource key.
        /// </summary>
        /// <param name="resourceKey">The key of the description.</param>
        public LocalizedDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
            mResourceKey = resourceKey;
        }

        /// <summary>
        /// Gets the localised description.
        /// </summary>
        public override string Description
        {
            get { return SystemStringHandler.GetString(mResourceKey); }
        }
    }
}
