/*
 * Runs a 50-second countdown in the GamePlay scene and mirrors the remaining time into the shared
 * GameManager, the on-screen label and a health bar. When it reaches zero it freezes the game and
 * shows the game-over panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    Scene scene;
     
    public TMP_Text timeLeftTxt;
    public float timeLeft;
    public GameObject GameOverPanel;

    public Healthbar healthbarScript;

    // Start is called before the first frame update
    void Start()
    {
        GameOverPanel.SetActive(false);

        // Time.timeScale is global, so this undoes the freeze left by an earlier game end.
        Time.timeScale = 1f;
        timeLeft = 50;
    }

    // Update is called once per frame
    void Update()
    {
        scene = SceneManager.GetActiveScene();
        GameManager._instance.timer = timeLeft;
        if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            timeLeftTxt.text = "Time: " + timeLeft.ToString("F0");
            timeLeft -= Time.deltaTime;

            // Two health per second left: 50 s gives 100, and 10 s gives 20.
            healthbarScript.health = 2 * timeLeft;
            healthbarScript.UpdateHealth();

            if (timeLeft <= 0)
            {
                timeLeft = 0;
                Time.timeScale = 0f;

                GameOverPanel.SetActive(true);
                GameManager._instance.gameEnded = true;
            }
        }
    }
}
