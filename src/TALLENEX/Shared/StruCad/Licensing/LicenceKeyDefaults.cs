namespace TALLENEX.Shared.StruCad.Licensing
{
    /// <summary>
    /// Settings of the licence-key encryption.
    /// </summary>
    public static class LicenceKeyDefaults
    {
        /// <summary>
        /// How many times the passphrase is hashed (SHA-256, then MD5) to make the key that
        /// encrypts and decrypts a licence key.
        /// </summary>
        public const int NumberOfHashes = 1000;
    }
}
