// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; FB initialises at once and counts app activations.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int ActivateAppCount { get; private set; }

        static FB() => UnityEngine.EngineHost.ResetHooks += () => { IsInitialized = false; ActivateAppCount = 0; };

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => ActivateAppCount++;
    }
}
