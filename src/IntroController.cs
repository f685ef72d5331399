/*
 * Shows the intro for five seconds behind a fading black overlay, then loads the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour
{
    float totalDuration = 5f;
    float timer;
    bool transitioning;
    Image fade;
    void Start()
    {
        fade = GameObject.Find("Fade").GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transitioning)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= totalDuration)
        {
            transitioning = true;
            SceneManager.LoadScene("TitleScene");
        }
        // Alpha is abs(timer - 2.5) - 1.5, clamped: 1 at 0s, 0 from 1s to 4s, back to 1 at 5s,
        // giving a one-second fade in and fade out.
        fade.color = new Color(0, 0, 0, Mathf.Clamp01(Mathf.Abs(timer - totalDuration / 2f) - (totalDuration/2f-1f)));

    }
}
