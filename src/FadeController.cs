/*
 * Fades the assigned Text's alpha to fadeTo over fadeDuration seconds, starting fadeDelay seconds
 * after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeController : MonoBehaviour 
{
    public float fadeDuration = 0.5f;
    public float fadeDelay;
    public float fadeTo;
    public Text text;
    // Use this for initialization
    void Start()
    {
        Invoke("fade", fadeDelay);
    }

    public void fade()
    {
        text.CrossFadeAlpha(fadeTo, fadeDuration, false); 
    }
}
