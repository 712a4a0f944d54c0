using System.Collections;
using System.ComponentModel;

namespace TALLENEX.Shared.Utility.ExtensionMethods
{
    /// <summary>
    /// Extension methods for the context a type converter is called with.
    /// </summary>
    public static class TypeDescriptorContextExtensions
    {
        /// <summary>
        /// Gets the units of the object whose property is being shown or edited: the instance
        /// itself when it is an <see cref="IUnitsProvider"/>, or the first provider among the
        /// selected objects when a property grid shows several at once.
        /// </summary>
        /// <param name="context">The converter's context, which may be null.</param>
        /// <returns>The units provider, or null when there is none.</returns>
        public static IUnitsProvider GetUnitsProvider(this ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
            {
                return null;
            }

            IUnitsProvider provider = context.Instance as IUnitsProvider;
            if (provider != null)
            {
                return provider;
            }

            IEnumerable instances = context.Instance as IEnumerable;
            if (instances != null && !(context.Instance is string))
            {
                foreach (object instance in instances)
                {
                    provider = instance as IUnitsProvider;
                    if (provider != null)
                    {
                        return provider;
                    }
                }
            }
            return null;
        }
    }
}
