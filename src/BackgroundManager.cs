/*
 * Keeps two rows of background tiles scrolling endlessly by jumping any tile that has left its
 * camera's view forward by the length of its whole row.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public Camera goodCopCamera;
    public GameObject[] backgroundsGoodCop;

    public Camera goodRunnerCamera;
    public GameObject[] backgroundsGoodRunner;

    private float widthBackground;

    void Start()
    {
        // Tile spacing is measured once from the first two runner tiles and reused for the cop
        // row, so both rows need equal spacing and at least two runner tiles.
        widthBackground = backgroundsGoodRunner[1].transform.position.x - backgroundsGoodRunner[0].transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        foreach(GameObject g in backgroundsGoodCop)
        {
            Vector3 v = goodCopCamera.WorldToScreenPoint(g.transform.position);
            // GameManager.Start turns the cop camera 180 degrees, so a tile behind it leaves
            // through the right screen edge instead of the left.
            if(v.x >= goodCopCamera.pixelWidth)
            {
                g.transform.Translate(widthBackground * backgroundsGoodCop.Length, 0, 0);
            }
        }

        foreach (GameObject g in backgroundsGoodRunner)
        {
            Vector3 v = goodRunnerCamera.WorldToScreenPoint(g.transform.position);
            if (v.x <= 0)
            {
                g.transform.Translate(widthBackground * backgroundsGoodRunner.Length, 0, 0);
            }
        }
    }
}
