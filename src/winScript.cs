using UnityEngine;

/// <summary>
/// Shows the winner banner and runs a one-second spin and grow animation on it.
/// </summary>
public class winScript : MonoBehaviour
{
    public GameObject winMenu;
    public GameObject winPolice;
    public GameObject winManif;

    private float time = 0f; 
    private bool win;

    public void SetWin(bool winner)
    {
        win = true;

        winManif.SetActive(!winner);
        winPolice.SetActive(winner);
        winMenu.SetActive(true);
        // Freezes the game; Update animates the banner in unscaled time.
        Time.timeScale = 0f;
    }

    public bool GetWin()
    {
        return win;
    }

    // Update is called once per frame
    void Update()
    {
        if (!winMenu.activeSelf)
            return;

        // The protester banner is active exactly when the police banner is not.
        GameObject g = winManif.activeInHierarchy ? winManif : winPolice;

        // The banner animates in real time even though the game is frozen, and stops once the
        // 1 second animation ends.
        if (time >= 1f)
            return;
        time += Time.unscaledDeltaTime;
        g.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 1), 360 * time * Time.unscaledDeltaTime);
        // The scale grows linearly with time, reaching full size at 1 second.
        g.GetComponent<RectTransform>().localScale = new Vector3(time / 1f, time / 1f, time / 1f);
    }
}
