/*
 * Opens an absolute http or https address with the shell's default handler; blank input is
 * silently ignored, and any other scheme or unparsable text throws ArgumentException.
 */
using System.Diagnostics;

namespace Snooker_Manager_POS.Logic;

public static class UrlUtilities
{
    public static void OpenUrlSecurely(string url)
    {
        if (string.IsNullOrWhiteSpace(url)) return;

        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) ||
            (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            throw new ArgumentException("Invalid or unsafe URL scheme. Only HTTP and HTTPS are allowed.");
        }

        Process.Start(new ProcessStartInfo
        {
            FileName = uri.ToString(),
            UseShellExecute = true
        });
    }
}
