using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Schedules fade after fadeDelay seconds; fade fades the circle's image to fadeTo.
/// </summary>
public class TapCircleManager : MonoBehaviour
{

    public float fadeDuration = 0.5f;
    public float fadeDelay;
    public float fadeTo;
    public GameObject circle;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("fade", fadeDelay);
    }

    public void fade()
    {
        circle.GetComponent<Image>().CrossFadeAlpha(fadeTo, fadeDuration, false);
    }
}
