// Stand-in for UnityWebRequest. There is no network here: every request ends with a network error.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public string url { get; private set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation Send()
        {
            isNetworkError = true;
            error = "Cannot connect to destination host " + url + ": there is no network here";
            // The operation is done at once, unlike Unity, whose request finishes on a later
            // frame.
            return new AsyncOperation { isDone = true };
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }
}
