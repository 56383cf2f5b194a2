/*
 * Moves one runner right at its current speed and copies its local position, animation and shadow
 * onto a paired object in the other view. Shooted, Fall, Shoot and ShootBack each change speed and
 * animation for a countdown. When the countdown runs out, speed returns to startSpeed and the run
 * or jump animation resumes. A collision with a Player-tagged object sets win, which stops all
 * further movement.
 */
using UnityEngine;

public class Runner : MonoBehaviour
{
    public bool isGrounded = false;
    public bool win = false;

    public bool tombe = false;

    private float countdown = 0f;

    public float startSpeed = 5f;
    public float speed = 0.5f;
    float jumpForce = 350f;

    public GameObject other;

    public GameObject shadow;
    public GameObject otherShadow;

    public AudioSource fallSource;
    public AudioSource shootSource;

    // Update is called once per frame
    void Update()
    {
        if (win)
            return;

        transform.Translate(Vector3.right * speed * Time.deltaTime);

        // Grounding is decided by height alone: a local y below -2.8 counts as standing. Both
        // shadows sit on the ground line at -4.4.
        isGrounded = transform.localPosition.y < -2.8f;

        shadow.transform.localPosition = new Vector3(transform.localPosition.x, -4.4f, 0.1f);
        otherShadow.transform.localPosition = new Vector3(other.transform.localPosition.x, -4.4f, 0.1f);

        if (!isGrounded)
        {
            GetComponent<Animator>().CrossFade("jump", 0, 0);
            other.GetComponent<Animator>().CrossFade("jump", 0, 0);
        }


        //deffered animator
        countdown -= Time.deltaTime;
        // When countdown reaches 0, any slowdown, fall or shot state ends and both copies run
        // again at start speed, or keep jumping until they land.
        if (countdown <= 0)
        {
            speed = startSpeed;
            GetComponent<Animator>().CrossFade(isGrounded ? "run" : "jump", 0, 0);
            other.GetComponent<Animator>().CrossFade(isGrounded ? "run" : "jump", 0, 0);
            tombe = false;
        }


        // Copying the position last keeps the paired object on this frame's final position.
        other.transform.localPosition = transform.localPosition;
    }

    public void Jump()
    {
        if (!isGrounded || tombe)
            return;
        // A vertical velocity under 1 stops a second jump force from stacking while the runner is
        // still rising from the last one.
        if (GetComponent<Rigidbody2D>().velocity.y < 1)
        {
            GetComponent<Rigidbody2D>().AddForce(Vector3.up * jumpForce);
        }
    }

    public void Shooted()
    {
        // With startSpeed 5, this gives speed 2.5 for 0.8 s. Fall gives about 2.22 for the same
        // time.
        speed = startSpeed / 2f;

        countdown = 0.8f;

        GetComponent<Animator>().CrossFade("tombe", 0, 0);
        other.GetComponent<Animator>().CrossFade("tombe", 0, 0);
        tombe = true;

        fallSource.Play();
    }

    public void Fall()
    {
        speed = startSpeed / 2.25f;

        countdown = 0.8f;

        GetComponent<Animator>().CrossFade("tombe", 0, 0);
        other.GetComponent<Animator>().CrossFade("tombe", 0, 0);
        tombe = true;

        fallSource.Play();
    }

    public void Shoot()
    {
        speed = 0f;
        countdown = 0.2f;
        GetComponent<Animator>().CrossFade("shoot", 0, 0);
        other.GetComponent<Animator>().CrossFade("shoot", 0, 0);

        shootSource.Play();
    }

    public bool ShootBack()
    {
        if (!isGrounded || tombe)
            return false;

        // Any running countdown, including the 0.2 s pause after Shoot, blocks the throw. With
        // startSpeed 5, the runner then slows to about 3.33 for 0.7 s.
        if (countdown > 0)
            return false;

        speed = startSpeed / 1.5f;
        countdown = 0.7f;
        GetComponent<Animator>().CrossFade("ShootBack", 0, 0);
        other.GetComponent<Animator>().CrossFade("ShootBack", 0, 0);
        return true;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (win)
            return;

        // Once set, win is never cleared here, because the early return skips every later
        // collision.
        win = col.gameObject.tag == "Player";
    }
}
