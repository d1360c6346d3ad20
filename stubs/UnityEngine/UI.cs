// Stand-in for the Unity engine's UI: canvases, texts, images and toggles keep their values; no
// rendering.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The alpha that the last CrossFadeAlpha fades to; nothing is drawn here.</summary>
        public float fadeAlpha { get; private set; } = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { fadeAlpha = alpha; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
