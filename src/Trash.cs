/*
 * An obstacle with a mirror copy one unit higher under the first camera's parent. A runner or a
 * bullet touching it makes both copies fall, and a runner that touches it also falls.
 */
using UnityEngine;

public class Trash : MonoBehaviour
{
    private GameObject otherTrash;
    public GameObject otherTrashPrefab;

    // Start is called before the first frame update
    void Start()
    {
        otherTrash = Instantiate(otherTrashPrefab, Vector3.zero, Quaternion.identity);
        otherTrash.transform.parent = Camera.allCameras[0].transform.parent;
        otherTrash.transform.localPosition = this.transform.localPosition + Vector3.up;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<Runner>().Fall();
            Fall();
        }
        else if (col.gameObject.CompareTag("Bullet"))
        {
            Fall();
        }
    }

    public void Fall()
    {
        // Disabling the collider means fallen trash cannot trip anyone again. Both copies then
        // shift 1 unit along z together and play the fall animation.
        GetComponent<BoxCollider2D>().enabled = false;
        transform.Translate(0, 0, 1f);
        otherTrash.transform.Translate(0, 0, 1f);

        GetComponent<Animator>().CrossFade("fall", 0, 0);
        otherTrash.GetComponent<Animator>().CrossFade("fall", 0, 0);
    }
}
