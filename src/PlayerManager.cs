/*
 * Controls one joined player from spawn to scene exit. Awake claims the first free "Player N" name
 * and colour, and Start places the player at a spawn point that depends on its team. Input
 * callbacks only store raw action values, which Update polls every frame to move, pick up and
 * throw trash through its Trash component, and run timed dashes. Trigger callbacks track which
 * trash is in reach and, in the selection scene, which team side the player entered. Update also
 * keeps players alive into GamePlay and destroys them on the main menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    public int playerNumber;
    private Rigidbody2D playerRB;

    private PlayerControls controls;

    public float speed;
    public Vector2 movementInput;

    private bool trashWithinReach;
    private bool carryingTrash;
    public GameObject trash;
    public float pickUpInput;
    public float throwInput;
    public float dashInput;
    private float dashDelay;
    private float dashDuration;
    private float DASH_DURATION;
    public float startInput;
    public Vector2 startPos;
    private Vector3 lastDirection;
    private Scene scene;
    public bool canStartGame; 
    public enum Teams
    {
        redTeam, blueTeam
    }
    public Teams whichTeam;

    private GameObject scoreTracker;
    void Awake()
    {
        // GameObject.Find returns null when no object has that name, and Unity's bool conversion
        // turns that into false, so the first unused name is claimed. If all eight names exist,
        // the name and playerNumber are left as they were.
        if (GameObject.Find("Player 1") == false)
        {
            this.gameObject.name = "Player 1";
            playerNumber = 1;
            this.GetComponent<SpriteRenderer>().color = Color.red;
        }
        else if (GameObject.Find("Player 2") == false)
        {
            this.gameObject.name = "Player 2";
            playerNumber = 2;
            this.GetComponent<SpriteRenderer>().color = Color.blue;
        }
        else if (GameObject.Find("Player 3") == false)
        {
            this.gameObject.name = "Player 3";
            playerNumber = 3;
            this.GetComponent<SpriteRenderer>().color = Color.green;
        }
        else if (GameObject.Find("Player 4") == false)
        {
            this.gameObject.name = "Player 4";
            playerNumber = 4;
            this.GetComponent<SpriteRenderer>().color = Color.yellow;
        }
        else if (GameObject.Find("Player 5") == false)
        {
            this.gameObject.name = "Player 5";
            playerNumber = 5;
            this.GetComponent<SpriteRenderer>().color = Color.magenta;
        }
        else if (GameObject.Find("Player 6") == false)
        {
            this.gameObject.name = "Player 6";
            playerNumber = 6;
            this.GetComponent<SpriteRenderer>().color = Color.cyan;
        }
        else if (GameObject.Find("Player 7") == false)
        {
            this.gameObject.name = "Player 7";
            playerNumber = 7;
            this.GetComponent<SpriteRenderer>().color = Color.black;
        }
        else if (GameObject.Find("Player 8") == false)
        {
            this.gameObject.name = "Player 8";
            playerNumber = 8;
            this.GetComponent<SpriteRenderer>().color = Color.gray;
        }

    }


    // Start is called before the first frame update
    void Start()
    {
        
        // An enum field defaults to its first member, so a player whose team was never set spawns
        // on the red side at (8, 2).
        if (whichTeam == Teams.redTeam)
        {
            startPos = new Vector2(8, 2);
        }
        else if (whichTeam == Teams.blueTeam)
        {
            startPos = new Vector2(-8, 2);
        }
        else
        {
            startPos = new Vector2(0, 2);
        }


        playerRB = GetComponent<Rigidbody2D>();
        // The position is set on the transform directly, not through physics.
        playerRB.transform.position = startPos;
        controls = new PlayerControls();
        controls.GamePlay.Move.performed += ctx => MovePlayer();


        speed = 5f;

        // Because dashDuration decreases at twice the frame time, a 0.3 dash lasts about 0.15
        // seconds.
        DASH_DURATION = 0.3f;
        dashDelay = 0;
    }

    // Update is called once per frame
    void Update()
    {
        scene = SceneManager.GetActiveScene();


        // Movement is applied every frame from the last stored input, whether or not a new input
        // event arrived.
        MovePlayer();

        // Reach comes from OnTriggerEnter2D, which sets both trashWithinReach and the trash
        // reference.
        if (trashWithinReach && !carryingTrash && pickUpInput > 0)
        {
            PickUpTrash();
        }
        
        if (trash != null && carryingTrash && throwInput >0)
        {
            ThrowTrash();
        }

        // Dash refreshes dashDelay on every dashing frame, so the cooldown counts from the last
        // dash frame. For example, a dash starting at t=10 ends near 10.15, and the next dash is
        // allowed after about 10.95.
        if (dashDelay < Time.time && dashInput > 0)
        {
            dashDuration = DASH_DURATION;
        }

        if (dashDuration > 0)
        {
            Dash();
            dashDuration -= Time.deltaTime * 2;
        }
        else
        {
            speed = 5f;
        }
        
        // Marking the player as persistent in the selection scene carries it into GamePlay. The
        // main menu then destroys it, matching GameManager's reset of numPlayers there.
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            DontDestroyOnLoad(gameObject);
            // Only player 1 can start, and only while GameManager has set canStartGame for
            // balanced teams.
            if (startInput > 0 && playerNumber == 1 && canStartGame)
            {
                StartGame();
            }
            
        }
        else if (scene == SceneManager.GetSceneByName("MainMenu"))
        {
            Destroy(gameObject);
        }
    }

    public void MovePlayer()
    {
        // The distance per frame is input times speed times frame time. For example, input (1, 0)
        // at speed 5 with a 0.02 s frame moves 0.1 units.
        playerRB.transform.Translate(new Vector3(movementInput.x, movementInput.y, 0) * speed * Time.deltaTime); 
        
        if (movementInput != Vector2.zero) // Save the last direction player was facing for trash throwing
        {
            lastDirection = movementInput;
        }
    }

    public void PickUpTrash()
    {
        Debug.Log("Pick Up Trash");
        trash.GetComponent<Trash>().player = this.gameObject;
        trash.GetComponent<Trash>().beingHeld = true;
        carryingTrash = true;
    }

    public void ThrowTrash()
    {
        if (trash != null)
        {
            trash.GetComponent<Trash>().beingHeld = false;
            trash.GetComponent<Trash>().beingThrown = true;
            // The throw uses the last non-zero movement direction, which is zero if the player has
            // never moved.
            trash.GetComponent<Trash>().throwDirect = new Vector3(lastDirection.x, lastDirection.y, 0);
        }
        // The carrying flag is cleared even when no trash is referenced.
        carryingTrash = false;
    }

    public void Dash()
    {
        Debug.Log("Dashing through the snow: " + dashDuration);
        speed = 15;
        dashDelay = Time.time + .8f;
    }

    public void StartGame()
    {
        
        SceneManager.LoadScene("GamePlay");
    }
    #region Input System Actions
    /// <summary>
    /// Each handler overwrites a field that Update reads, so a value persists until the next
    /// callback for that action.
    /// </summary>
    public void OnMove(InputAction.CallbackContext ctx) => movementInput = ctx.ReadValue<Vector2>();

    public void OnPickUp(InputAction.CallbackContext ctx) => pickUpInput = ctx.ReadValue<float>();
    public void OnThrow(InputAction.CallbackContext ctx) => throwInput = ctx.ReadValue<float>();

    public void OnDash(InputAction.CallbackContext ctx) => dashInput = ctx.ReadValue<float>();

    public void OnStart(InputAction.CallbackContext ctx) => startInput = ctx.ReadValue<float>();
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // While the player is carrying trash, touching other trash does not replace the held
        // reference.
        if (collision.tag == "Trash" && !carryingTrash)
        {
            trash = collision.gameObject;
            trashWithinReach = true;
        }
        // The scene used here is the one Update stored on its last frame. Team membership changes
        // only by entering a side trigger during selection.
        if (scene == SceneManager.GetSceneByName("SelectNumPlayers"))
        {
            if (collision.tag == "RedSide")
            {
                whichTeam = Teams.redTeam;
            }
            else if (collision.tag == "BlueSide")
            {
                whichTeam = Teams.blueTeam;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving the trigger while carrying trash keeps the reference, so the carried trash can
        // still be thrown.
        if (collision.tag == "Trash" && !carryingTrash)
        {
            trash = null;
            trashWithinReach = false;
        }
    }

    
}
