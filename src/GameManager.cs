/*
 * Runs one timed chase round. It starts paused with time frozen, advances a 45 second clock once
 * play begins, and ends the round through winScript when time runs out or badCop reports a win.
 * The four Trigger methods are input entry points that do nothing while paused: two make runners
 * jump, one fires a bullet and one spawns a thrown colaPrefab, the last two each behind a
 * cooldown. A coroutine spawns trash ahead of goodRunner, and each frame both cameras ease toward
 * their runners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private const float timeBetweenShoots = 1f;
    private const float timeBetweenThrow = 1f;
    private const float gameTime = 45f;

    private static GameManager instance;
    [Header("Runners")]
    public GameObject goodCop;
    public Runner badCop;
    public Runner goodRunner;
    public GameObject badRunner;

    [Header("Miscs")]
    public GameObject fouleCasseur;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject trashPrefab;
    public GameObject colaPrefab;

    public ProgressBar progressBar;

    private float cooldownBullet = 0f; 
    private float cooldownThrow = 0f;

    private AudioSource soundLoop;

    private float elapsedTime = 0f;

    public static GameManager Instance
    {
        get { return instance; }
    }

    private bool pause = true;

    private void Start()
    {
        // Only the first GameManager to run Start becomes Instance.
        if(instance == null)
        {
            instance = this;
        }
        
        pause = true;
        // With timeScale 0, Runner movement and physics stay still behind the start page until
        // PlayClic unpauses.
        Time.timeScale = 0f;

        // The coroutine starts while time is frozen. Its cooldown counts down by scaled deltaTime,
        // so no trash spawns before play begins.
        StartCoroutine(SpawnTrash());

        // The first camera is turned upside down. BackgroundManager relies on this when it treats
        // the right screen edge as behind that camera.
        Camera.allCameras[0].transform.rotation = Quaternion.Euler(0, 0, 180);

        soundLoop = GetComponent<AudioSource>();

        // Needs UIManager.Start to have run first, because UIManager.Instance is only assigned
        // there.
        UIManager.Instance.ChangePage(Page.START);
    }

    private void Update()
    {
        if (pause)
        {
            return;
        }

        elapsedTime += Time.deltaTime;

        CheckWin();

        cooldownBullet -= Time.deltaTime;
        cooldownThrow -= Time.deltaTime;

        // Each camera covers deltaTime × 3 of its remaining gap per frame. At 60 fps that is 5
        // percent, so it trails its runner and catches up when the runner slows.
        Camera.allCameras[1].transform.localPosition = Vector3.Lerp(Camera.allCameras[1].transform.localPosition, new Vector3(goodRunner.transform.localPosition.x + 1f,0, -10), Time.deltaTime * 3f);
        Camera.allCameras[0].transform.localPosition = Vector3.Lerp(Camera.allCameras[0].transform.localPosition, new Vector3(goodCop.transform.localPosition.x + 5f, 0, -10), Time.deltaTime * 3f);

        // The crowd object is pinned 17 units right of and 3.4 units below the first camera, at z
        // = 1.
        fouleCasseur.transform.position = new Vector3(Camera.allCameras[0].transform.position.x + 17f,Camera.allCameras[0].transform.position.y -3.4f, 1f);
    }

    private void CheckWin()
    {
        if(elapsedTime >= gameTime)
        {
            // When time runs out, SetWin(false) shows winManif. When badCop wins, SetWin(true)
            // shows winPolice. Both calls also set timeScale to 0.
            GetComponent<winScript>().SetWin(false);
            soundLoop.Stop();
        }
        else if (badCop.win)
        {
            GetComponent<winScript>().SetWin(true);
            soundLoop.Stop();
        }
        else
        {
            // Fraction of the round elapsed; for example, 22.5 s of 45 gives 0.5.
            progressBar.UpdateProgressBar(elapsedTime / gameTime);
        }
    }

    public void TriggerLightLeft()
    {
        if (pause)
        {
            return;
        }

        if (cooldownThrow > 0)
        {
            return;
        }

        // ShootBack refuses while the runner is airborne, down or in another timed action, and
        // then neither the cooldown nor the throw happens.
        if (!goodRunner.ShootBack())
        {
            return;
        }
        cooldownThrow = timeBetweenThrow;

        GameObject g = Instantiate(colaPrefab, goodRunner.transform.position + Vector3.left, Quaternion.identity);
        g.transform.parent = Camera.allCameras[1].transform.parent;
    }

    public void TriggerLightRight()
    {
        if (pause)
        {
            return;
        }

        goodRunner.Jump();
    }

    public void TriggerDarkLeft()
    {
        if (pause)
        {
            return;
        }

        badCop.Jump();
    }

    public void TriggerDarkRight()
    {
        if (pause)
        {
            return;
        }

        // Unlike the throw check, this uses >= 0, so with the starting value 0 the first shot
        // needs at least one unpaused frame to push the cooldown below zero.
        if (cooldownBullet >= 0)
        {
            return;
        }

        cooldownBullet = timeBetweenShoots;
        GameObject g = Instantiate(bulletPrefab, badCop.transform.position + Vector3.right * 3f, Quaternion.identity);
        g.transform.parent = Camera.allCameras[1].transform.parent;

        badCop.Shoot();
    }

    public void TriggerPause()
    {
        // Calling this twice restores the original state, so PlayClic sets pause to true first,
        // leaving the game running after the toggle.
        pause = !pause;

        if (pause)
        {
            UIManager.Instance.ChangePage(Page.PAUSE);

            soundLoop.Pause();

            Time.timeScale = 0f;
        }
        else
        {
            UIManager.Instance.ChangePage(Page.GAME);

            soundLoop.Play();

            Time.timeScale = 1f;
        }
    }

    #region OnClic
    public void PlayClic()
    {
        pause = true;
        TriggerPause();
    }

    public void RestartClic()
    {
        // Reloading scene 0 recreates every object, and the new GameManager's Start freezes time
        // again.
        SceneManager.LoadScene(0);
    }
    #endregion

    IEnumerator SpawnTrash()
    {
        // Spawns come every 5.5 to 6.5 seconds. Each trash is placed 18 to 35 units ahead of
        // goodRunner at y = -4.4 and destroyed after 10 seconds.
        float cooldown = Random.Range(5.5f, 6.5f);
        // The loop ends for good once winScript reports a win.
        while (!GetComponent<winScript>().GetWin())
        {
            if (cooldown <= 0)
            {
                cooldown = Random.Range(5.5f, 6.5f);
                GameObject trash = Instantiate(trashPrefab, Vector3.zero, Quaternion.identity);
                trash.transform.parent = Camera.allCameras[1].transform.parent;
                trash.transform.localPosition = new Vector3(goodRunner.transform.localPosition.x + Random.Range(18f, 35f), -4.4f, -1f);
                Destroy(trash, 10f);
            }

            cooldown -= Time.deltaTime;
            yield return null;
        }
    }

}
