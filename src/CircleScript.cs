/*
 * Runs the target zone for a round: while the player stays inside, a 3-second countdown runs
 * toward a win, and leaving for over half a second resets it. A separate round clock, Timer, drops
 * by 0.1 each second and sets a bar's width; if it falls below zero first, the round is lost. Win
 * and Lose both remove the AI movement and arm scripts, swap the cat sprite, show a message and
 * then load another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CircleScript : MonoBehaviour
{
    private SpriteRenderer sprite;
    public float timer;
    public float countertimer;
    public bool timeron;
    public bool countertimeron;
    public float Timer;
    public RectTransform rectTransform;
    public GameObject CAT;
    public GameObject CATNeutral;
    public GameObject CATSad;
    public GameObject GreyScreen;
    public GameObject WinText;
    public GameObject LoseText;
    public GameObject FollowText;
    public AIMovement aIMovement;
    public ArmCode armCode;

    public bool WinActivated;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        sprite.color = new Color(0f, 1f, 0f, 0.5f);
        timer = 3f;
        countertimer = 0f;
        Timer = 0.7f;

        StartCoroutine(TimingTing());

        WinActivated = false;

        StartCoroutine(DisableText());
    }

    // Update is called once per frame
    void Update()
    {
        if (countertimeron == true)
        {
            countertimer -= Time.deltaTime;
        }

         if(timeron == true)
        {
            timer -= Time.deltaTime;
        }

        // This runs once the player has been outside for 0.5 seconds, and setting timer back to 3
        // makes the win countdown start over on the next entry.
        if (countertimer < 0f)
		{
            Deactivate();
            countertimer = 0.5f;
            timer = 3f;
            countertimeron = false;
		}

        if (timer < 0f)
        {
            ActivateWin();
            

        }

        if (Timer < 0f)
        {
            StartCoroutine(Lose());
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // If the player comes back within the half-second grace period, the exit countdown
            // stops, so the win countdown carries on from where it paused instead of from 3.
            countertimer = 0.5f;
            sprite.color = new Color(1f, 0f, 0f, 0.5f);
            countertimeron = false;
            timeron = true;
        }


    }

    private void OnTriggerExit2D(Collider2D other)
	{
        if (other.CompareTag("Player"))
        {
            timeron = false;
            countertimeron = true;
        }
    }


    private void Deactivate()
    {
        CancelInvoke();
        Debug.Log("DeActivated");
        sprite.color = new Color(0f, 1f, 0f, 0.5f);
    }

    private void ActivateWin()
    {
        // A win only counts while the round clock is still above zero.
        if (Timer > 0f)
        {
            StartCoroutine(Win());
        }
        
    }

    private IEnumerator Win()
    {
        WinActivated = true;

        string currentSceneName = SceneManager.GetActiveScene().name;

        Destroy(aIMovement);
        Destroy(armCode);
        CATNeutral.SetActive(false);
        CAT.SetActive(true);
        WinText.SetActive(true);

        yield return new WaitForSeconds(2f);
        // Gameplay1 and Gameplay2 move on to build indices 2 and 3, and Gameplay3 goes back to
        // index 0.
        if (currentSceneName == "Gameplay1")
        {
            SceneManager.LoadScene(2);
        }

        if (currentSceneName == "Gameplay2")
        {
            SceneManager.LoadScene(3);
        }

        if (currentSceneName == "Gameplay3")
        {
            SceneManager.LoadScene(0);
        }
    }

    private IEnumerator TimingTing()
    {
        Debug.Log("New Loop");
        // Bar width is Timer divided by its starting value of 0.7, with zero as the floor, so 0.35
        // remaining gives half width.
        rectTransform.localScale = new Vector2 (1 * (Timer > 0f ? Timer : 0f)/0.7f, rectTransform.localScale.y);

        yield return new WaitForSeconds(1f);

        Timer = Timer - 0.1f;

        // Starting the coroutine again repeats the tick, and the loop stops once Timer drops to
        // about −1.
        if (Timer > -1f)
        {
            StartCoroutine(TimingTing());
        }

    }

    private IEnumerator Lose()
    {
        // The flag that Win sets stops a late expiry of the clock from overriding a win that is
        // already underway.
        if (WinActivated == false)
        {
            Destroy(aIMovement);
            Destroy(armCode);
            CATNeutral.SetActive(false);
            CATSad.SetActive(true);
            LoseText.SetActive(true);
            GreyScreen.SetActive(true);

            yield return new WaitForSeconds(5f);

            SceneManager.LoadScene(0);
        }
    }
    
    private IEnumerator DisableText()
    {
        yield return new WaitForSeconds(2f);
        FollowText.SetActive(false);
    }
}
