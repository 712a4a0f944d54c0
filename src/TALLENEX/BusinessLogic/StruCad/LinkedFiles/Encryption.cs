/*
 * Encrypts, decrypts, hashes and signs strings and files with keys derived from a password and a
 * hash count. A file signature is the Base64 of an iterated SHA-512 hash of the file (HashFile),
 * encrypted by SymmetricEncryptString. WriteFileSignatureToFile writes it to a .sig file, while
 * VerifyFileSignature and VerifyStruCadSignature recompute it and compare strings, so signer and
 * checker must use the same password and hash count. Results come back through a bSuccess out flag
 * or a result enum.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TALLENEX.BusinessLogic.StruCad.LinkedFiles
{
    static class Encryption
    {
        /// <summary>
        /// VerifyFileSignature has no existence check of its own, so a missing file passed to it
        /// comes back as ErrorGeneratingHash; only VerifyStruCadSignature returns FilenotFound.
        /// </summary>
        internal enum FileSignatureCheck
        {
            SignatureOK,
            FilenotFound,
            InvalidFilePath,
            InvalidNumberOfHashes,
            InvalidSignature,
            ErrorGeneratingHash,
            ErrorEncryptingHash,
            ErrorGettingSignatureFromResource,
            SignaturesNotEqual,
        }

        /// <summary>
        /// A failed SignString, for example on input that is not Base64, maps to
        /// ErrorGeneratingSignature.
        /// </summary>
        internal enum StringSignatureCheck
        {
            SignatureOK,
            ErrorGeneratingSignature,
            SignaturesNotEqual,
        }

        /// <summary>
        /// Every member is returned by one guard or stage of WriteFileSignatureToFile.
        /// </summary>
        internal enum WriteSignature
        {
            SignatureWrittenOK,
            FileNotFound,
            InvalidFilePath,
            InvalidNumberOfHashes,
            InvalidEncryptionPassword,
            InvalidOutDirectory,
            InvalidFileName,
            ErrorGeneratingHash,
            ErrorEncryptingHash,
            ErrorWritingFile
        }

        /// <summary>
        /// Encrypts the text with Rijndael and returns the ciphertext as Base64. The input is
        /// written as text and is not decoded from Base64. A null or empty text or password, or a
        /// numHashes of zero, returns an empty string with bSuccess false. numHashes must be
        /// positive, because the hashing loops count down until the counter is exactly zero.
        /// </summary>
        internal static String SymmetricEncryptString(string encryptStr64, String encryptPassword, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = false;
            String val = String.Empty;

            if (String.IsNullOrEmpty(encryptStr64)) return val;

            if (String.IsNullOrEmpty(encryptPassword)) return val;

            if (numHashes == 0) return val;

            bSuccess = true;
            System.Security.Cryptography.SHA256 sha256 = null;
            System.Security.Cryptography.MD5 md5 = null;
            System.Security.Cryptography.RijndaelManaged sec = null;
            MemoryStream mems = null;
            CryptoStream crs = null;
            StreamWriter sw = null;

            try
            {

                // The password is taken as UTF-16LE bytes (Encoding.Unicode); a different encoding
                // would derive a different key, and existing ciphertext would no longer decrypt.
                Byte[] utfBytes = System.Text.Encoding.Unicode.GetBytes(encryptPassword);

                sha256 = new SHA256Managed();
                Byte[] sha256Hash = null;
                // Each round hashes the previous digest. With numHashes = 2 the key is
                // SHA256(SHA256(passwordBytes)), 32 bytes, which gives a 256-bit key.
                for (int i = numHashes; i != 0; i--)
                {
                    sha256Hash = sha256.ComputeHash(utfBytes);
                    utfBytes = sha256Hash;
                }

                md5 = new MD5CryptoServiceProvider();
                Byte[] md5Hash = null;
                // This chain starts from the final SHA-256 digest still held in utfBytes, so the
                // IV is MD5 applied numHashes times to the key. Its 16 bytes match Rijndael's
                // default 128-bit block.
                for (int i = numHashes; i != 0; i--)
                {
                    md5Hash = md5.ComputeHash(utfBytes);
                    utfBytes = md5Hash;
                }

                sec = new System.Security.Cryptography.RijndaelManaged();
                sec.Key = sha256Hash;
                sec.IV = md5Hash;
                // The default CBC mode and PKCS7 padding apply; SymmetricDecryptString must derive
                // the same key and IV to read the result.
                System.Security.Cryptography.ICryptoTransform encrypt = sec.CreateEncryptor(sec.Key, sec.IV);

                mems = new MemoryStream();
                crs = new CryptoStream(mems, encrypt, CryptoStreamMode.Write);

                sw = new StreamWriter(crs);
                sw.Write(encryptStr64);
            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                try
                {
                    // Closing the writer also closes the crypto stream beneath it, which writes
                    // the final padded block into mems. The later Close calls on streams that are
                    // already closed have no further effect.
                    if (sw != null)
                        sw.Close();
                    if (crs != null)
                        crs.Close();
                    if (mems != null)
                        mems.Close();
                }
                catch { }

                if (sec != null)
                    sec.Clear();
                if (sha256 != null)
                    sha256.Clear();
                if (md5 != null)
                    md5.Clear();
            }

            // MemoryStream.ToArray still returns its contents after Close, and those contents are
            // complete only because the crypto stream was closed first.
            if (bSuccess)
            {
                Byte[] ba = mems.ToArray();
                val = Convert.ToBase64String(ba);
            }

            return val;
        }

        /// <summary>
        /// Reverses SymmetricEncryptString: it decodes the Base64 input, derives the same key and
        /// IV, and returns the decrypted text. A wrong password or count usually fails the padding
        /// check, which leaves bSuccess false.
        /// </summary>
        internal static String SymmetricDecryptString(String decryptStr64, String encryptPassword, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = false;
            String val = String.Empty;

            if (String.IsNullOrEmpty(decryptStr64)) return val;

            if (String.IsNullOrEmpty(encryptPassword)) return val;

            if (numHashes == 0) return val;

            bSuccess = true;
            System.Security.Cryptography.SHA256 sha256 = null;
            System.Security.Cryptography.MD5 md5 = null;
            System.Security.Cryptography.RijndaelManaged sec = null;
            MemoryStream mems = null;
            CryptoStream crs = null;
            StreamReader sr = null;

            try
            {

                // Input that is not valid Base64 throws FormatException here, and the catch turns
                // it into bSuccess false.
                Byte[] ba = Convert.FromBase64String(decryptStr64);

                // The derivation must match SymmetricEncryptString step for step: UTF-16LE bytes,
                // then numHashes rounds of SHA-256, then numHashes rounds of MD5 on that digest.
                Byte[] utfBytes = System.Text.Encoding.Unicode.GetBytes(encryptPassword);

                sha256 = new SHA256Managed();
                Byte[] sha256Hash = null;
                for (int i = numHashes; i != 0; i--)
                {
                    sha256Hash = sha256.ComputeHash(utfBytes);
                    utfBytes = sha256Hash;
                }

                md5 = new MD5CryptoServiceProvider();
                Byte[] md5Hash = null;
                for (int i = numHashes; i != 0; i--)
                {
                    md5Hash = md5.ComputeHash(utfBytes);
                    utfBytes = md5Hash;
                }

                sec = new System.Security.Cryptography.RijndaelManaged();
                sec.Key = sha256Hash;
                sec.IV = md5Hash;
                System.Security.Cryptography.ICryptoTransform decrypt = sec.CreateDecryptor(sec.Key, sec.IV);

                mems = new MemoryStream(ba);
                crs = new CryptoStream(mems, decrypt, CryptoStreamMode.Read);

                sr = new StreamReader(crs);
                val = sr.ReadToEnd();
            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                try
                {
                    if (sr != null)
                        sr.Close();
                    if (crs != null)
                        crs.Close();
                    if (mems != null)
                        mems.Close();
                }
                catch { }

                if (sec != null)
                    sec.Clear();
                if (sha256 != null)
                    sha256.Clear();
                if (md5 != null)
                    md5.Clear();
            }

            // val is assigned only once ReadToEnd completes, so it stays empty when decryption
            // fails.
            return val;
        }

        /// <summary>
        /// Decrypts Base64 RC2 ciphertext. The key derivation runs in the opposite order to the
        /// Rijndael pair: numHashes rounds of MD5 on the UTF-16LE password, then numHashes rounds
        /// of SHA-256 on that digest. A null text or password throws NullReferenceException at the
        /// Length checks, which sit outside the try.
        /// </summary>
        internal static String SymmetricRC2Decrypt(string decryptStr64, String encryptPassword, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = false;
            String val = String.Empty;

            if (decryptStr64.Length == 0) return val;

            if (encryptPassword.Length == 0) return val;

            if (numHashes == 0) return val;

            bSuccess = true;
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = null;
            System.Security.Cryptography.SHA256 sha256 = null;
            System.Security.Cryptography.RC2CryptoServiceProvider sec = null;
            MemoryStream mems = null;
            CryptoStream crs = null;
            StreamReader sr = null;

            try
            {
                Byte[] ba = Convert.FromBase64String(decryptStr64);

                Byte[] utfBytes = System.Text.Encoding.Unicode.GetBytes(encryptPassword);

                md5 = new MD5CryptoServiceProvider();
                Byte[] md5Hash = null;
                for (int i = numHashes; i != 0; i--)
                {
                    md5Hash = md5.ComputeHash(utfBytes);
                    utfBytes = md5Hash;
                }

                sha256 = new SHA256Managed();
                Byte[] sha256Hash = null;
                for (int i = numHashes; i != 0; i--)
                {
                    sha256Hash = sha256.ComputeHash(utfBytes);
                    utfBytes = sha256Hash;
                }

                // The IV is bytes 2 to 9 of the 32-byte SHA-256 digest, which fills RC2's 64-bit
                // block. The 16-byte MD5 digest is the 128-bit key.
                Byte[] newIV = new Byte[8];
                for (int i = 0; i < 8; i++)
                {
                    newIV[i] = sha256Hash[i + 2];
                }

                sec = new System.Security.Cryptography.RC2CryptoServiceProvider();
                sec.Key = md5Hash;
                sec.IV = newIV;
                System.Security.Cryptography.ICryptoTransform decrypt = sec.CreateDecryptor(sec.Key, sec.IV);

                mems = new MemoryStream(ba);
                crs = new CryptoStream(mems, decrypt, CryptoStreamMode.Read);

                sr = new StreamReader(crs);
                val = sr.ReadToEnd();

            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                try
                {
                    if (sr != null)
                        sr.Close();
                    if (crs != null)
                        crs.Close();
                    if (mems != null)
                        mems.Close();
                }
                catch { }

                if (sec != null)
                {
                    sec.Clear();
                }
                if (sha256 != null)
                {
                    sha256.Clear();
                }
                if (md5 != null)
                {
                    md5.Clear();
                }
            }

            return val;
        }

        /// <summary>
        /// Decodes Base64 data, hashes the bytes with SHA-256 numHashes times, and encrypts the
        /// Base64 of that digest with SymmetricEncryptString using the same password and count. The
        /// key and IV depend only on the password and count, so equal input always gives an equal
        /// signature string. A null text or password throws at the Length checks outside the try.
        /// </summary>
        internal static String SignString(string originalStr64, String encryptPassword, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = false;
            String val = String.Empty;

            if (originalStr64.Length == 0) return val;

            if (encryptPassword.Length == 0) return val;

            if (numHashes == 0) return val;

            bSuccess = true;
            System.Security.Cryptography.SHA256 sha256 = null;
            try
            {
                // Input that is not Base64 throws FormatException here, which ends with bSuccess
                // false.
                Byte[] sha256Bytes = Convert.FromBase64String(originalStr64);

                sha256 = new SHA256Managed();
                Byte[] sha256Hash = null;
                for (int i = numHashes; i != 0; i--)
                {
                    sha256Hash = sha256.ComputeHash(sha256Bytes);
                    sha256Bytes = sha256Hash;
                }
                String sha256Base64 = Convert.ToBase64String(sha256Hash);

                // The out argument overwrites bSuccess, so the caller sees the result of the
                // encryption.
                val = SymmetricEncryptString(sha256Base64, encryptPassword, numHashes, out bSuccess);

            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                if (sha256 != null)
                    sha256.Clear();
            }
            return val;
        }

        /// <summary>
        /// Recomputes the signature and compares it ordinally. This relies on SignString giving the
        /// same output for the same input, password and count.
        /// </summary>
        internal static StringSignatureCheck VerifyStringSignature(string verifyStr64, string signatureStr64, String encryptPassword, Int32 numHashes)
        {
            bool bSuccess = false;

            string str64 = SignString(verifyStr64, encryptPassword, numHashes, out bSuccess);
            if (!bSuccess)
            {
                return StringSignatureCheck.ErrorGeneratingSignature;
            }            
            else if (str64 == signatureStr64)
            {
                return StringSignatureCheck.SignatureOK;
            }
            else
            {
                return StringSignatureCheck.SignaturesNotEqual;
            }
        }

        /// <summary>
        /// Reads the whole file into memory and applies SHA-512 numHashes times. It returns the
        /// final 64-byte digest as an 88-character Base64 string. A null or empty path, a count of
        /// zero, or a missing file returns an empty string with bSuccess false.
        /// </summary>
        internal static String HashFile(String filePath, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = false;
            String valHash = String.Empty;

            if (filePath == null || filePath.Length == 0)
                return valHash;

            if (numHashes == 0)
                return valHash;
            
            bSuccess = true;
            System.Security.Cryptography.SHA512 sha512 = null;
            FileStream fs = null;

            if (!System.IO.File.Exists(filePath))
            {
                bSuccess = false;
                return valHash;
            }            

            try
            {
                sha512 = new SHA512Managed();

                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);

                Byte[] bytes = System.IO.File.ReadAllBytes(filePath);

                Byte[] hash = sha512.ComputeHash(bytes);

                // The first hash counts as one round, so numHashes = 4 gives the file hash plus
                // three rehashes. A negative count skips the loop and gives a single hash.
                numHashes--;
                while (numHashes > 0)
                {
                    Byte[] hash2 = sha512.ComputeHash(hash);
                    hash = hash2;
                    numHashes--;
                }

                valHash = Convert.ToBase64String(hash, 0, hash.Length);
            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                if (sha512 != null)
                    sha512.Clear();

                if (fs != null)
                    fs.Close();
            }
            
            return valHash;
        }

        /// <summary>
        /// Applies the same iterated SHA-512 as HashFile to an array in memory. There is no guard
        /// on the count, so zero or a negative value gives a single hash. A null array makes
        /// ComputeHash throw, which ends with bSuccess false.
        /// </summary>
        internal static String HashBytes(Byte[] bytesToHash, Int32 numHashes, out bool bSuccess)
        {
            bSuccess = true;
            String valHash = String.Empty;

            System.Security.Cryptography.SHA512 sha512 = null;
            
            try
            {
                sha512 = new SHA512Managed();

                Byte[] hash = sha512.ComputeHash(bytesToHash);

                numHashes--;
                while (numHashes > 0)
                {
                    Byte[] hash2 = sha512.ComputeHash(hash);
                    hash = hash2;
                    numHashes--;
                }

                valHash = Convert.ToBase64String(hash, 0, hash.Length);
            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                if (sha512 != null)
                    sha512.Clear();
            }

            return valHash;
        }

        /// <summary>
        /// Hashes the file with HashFile, encrypts that Base64 hash with SymmetricEncryptString,
        /// and writes the result as the only content of a read-only .sig file in outFileDirectory.
        /// The guards run in this order: path, directory, password, count, existence, file name;
        /// each has its own result.
        /// </summary>
        internal static WriteSignature WriteFileSignatureToFile(string filePath, string outFileDirectory, string newFileName, string encryptPassword, int numHashes)
        {
            bool bSuccess = false;
            if (filePath == null || filePath.Length == 0)
                return WriteSignature.InvalidFilePath;
            if (outFileDirectory == null || outFileDirectory.Length == 0)
                return WriteSignature.InvalidOutDirectory;
            if (encryptPassword == null || encryptPassword.Length == 0)
                return WriteSignature.InvalidEncryptionPassword;
            if (numHashes == 0)
                return WriteSignature.InvalidNumberOfHashes;
            if (!System.IO.File.Exists(filePath))
            {
                return WriteSignature.FileNotFound;
            }

            String fileName = String.Empty;
            try
            {
                fileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            }
            catch
            {
                return WriteSignature.InvalidFileName;
            }
            if (fileName == null || fileName.Length == 0)
                return WriteSignature.InvalidFileName;
            // OK at this point we've establish that the files exist etc...
            
            string valFilehash = HashFile(filePath, numHashes, out bSuccess);
            if (!bSuccess)
                return WriteSignature.ErrorGeneratingHash;

            // we sign the file simply by encrypting it's hash
            string valSignature = SymmetricEncryptString(valFilehash, encryptPassword, numHashes, out bSuccess);
            if (!bSuccess)
                return WriteSignature.ErrorEncryptingHash;
            
            string signaturePath = string.Empty;
            // Only null keeps the source file's own name; an empty newFileName still replaces it.
            // For a source named part.nc1, null gives part.nc1.sig, x gives x.nc1.sig, and an
            // empty name gives .nc1.sig.
            if (newFileName == null)
            {
                signaturePath = outFileDirectory + System.IO.Path.DirectorySeparatorChar +
                    fileName + System.IO.Path.GetExtension(filePath) + ".sig";
            }
            else
            {
                signaturePath = outFileDirectory + System.IO.Path.DirectorySeparatorChar +
                    newFileName + System.IO.Path.GetExtension(filePath) + ".sig";
            }
            
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                // check the directory
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(signaturePath));

                // in case the files already exist
                if (System.IO.File.Exists(signaturePath))
                {
                    // A signature from an earlier call is read-only, and File.Create cannot
                    // overwrite a read-only file, so the attribute is reset first.
                    System.IO.File.SetAttributes(signaturePath, System.IO.FileAttributes.Normal);
                }

                fs = System.IO.File.Create(signaturePath);
                sw = new System.IO.StreamWriter(fs);

                sw.Write(valSignature);

                // try to make it a read only file
                System.IO.File.SetAttributes(signaturePath, System.IO.FileAttributes.ReadOnly);
            }
            catch
            {
                // A failure while creating the directory, clearing attributes or writing lands
                // here. bSuccess was still true from the encryption step, so this is the only path
                // to ErrorWritingFile.
                bSuccess = false;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }

            if (!bSuccess)
                return WriteSignature.ErrorWritingFile;

            return WriteSignature.SignatureWrittenOK;
        }

        /// <summary>
        /// Recomputes the signature the same way WriteFileSignatureToFile does and compares it
        /// ordinally, with no trimming. A null or empty password is caught inside
        /// SymmetricEncryptString and returns ErrorEncryptingHash.
        /// </summary>
        internal static FileSignatureCheck VerifyFileSignature(string filePath, string signature, String encryptPassword, int numHashes)
        {
            bool bSuccess = false;
            if (numHashes == 0)
                return FileSignatureCheck.InvalidNumberOfHashes;

            if (filePath == null || filePath.Length == 0)
                return FileSignatureCheck.InvalidFilePath;

            if (signature == null || signature.Length == 0)
                return FileSignatureCheck.InvalidSignature;                                            
            
            string valFilehash = HashFile(filePath, numHashes, out bSuccess);
            if (!bSuccess)
                return FileSignatureCheck.ErrorGeneratingHash;

            // we sign the file simply by encrypting it's hash
            string valComputedSignature = SymmetricEncryptString(valFilehash, encryptPassword, numHashes, out bSuccess);

            if (!bSuccess)
                return FileSignatureCheck.ErrorEncryptingHash;

            if (valComputedSignature == signature)
                return FileSignatureCheck.SignatureOK;
            else
                return FileSignatureCheck.SignaturesNotEqual;
        }

        /// <summary>
        /// The expected signature is the first line of an embedded manifest resource, and anything
        /// after that line is ignored. The password is the file's own name with its extension, in
        /// lower case, and the hash count is fixed at four; for example, Part.NC1 is checked with
        /// the password part.nc1.
        /// </summary>
        internal static FileSignatureCheck VerifyStruCadSignature(string filePath, string manifest, System.Reflection.Assembly assembly)
        {
            if (!System.IO.File.Exists(filePath))
                return FileSignatureCheck.FilenotFound;

            string fileName = System.IO.Path.GetFileName(filePath).ToLower();

            const int numHashes = 4;

            StreamReader sr = null;
            string signature = string.Empty;
            bool bGotFromResource = true;

            try
            {
                // GetManifestResourceStream returns null for an unknown name, and the StreamReader
                // constructor then throws. That case, an empty resource, and a null assembly all
                // end as ErrorGettingSignatureFromResource.
                sr = new StreamReader(assembly.GetManifestResourceStream(manifest));
                if (sr.Peek() != -1)
                    signature = sr.ReadLine();
                else
                    throw new Exception();
            }
            catch
            {
                bGotFromResource = false;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            if (!bGotFromResource)
            {
                return FileSignatureCheck.ErrorGettingSignatureFromResource;
            }

            return VerifyFileSignature(filePath, signature, fileName, numHashes);
        }
    }
}
