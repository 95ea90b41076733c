using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Lannolio.Network
{
    /// <summary>
    /// Downloads a URL to a file, reporting progress as it goes.
    /// </summary>
    public class HttpClientDownloadWithProgress
    {
        /// <summary>
        /// Receives the new client, and its return value is used in place of it.
        /// </summary>
        public delegate HttpClient Authenticator(HttpClient httpClient);

        public delegate void ProgressChangedHandler(long? totalFileSize, long totalBytesDownloaded, double progressPercentage);

        public event ProgressChangedHandler ProgressChanged;

        readonly string downloadUrl;
        readonly string destinationFilePath;

        public HttpClientDownloadWithProgress(string downloadUrl, string destinationFilePath)
        {
            this.downloadUrl = downloadUrl;
            this.destinationFilePath = destinationFilePath;
        }

        /// <summary>
        /// Throws on a reply that is not a success, leaving the destination untouched.
        /// </summary>
        public async Task StartDownload(Authenticator authenticator)
        {
            var httpClient = new HttpClient();
            if (authenticator != null)
                httpClient = authenticator(httpClient);

            using (var response = await httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                var totalFileSize = response.Content.Headers.ContentLength;
                using (var contentStream = await response.Content.ReadAsStreamAsync())
                using (var fileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[8192];
                    long totalBytesRead = 0;
                    int bytesRead;
                    while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await fileStream.WriteAsync(buffer, 0, bytesRead);
                        totalBytesRead += bytesRead;
                        ProgressChanged?.Invoke(totalFileSize, totalBytesRead, totalFileSize > 0 ? 100.0 * totalBytesRead / totalFileSize.Value : 0);
                    }
                }
            }
        }
    }
}
