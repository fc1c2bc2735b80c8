// Stand-in for the licence portal, so the program's licence check can run on this machine.
// It refuses every licence check, in the portal's own answer form: JSON with a status other
// than "valid" and a message, AES-encrypted as the program's EncryptionHelper decrypts it.
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Snooker_Manager_POS.Logic;

namespace LicensePortal
{
    public sealed class LicensePortalServer : IDisposable
    {
        // The key EncryptionHelper decrypts with, taken from the program so the two cannot differ.
        private static readonly byte[] Key = (byte[])typeof(EncryptionHelper)
            .GetMethod("GetKey", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null)!;

        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Listens at <paramref name="prefix"/>, e.g. http://localhost:5100/; loopback only.</summary>
        public LicensePortalServer(string prefix)
        {
            if (!new Uri(prefix).IsLoopback)
                throw new ArgumentException("The licence portal stand-in listens on this machine only: " + prefix);
            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(ServeAsync);
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) when (!_listener.IsListening) { return; }

                using var response = context.Response;
                if (!context.Request.Url.AbsolutePath.EndsWith("/api/check_license.php", StringComparison.Ordinal))
                {
                    response.StatusCode = 404;
                    continue;
                }
                string answer = JsonConvert.SerializeObject(new
                {
                    status = "invalid",
                    message = "This licence key is not valid. Please contact your vendor for a licence."
                });
                byte[] body = Encoding.UTF8.GetBytes(Encrypt(answer));
                response.ContentType = "text/plain";
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        /// <summary>A random 16-byte IV, then AES-CBC with PKCS7 padding, all in Base64.</summary>
        private static string Encrypt(string plainText)
        {
            using Aes aes = Aes.Create();
            aes.Key = Key;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
        }

        public void Dispose() => _listener.Close();

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:5100/";
            using var server = new LicensePortalServer(prefix);
            server.Start();
            Console.WriteLine($"Licence portal stand-in listening at {prefix} (it refuses every key).");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
