/*
 * On load a white overlay fades out over about a second; then a Jump press starts a fade to black
 * and, once it is opaque, loads the title scene. One timer counts down for the first fade and back
 * up for the second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
{
    bool transitioning = false;
    private Image fade;
    private float transitionTimer = 1f;
    void Start()
    {
        fade = GameObject.Find("Fade").GetComponent<Image>();
    }


    void Update()
    {
        if (transitioning)
        {
            transitionTimer += Time.deltaTime;
            fade.color = new Color(0, 0, 0, Mathf.Clamp01(transitionTimer));
            if (transitionTimer >= 1f)
            {
                SceneManager.LoadScene("TitleScene");
            }
        }
        else
        {
            if (transitionTimer >= 0)
            {
                transitionTimer -= Time.deltaTime;
            }
            fade.color = new Color(1f, 1f, 1f, Mathf.Clamp01(transitionTimer));
        }


        // Requiring the timer at or below zero ignores Jump until the white fade has finished.
        if (Input.GetAxis("Jump") > 0.5f && transitionTimer <= 0 && !transitioning)
        {
            transitioning = true;
        }
    }
}
