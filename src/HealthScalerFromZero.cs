/*
 * Unity component with three private float settings; its Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class HealthScalerFromZero : MonoBehaviour
{
    private float startingScale = 0.001f;
    private float scalingSpeed = 1f;
    private float targetScale = 1f;

    void Start()
    {
    }

    void Update()
    {
    }
}
