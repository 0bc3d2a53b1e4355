// Stand-in for the Unity engine (UnityEngine): WWW, which makes no network connection. Not Unity's code.
namespace UnityEngine
{
    // Finishes at once: with an error unless Host.NetworkUp says the network is up.
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            if (!Host.NetworkUp) error = "Could not resolve host: no network";
        }
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;
        public void Dispose() { } // no connection is held
    }
}
