// Stand-in for .NET's System.Security.Cryptography.AesGcm, which .NET Framework 4.8 lacks.
// Only the members SettingsBackupService calls; BouncyCastle's GCM does the work.
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace System.Security.Cryptography
{
    internal sealed class AesGcm : IDisposable
    {
        public static KeySizes NonceByteSizes { get; } = new KeySizes(12, 12, 1);
        public static KeySizes TagByteSizes { get; } = new KeySizes(12, 16, 1);

        private readonly byte[] _key;
        private readonly int _tagSize;

        /// <summary>
        /// Key and tag sizes go unchecked here, unlike .NET's AesGcm, which throws for a size it
        /// does not support.
        /// </summary>
        public AesGcm(byte[] key, int tagSizeInBytes)
        {
            _key = (byte[])key.Clone();
            _tagSize = tagSizeInBytes;
        }

        public void Encrypt(byte[] nonce, byte[] plaintext, byte[] ciphertext, byte[] tag)
        {
            byte[] sealedBytes = Run(true, nonce, plaintext);
            Buffer.BlockCopy(sealedBytes, 0, ciphertext, 0, plaintext.Length);
            Buffer.BlockCopy(sealedBytes, plaintext.Length, tag, 0, _tagSize);
        }

        public void Decrypt(byte[] nonce, byte[] ciphertext, byte[] tag, byte[] plaintext)
        {
            byte[] sealedBytes = new byte[ciphertext.Length + tag.Length];
            Buffer.BlockCopy(ciphertext, 0, sealedBytes, 0, ciphertext.Length);
            Buffer.BlockCopy(tag, 0, sealedBytes, ciphertext.Length, tag.Length);
            try
            {
                byte[] opened = Run(false, nonce, sealedBytes);
                Buffer.BlockCopy(opened, 0, plaintext, 0, opened.Length);
            }
            catch (Org.BouncyCastle.Crypto.InvalidCipherTextException ex)
            {
                throw new CryptographicException(ex.Message);
            }
        }

        private byte[] Run(bool encrypt, byte[] nonce, byte[] input)
        {
            var gcm = new GcmBlockCipher(new AesEngine());
            gcm.Init(encrypt, new AeadParameters(new KeyParameter(_key), _tagSize * 8, nonce));
            byte[] output = new byte[gcm.GetOutputSize(input.Length)];
            int written = gcm.ProcessBytes(input, 0, input.Length, output, 0);
            gcm.DoFinal(output, written);
            return output;
        }

        public void Dispose() => Array.Clear(_key, 0, _key.Length);
    }
}
