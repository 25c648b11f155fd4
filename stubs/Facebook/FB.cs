// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; FB initialises at once.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        static FB() => UnityEngine.EngineHost.ResetHooks += () => IsInitialized = false;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }
    }
}
