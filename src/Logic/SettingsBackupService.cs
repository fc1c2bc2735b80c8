using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Saves a copy of license + billing state in %AppData%\Snooker Manager POS\license_backup.dat.
    /// The file survives uninstall/reinstall because it lives outside the application settings folder.
    ///
    /// Encryption is AES-GCM with a key derived from the Windows machine name and user domain so the file cannot be
    /// copied to another PC and still restore a valid subscription state.
    /// </summary>
    public static class SettingsBackupService
    {
        private static readonly string BackupPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Snooker Manager POS",
            "license_backup.dat");

        /// <summary>
        /// Key is the SHA-256 of the machine name and user domain, so 32 bytes (AES-256). Renaming
        /// the PC or changing domain makes older backups fail to decrypt, and restore then returns
        /// false.
        /// </summary>
        private static byte[] DeriveKey()
        {
            string seed = Environment.MachineName + "_SnookerManagerPOS_v2_DRM_" + Environment.UserDomainName;
            return SHA256.HashData(Encoding.UTF8.GetBytes(seed));
        }

        /// <summary>Writes the current encrypted state. Call any time usage or license status changes.</summary>
        public static void SaveBackup()
        {
            try
            {
                var s       = Properties.Settings.Default;
                // Dates use the round-trip "o" format with invariant culture so the RoundtripKind
                // parse on restore keeps the DateTimeKind.
                var payload = new
                {
                    IsActivated         = s.IsActivated,
                    LicenseKey          = s.LicenseKey,
                    ExpiryDate          = s.ExpiryDate.ToString("o",   System.Globalization.CultureInfo.InvariantCulture),
                    TotalSecondsUsed    = s.TotalSecondsUsed,
                    AllowedUsageSeconds = s.AllowedUsageSeconds,
                    LastKnownTime       = s.LastKnownTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture),
                };

                byte[] plainBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload));
                byte[] key        = DeriveKey();
                // A fresh random 12-byte nonce on every save. It is stored in the file, so the
                // same key never needs to reuse one.
                byte[] nonce      = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
                byte[] tag        = new byte[AesGcm.TagByteSizes.MaxSize];
                byte[] cipher     = new byte[plainBytes.Length];

                using var aes = new AesGcm(key, AesGcm.TagByteSizes.MaxSize);
                aes.Encrypt(nonce, plainBytes, cipher, tag);

                // File layout is nonce (12) | tag (16) | ciphertext. For example, a 200-byte JSON
                // gives a 228-byte file. TryRestoreFromBackup splits in this same order, so both
                // must change together.
                byte[] output = new byte[nonce.Length + tag.Length + cipher.Length];
                Buffer.BlockCopy(nonce,  0, output, 0,               nonce.Length);
                Buffer.BlockCopy(tag,    0, output, nonce.Length,         tag.Length);
                Buffer.BlockCopy(cipher, 0, output, nonce.Length + tag.Length, cipher.Length);

                Directory.CreateDirectory(Path.GetDirectoryName(BackupPath)!);

                // Write to a temp file first, then rename — prevents a truncated file if power is cut mid-write
                string tmp = BackupPath + ".tmp";
                File.WriteAllBytes(tmp, output);
                // overwrite: true replaces the previous backup with a single rename.
                File.Move(tmp, BackupPath, overwrite: true);
            }
            catch { /* best-effort — never crash the app over a backup failure */ }
        }

        /// <summary>
        /// Reads and decrypts the backup file.
        /// If valid, overwrites the live Properties.Settings.Default with the stored values.
        /// Returns true if restore was performed, false if no backup exists or it is corrupt.
        /// </summary>
        public static bool TryRestoreFromBackup()
        {
            if (!File.Exists(BackupPath))
                return false;

            try
            {
                byte[] raw       = File.ReadAllBytes(BackupPath);
                int    nonceSize = AesGcm.NonceByteSizes.MaxSize;
                int    tagSize   = AesGcm.TagByteSizes.MaxSize;

                // Anything under 28 bytes cannot hold a nonce and tag. Exactly 28 bytes means an
                // empty ciphertext, which still goes on to Decrypt.
                if (raw.Length < nonceSize + tagSize)
                    return false;

                byte[] nonce  = raw.Take(nonceSize).ToArray();
                byte[] tag    = raw.Skip(nonceSize).Take(tagSize).ToArray();
                byte[] cipher = raw.Skip(nonceSize + tagSize).ToArray();
                byte[] plain  = new byte[cipher.Length];

                using var aes = new AesGcm(DeriveKey(), tagSize);
                // Decrypt throws on a tag mismatch (edited, truncated, or from another machine or
                // user). The catch returns false before any setting is written.
                aes.Decrypt(nonce, cipher, tag, plain);

                var json = JsonConvert.DeserializeObject<dynamic>(Encoding.UTF8.GetString(plain));
                if (json == null) return false;

                // Fields are assigned one by one. A missing or mistyped field throws partway
                // through, after earlier fields are set in memory but before Save.
                var s = Properties.Settings.Default;
                s.IsActivated         = (bool)json.IsActivated;
                s.LicenseKey          = (string)json.LicenseKey;
                s.ExpiryDate          = DateTime.Parse((string)json.ExpiryDate,  null, System.Globalization.DateTimeStyles.RoundtripKind);
                s.TotalSecondsUsed    = (long)json.TotalSecondsUsed;
                s.AllowedUsageSeconds = (long)json.AllowedUsageSeconds;
                s.LastKnownTime       = DateTime.Parse((string)json.LastKnownTime, null, System.Globalization.DateTimeStyles.RoundtripKind);
                s.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
