/*
 * Keeps a score for one trigger area: each Trash-tagged collider that leaves it during the
 * GamePlay scene adds ten points, and the total is redrawn into a text label every frame. The
 * active scene is looked up each frame and stored, and the trigger callback relies on that stored
 * value.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public int scoreCnt;
    public TMP_Text scoreCntTxt;

    public int TeamCnt;

    Scene scene;

    // Start is called before the first frame update
    void Start()
    {
        scoreCnt = 0;
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            StartSelectNumPlayers();
        }
        else if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            StartGamePlay();
        }
    }

    void StartSelectNumPlayers()
    {
        
    }

    void StartGamePlay()
    {
        scoreCnt = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so that OnTriggerExit2D compares against the scene that is
        // currently active.
        scene = SceneManager.GetActiveScene();
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            UpdateSelectNumPlayers();
        }
        else if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            UpdateGamePlay();
        }
    }

    void UpdateSelectNumPlayers()
    {
        
    }

    void UpdateGamePlay()
    {
        scoreCntTxt.text = "Score: " + scoreCnt;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            if (collision.tag == "Trash")
            {
                // Points are counted per exit, so one piece that leaves the area twice scores 20.
                scoreCnt += 10;
            }
        }
    }
}
