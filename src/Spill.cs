/*
 * A puddle with a mirror copy under the first camera's parent. The first Player-tagged runner to
 * touch it falls, and both copies are then removed.
 */
using UnityEngine;

public class Spill : MonoBehaviour
{
    public GameObject otherFlaquePrefab;

    private GameObject otherFlaque;

    // Start is called before the first frame update
    void Start()
    {
        otherFlaque = Instantiate(otherFlaquePrefab, Vector3.zero, Quaternion.identity);
        otherFlaque.transform.parent = Camera.allCameras[0].transform.parent;
        otherFlaque.transform.localPosition = this.transform.localPosition;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.gameObject.CompareTag("Player"))
        {
            return;
        }

        col.gameObject.GetComponent<Runner>().Fall();
        Destroy(otherFlaque);
        Destroy(gameObject);
    }
}
