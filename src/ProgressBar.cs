/*
 * Slides a bar of fixed width left by the unfinished share of the round. For example, with width
 * 200, a percentage of 0.25 puts it at x = -150, and 1 puts it at 0.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    private float width = 0;
    private RectTransform rectTransform;

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        width = rectTransform.sizeDelta.x;
    }

    public void UpdateProgressBar(float percentage)
    {
        rectTransform.transform.localPosition = new Vector3(-width * (1 - percentage), 0, 0);
    }
}
