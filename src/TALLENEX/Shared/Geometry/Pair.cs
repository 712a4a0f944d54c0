namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// Two values kept together. It is a value type, so a copy taken from a list must be written
    /// back after First or Second is changed.
    /// </summary>
    /// <typeparam name="T1">Type of the first value.</typeparam>
    /// <typeparam name="T2">Type of the second value.</typeparam>
    public struct Pair<T1, T2>
    {
        /// <summary>
        /// The first value.
        /// </summary>
        public T1 First;

        /// <summary>
        /// The second value.
        /// </summary>
        public T2 Second;

        /// <summary>
        /// Creates a pair.
        /// </summary>
        /// <param name="first">The first value.</param>
        /// <param name="second">The second value.</param>
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
