namespace TALLENEX.Applications.Cam.Tests
{
    using TALLENEX.BusinessLogic.StruCad.LinkedFiles;
    using Xunit;

    /// <summary>
    /// The licence check rests on Encryption.SymmetricDecryptString refusing what it cannot decrypt.
    /// </summary>
    public class LicenceTests
    {
        [Theory]
        [InlineData("")]
        [InlineData(null)]
        [InlineData("not base 64!")]
        [InlineData("AAECAwQFBgcICQoLDA0ODw==")]
        public void DecryptRefusesWrongOrEmptyKey(string key)
        {
            bool success;
            Encryption.SymmetricDecryptString(key, "passphrase" + System.Environment.MachineName, 1000, out success);
            Assert.False(success);
        }
    }
}
