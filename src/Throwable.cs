/*
 * A thrown object tossed up and to the left, spinning 720 degrees per second, with a mirror copy
 * under the first camera's parent that follows its position and rotation. On its first collision
 * both copies are removed, and what else happens depends on the tag of what it hit.
 */
using UnityEngine;

public class Throwable : MonoBehaviour
{
    public GameObject otherColaPrefab;
    public GameObject flaquePrefab;

    private GameObject otherCola;
    private GameObject flaque;

    // Start is called before the first frame update
    void Start()
    {
        otherCola = Instantiate(otherColaPrefab, Vector3.zero, Quaternion.identity);
        otherCola.transform.parent = Camera.allCameras[0].transform.parent;
        otherCola.transform.localPosition = this.transform.localPosition;

        // The impulse (-70, 250) sends it left and upward from where GameManager spawns it, one
        // unit left of goodRunner.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(-70f, 250f));
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, 720 * Time.deltaTime);

        otherCola.transform.localPosition = this.transform.localPosition;
        otherCola.transform.rotation = this.transform.rotation;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Obstacle"))
        {
            Destroy(otherCola);
            Destroy(this.gameObject);
        }
        else if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<Runner>().Fall();

            Destroy(otherCola);
            Destroy(this.gameObject);
        }
        else
        {
            // Hitting anything tagged neither Obstacle nor Player leaves a puddle at the impact
            // point, placed in the second camera's view.
            flaque = Instantiate(flaquePrefab, Vector3.zero, Quaternion.identity);
            flaque.transform.parent = Camera.allCameras[1].transform.parent;
            flaque.transform.localPosition = this.transform.localPosition;

            Destroy(otherCola);
            Destroy(this.gameObject);
        }
    }
}
