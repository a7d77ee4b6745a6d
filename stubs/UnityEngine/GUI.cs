// Stand-in for Unity's immediate-mode GUI: a button is pressed when the host's tap of this frame falls inside it (nothing is drawn).
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) => Host.Tap.HasValue && position.Contains(Host.Tap.Value);
    }
}
