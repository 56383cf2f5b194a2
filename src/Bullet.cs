/*
 * Moves a bullet rightward and keeps a mirror copy, parented under the first camera's parent, at
 * the same local position every frame. Both copies are destroyed together when the bullet leaves
 * the second camera's view or collides with anything.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float speed = 25f;
    private GameObject otherBullet;
    public GameObject otherBulletPrefab;


    // Start is called before the first frame update
    void Start()
    {
        otherBullet = Instantiate(otherBulletPrefab, Vector3.zero, Quaternion.identity);
        otherBullet.transform.parent = Camera.allCameras[0].transform.parent;
        otherBullet.transform.localPosition = this.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
        otherBullet.transform.localPosition = this.transform.localPosition;
        Vector3 v = Camera.allCameras[1].WorldToScreenPoint(transform.position);
        if(v.x > Camera.allCameras[1].pixelWidth)
        {
            Destroy(otherBullet);
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // A hit runner is slowed and knocked down, and trash obstacles fall. Any other
            // collider only stops the bullet.
            col.gameObject.GetComponent<Runner>().Shooted();
        }
        else if (col.gameObject.CompareTag("Obstacle") && col.gameObject.GetComponent<Trash>() != null)
        {
            col.gameObject.GetComponent<Trash>().Fall();
        }
        Destroy(otherBullet);
        Destroy(gameObject);
    }
}
