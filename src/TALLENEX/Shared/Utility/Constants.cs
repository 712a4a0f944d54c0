namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Values shared by the applications. (The footer colours of the user interface are in the
    /// namespace TALLENEX.Shared.StruCad.Constants.)
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Sizes of user-interface elements.
        /// </summary>
        public static class UserInterface
        {
            /// <summary>
            /// The width in pixels given to the edit part of a ribbon text or combo box, added to
            /// the width of its caption.
            /// </summary>
            public const int DefaultComboBoxSize = 100;
        }

        /// <summary>
        /// Values of the licence check.
        /// </summary>
        public static class StruWalkerLicensing
        {
            /// <summary>
            /// How many times the passphrase is hashed to make the key that decrypts a licence key.
            /// </summary>
            public const int DefaultNumberOfHashes = TALLENEX.Shared.StruCad.Licensing.LicenceKeyDefaults.NumberOfHashes;
        }
    }
}
