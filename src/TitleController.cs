/*
 * Runs the title screen in three phases: a one-second fade in from black, a level menu opened by
 * Jump, and a one-second fade out that loads the chosen level. One timer drives both fades through
 * the black overlay's alpha each frame, and three latch flags make a held input act only once.
 * Levels two and three are dimmed and refuse confirmation until Player.stage1Clear or
 * Player.stage2Clear is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleController : MonoBehaviour
{
    bool transitioning;
    private float timer = 1f;
    private Image fade;
    private bool selecting;
    private int selected;
    RectTransform panel;
    RectTransform selector;
    bool rightInput;
    bool leftInput;
    bool confirmInput;
    Vector2 selectorTargetPos = new Vector2(120, -104);

    AudioSource audioSource;
    AudioClip confirm;

    void Start()
    {
        fade = GameObject.Find("Fade").GetComponent<Image>();
        if (!Player.stage1Clear)
        {
            GameObject.Find("Level2").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
        }
        if (!Player.stage2Clear)
        {
            GameObject.Find("Level3").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
        }

        panel = GameObject.Find("TextPanel").GetComponent<RectTransform>();
        selector = GameObject.Find("Selector").GetComponent<RectTransform>();

        audioSource = Camera.main.GetComponent<AudioSource>();
        confirm = Resources.Load<AudioClip>("Audio/SFX/confirm");
    }


    void Update()
    {
        // Latches clear only once the axis falls back below the threshold, so holding a direction
        // or Jump does not repeat.
        if(Input.GetAxis("Horizontal") < 0.5)
        {
            rightInput = false;
        }
        if(Input.GetAxis("Horizontal") > -0.5)
        {
            leftInput = false;
        }
        if(Input.GetAxis("Jump") < 0.5)
        {
            confirmInput = false;
        }

        if (transitioning)
        {
            timer += Time.deltaTime;
            if (timer > 1f)
            {
                // Options 0..2 map to scenes Level1..Level3.
                SceneManager.LoadScene("Level" + (selected + 1).ToString());
            }
        }
        else if (selecting)
        {
            // Moves 10% of the remaining distance each frame, easing the panel toward x = -320.
            panel.anchoredPosition = panel.anchoredPosition * 0.9f + new Vector2(-320, 0) * 0.1f;
            if (Input.GetAxis("Horizontal") > 0.5 && !rightInput)
            {
                rightInput = true;
                selected = (selected + 1) % 3;
                audioSource.PlayOneShot(confirm, 0.1f);
            }
            else if(Input.GetAxis("Horizontal") < -0.5 && !leftInput)
            {
                leftInput = true;
                // Adding 2 mod 3 steps back one with wraparound, e.g. 0 becomes 2.
                selected = (selected + 2) % 3;
                audioSource.PlayOneShot(confirm, 0.1f);
            }

            // Target x is 120, 320 or 520 for options 0, 1 and 2.
            selectorTargetPos = new Vector2(120 + selected * 200, -104);
            selector.anchoredPosition = selector.anchoredPosition * 0.9f + selectorTargetPos * 0.1f;

            if (Input.GetAxis("Jump") > 0.5 && !confirmInput)
            {
                // Set even when a locked level refuses, so the same press is not retried every
                // frame.
                confirmInput = true;
                if (selected == 0)
                {
                    transitioning = true;
                    audioSource.PlayOneShot(confirm, 0.1f);
                }
                else if (selected == 1 && Player.stage1Clear)
                {
                    transitioning = true;
                    audioSource.PlayOneShot(confirm, 0.1f);
                }
                else if (selected == 2 && Player.stage2Clear)
                {
                    transitioning = true;
                    audioSource.PlayOneShot(confirm, 0.1f);
                }
            }
        }
        else
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else if (Input.GetAxis("Jump") > 0.5 && !confirmInput)
            {
                // Latching here stops the press that opens the menu from also confirming a level
                // on the next frame.
                confirmInput = true;
                selecting = true;
                audioSource.PlayOneShot(confirm, 0.1f);
            }
        }
        fade.color = new Color(0, 0, 0, Mathf.Clamp01(timer));


    }
}
