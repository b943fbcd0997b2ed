// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init records that it was initialized.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init()
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("FB initialized");
        }
        internal static void Reset() => IsInitialized = false;
    }
}
