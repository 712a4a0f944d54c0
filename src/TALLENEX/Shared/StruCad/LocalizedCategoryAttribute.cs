using System;
using System.ComponentModel;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// A property's category in a property grid, looked up by resource key in the shared strings
    /// (<see cref="SystemStringHandler"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Creates the attribute for a resource key.
        /// </summary>
        /// <param name="resourceKey">The key of the category, e.g. "HoleArrayCaption".</param>
        public LocalizedCategoryAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        /// <summary>
        /// Looks the category up by its key (CategoryAttribute calls this once, with the key given
        /// to the constructor).
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return SystemStringHandler.GetString(value);
        }
    }
}
