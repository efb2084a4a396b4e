/*
 * Counts objects inside this trigger area: Trash-tagged ones during GamePlay, shown on a text
 * label each frame, and Player-tagged ones during SelectNumPlayers, kept in TeamCnt. Entering
 * increments a count and leaving decrements it, so each count tracks how many are inside now
 * rather than a running total. The scene is read in Start and in each Update, and the trigger
 * callbacks reuse it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class TrashCounter : MonoBehaviour
{
    public int trashCnt;
    public TMP_Text trashCntTxt;

    public int TeamCnt;

    Scene scene;

    // Start is called before the first frame update
    void Start()
    {
        scene = SceneManager.GetActiveScene();
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            StartSelectNumPlayers();
        }
        else if(scene == SceneManager.GetSceneByName("GamePlay"))
        {
            StartGamePlay();
        }
    }

    void StartSelectNumPlayers()
    {
        
    }

    void StartGamePlay()
    {
        // Only the trash count is reset here; TeamCnt keeps whatever value it already has.
        trashCnt = 0;
    }

    // Update is called once per frame
    void Update()
    {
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
        trashCntTxt.text = "Trash: " + trashCnt;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(scene == SceneManager.GetSceneByName("GamePlay"))
        {
            if (collision.tag == "Trash")
            {
                trashCnt++;
            }
        }

        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            if (collision.tag == "Player")
            {
                TeamCnt++;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            if (collision.tag == "Trash")
            {
                // Balances the increment on entry: two pieces in and one out leaves a count of 1.
                trashCnt--;
            }
        }

        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            if (collision.tag == "Player")
            {
                // Mirrors the entry count, so a player who steps out is no longer counted.
                TeamCnt--;
            }
        }
    }
}
