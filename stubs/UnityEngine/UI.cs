// Stand-in for Unity's UI package (UnityEngine.UI): nothing is drawn; a graphic keeps its text
// and the alpha it was last faded to.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public float alpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }
}
