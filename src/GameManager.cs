/*
 * Keeps a single persistent game manager that survives scene loads and runs scene-specific logic
 * every frame based on the active scene. Player joining through PlayerInputManager is enabled only
 * in the SelectNumPlayers scene. In that scene, the manager reads team sizes from the floor's
 * TrashCounter objects, updates the start prompt, and grants or revokes player 1's right to start.
 * AddPlayer registers each newly joined player in players and picks its team from the most recent
 * counts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    private Scene scene;
    public static GameManager _instance;
    public int numPlayers;
    private int maxPlayers;
    public PlayerManager[] players;
    private int BlueTeamCnt;
    private int RedTeamCnt;
    public bool pauseGame;
    public bool gameEnded;
    public float timer;
    public TMP_Text startTxt;

    private void Awake()
    {
        // The first instance keeps itself and persists across loads. A copy created later, for
        // example by reloading a scene that contains one, destroys itself so only one stays.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs once for the surviving instance, so these values are reset only at startup.
        // Later resets happen through MainMenu.
        numPlayers = 0;
        BlueTeamCnt = 0;
        RedTeamCnt = 0;
    }

    // Update is called once per frame
    void Update()
    {
        scene = SceneManager.GetActiveScene();

        if (scene == SceneManager.GetSceneByName("MainMenu"))
        {
            MainMenu();
        }
        else if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            SelectNumPlayers();
        }
        else if (scene == SceneManager.GetSceneByName("GamePlay"))
        {
            GamePlay();
        }

        // Joining is switched on or off every frame, so leaving the selection scene stops new
        // players from joining.
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            this.gameObject.GetComponent<UnityEngine.InputSystem.PlayerInputManager>().EnableJoining();
        }
        else
        {
            this.gameObject.GetComponent<UnityEngine.InputSystem.PlayerInputManager>().DisableJoining();
        }
        
    }

    private void MainMenu()
    {
        // Returning to the main menu zeroes the count so that the next selection round starts from
        // Player 1 again.
        numPlayers = 0;
    }

    private void SelectNumPlayers()
    {
        // These lookups run every frame and need Floor/BlueSide, Floor/RedSide and Canvas/StartTxt
        // to exist in the scene.
        BlueTeamCnt = GameObject.Find("Floor/BlueSide").GetComponent<TrashCounter>().TeamCnt;
        RedTeamCnt = GameObject.Find("Floor/RedSide").GetComponent<TrashCounter>().TeamCnt;
        startTxt = GameObject.Find("Canvas/StartTxt").GetComponent<TextMeshProUGUI>();


        Time.timeScale = 1;
        Debug.Log("Blue Team Cnt: " + BlueTeamCnt);
        Debug.Log("Red Team Cnt: " + RedTeamCnt);

        // With fewer than two players, canStartGame is left as it was. Otherwise, teams may differ
        // by at most one. For example, blue 3 and red 1 gives 3 > 2, so the prompt says "Need More
        // Red Players", while blue 2 and red 1 is allowed.
        if (numPlayers < 2)
        {
            startTxt.text = "Press Any Button to Join";
            
        }
        else if (BlueTeamCnt > RedTeamCnt + 1)
        {
            startTxt.text = "Need More Red Players";
            players[0].canStartGame = false;
        }
        else if (RedTeamCnt > BlueTeamCnt + 1)
        {
            startTxt.text = "Need More Blue Players";
            players[0].canStartGame = false;
        }
        else
        {
            startTxt.text = "Player 1. Press [START] to Start";
            // Only player 1 is given the right to start the match; unbalanced teams take it back.
            players[0].canStartGame = true;
        }
    }

    private void GamePlay()
    {
        
    }

    public void AddPlayer()
    {
        // Joins are counted only while the selection scene is active.
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            // The joined player has just been named "Player " + numPlayers by its Awake; a ninth
            // join would index past eight slots.
            numPlayers++;
            players[numPlayers - 1] = GameObject.Find("Player " + numPlayers).GetComponent<PlayerManager>();
            // The new player goes to the smaller team, and ties go to blue. For example, with blue
            // 1 and red 1 the player joins blue, and with blue 2 and red 1 the player joins red.
            if (BlueTeamCnt > RedTeamCnt)
            {
                players[numPlayers-1].whichTeam = PlayerManager.Teams.redTeam;
            }
            else
            {
                players[numPlayers - 1].whichTeam = PlayerManager.Teams.blueTeam;
            }
            

        }
        
    }
}
