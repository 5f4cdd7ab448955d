// Stand-in for UnityEngine.Networking.UnityWebRequest: no network here, so only local files (file:// or a path) load.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has ProtocolError and DataProcessingError; this stub never reports a
        /// server or data-processing failure.
        /// </summary>
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2
        }

        private UnityWebRequestAsyncOperation _operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        /// <summary>Finishes at once: a local file is read, anything else fails to connect.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            _operation = new UnityWebRequestAsyncOperation();
            var path = LocalPath(url);
            if (path == null || !File.Exists(path))
            {
                Finish(Result.ConnectionError, null);
            }
            else
            {
                byte[] bytes;
                try
                {
                    bytes = File.ReadAllBytes(path);
                }
                catch (Exception e) when (e is IOException or UnauthorizedAccessException)
                {
                    Finish(Result.ConnectionError, null);
                    return _operation;
                }

                Finish(Result.Success, bytes);
            }

            return _operation;
        }

        public void Dispose()
        {
            // Unity's Dispose also disposes the download handler by default; this stub only drops
            // the reference and never calls the handler's Dispose.
            downloadHandler = null;
        }

        private void Finish(Result outcome, byte[] data)
        {
            result = outcome;
            if (downloadHandler is DownloadHandlerBuffer buffer) buffer.Received = data;
            _operation.Complete();
        }

        private static string LocalPath(string uri)
        {
            if (string.IsNullOrEmpty(uri)) return null;
            if (uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return Uri.TryCreate(uri, UriKind.Absolute, out var fileUri) ? fileUri.LocalPath : null;
            return Path.IsPathRooted(uri) ? uri : null;
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public abstract class DownloadHandler : IDisposable
    {
        public virtual byte[] data => null;
        public virtual string text => data == null ? "" : Encoding.UTF8.GetString(data);

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        internal byte[] Received;

        public override byte[] data => Received;
    }
}
