// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init records that it was initialized.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("FB initialized");
            onInitComplete?.Invoke();
        }
        internal static void Reset() => IsInitialized = false;
    }
}
