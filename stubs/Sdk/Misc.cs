// Stand-ins for small asset-store and plugin pieces the game uses: Unity UI Extensions'
// HorizontalScrollSnap (UnityEngine.UI.Extensions), NativeReviewRequest (records review requests),
// WavySprite (a wave effect with nothing to draw here), and the TMPro and GoogleMobileAds.Api
// namespaces, which the game only imports.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int _currentPage;
    }
}

public static class NativeReviewRequest
{
    public static int requests { get; private set; }
    public static void RequestReview()
    {
        requests++;
        Debug.Log("Review requested");
    }
    internal static void Reset() => requests = 0;
}

public class WavySprite : MonoBehaviour
{
    public void Animate() { }
}

namespace TMPro
{
    internal static class TMProNamespace { }
}

namespace GoogleMobileAds.Api
{
    internal static class AdsNamespace { }
}
