using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in keeps the engine's state in statics, as Unity does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A fresh start on MainMenu, as the program starts, then the given scene.
    static void Start(string scene = "MainMenu")
    {
        // _instance is static, so without this it would still hold the previous test's
        // GameManager, whose object Engine.Play has dropped.
        GameManager._instance = null;
        Scenes.Register();
        Engine.Play("MainMenu");
        // One frame loads MainMenu before the target scene is requested; the next 0.1 s loads that
        // scene and runs Start on its scripts.
        Frames(0.02f);
        SceneManager.LoadScene(scene);
        Frames(0.1f);
    }

    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame(0.02f);
        }
    }

    static InputAction.CallbackContext Input(object value) => new InputAction.CallbackContext(value);

    static void Press(Action<InputAction.CallbackContext> button)
    {
        // Sends 1 and then 0, as a pressed and released button's float value, with one frame
        // between so the press is seen while held.
        button(Input(1f));
        Frames(0.02f);
        button(Input(0f));
    }

    static void Walk(PlayerManager player, float x, float y, float seconds)
    {
        player.OnMove(Input(new Vector2(x, y)));
        Frames(seconds);
        // Releasing with zero keeps later frames from moving the player on.
        player.OnMove(Input(Vector2.zero));
    }

    static PlayerManager Join()
    {
        GameObject joined = GameManager._instance.GetComponent<PlayerInputManager>().JoinPlayer();
        Frames(0.1f);
        // JoinPlayer gives null while joining is off, so Join does too, as the last lobby check
        // expects.
        return joined?.GetComponent<PlayerManager>();
    }

    // Two players join the lobby and Player 1 presses START.
    static PlayerManager[] Match()
    {
        Start("SelectNumPlayers");
        PlayerManager[] players = { Join(), Join() };
        Press(players[0].OnStart);
        Frames(0.1f);
        return players;
    }

    // Puts a trash piece at the player, who picks it up.
    static Trash Hold(PlayerManager player, int piece)
    {
        Trash trash = GameObject.FindGameObjectsWithTag("Trash")[piece].GetComponent<Trash>();
        // Two frames on the player's spot let the trigger pass report the overlap before pick-up
        // is pressed.
        trash.transform.position = player.transform.position;
        Frames(0.04f);
        Press(player.OnPickUp);
        return trash;
    }

    /// <summary>
    /// The force, friction and bounce expected per weight; the last arm covers every weight but
    /// light and medium.
    /// </summary>
    static (float force, float friction, float bounce) Weight(Trash trash) => trash.weight switch
    {
        Trash.trashWeight.light => (30f, 0.12f, 0.25f),
        Trash.trashWeight.medium => (20f, 0.12f, 0.25f),
        _ => (25f, 0.3f, 0.35f),
    };

    /// <summary>
    /// Looked up each time, since every scene load builds a new Buttons object.
    /// </summary>
    static Buttons Buttons => GameObject.Find("Buttons").GetComponent<Buttons>();

    static string ActiveScene => SceneManager.GetActiveScene().name;

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        Start();
        // Each click uses the Buttons of the scene just loaded, walking MainMenu, Settings,
        // Credits, GamePlay, MainMenu, SelectNumPlayers; after one frame the old Buttons must be
        // destroyed.
        foreach ((Action<Buttons> click, string scene) in new (Action<Buttons>, string)[]
        {
            (b => b.onClick_SettingsScene(), "Settings"),
            (b => b.onClick_Credits(), "Credits"),
            (b => b.onClick_PlayAgain(), "GamePlay"),
            (b => b.onClick_MainMenu(), "MainMenu"),
            (b => b.OnClick_SelectNumPlayers(), "SelectNumPlayers"),
        })
        {
            Buttons old = Buttons;
            click(old);
            Frames(0.02f);
            Assert.False(old.gameObject);
            Assert.Equal(scene, ActiveScene);
        }
        Assert.NotNull(GameObject.Find("Canvas/StartTxt"));

        Start();
        // A fresh start is needed here, since quitting stops every later Frame.
        Buttons.onClick_QuitGame();
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void SettingsPanelSwapsWithPauseMenuAndResumeClearsPause()
    {
        Start("GamePlay");
        Buttons buttons = Buttons;
        buttons.pauseMenu.SetActive(true);
        buttons.onClick_SettingsPanel();
        Assert.Equal((true, false), (buttons.settingsPanel.activeSelf, buttons.pauseMenu.activeSelf));
        buttons.OnClick_OpenPausePanel();
        Assert.Equal((false, true), (buttons.settingsPanel.activeSelf, buttons.pauseMenu.activeSelf));
        GameManager._instance.pauseGame = true;
        buttons.onClick_ResumeGame();
        Assert.False(GameManager._instance.pauseGame);
    }

    [Fact]
    public void SettingsSceneHasNoPauseMenuAndGoesBackToMainMenu()
    {
        Start("Settings");
        // Hidden first, so that the click is what shows the panel.
        Buttons.settingsPanel.SetActive(false);
        Buttons.onClick_SettingsPanel();
        Assert.True(Buttons.settingsPanel.activeSelf);
        // In the Settings scene the pause button leads back to MainMenu.
        Buttons.OnClick_OpenPausePanel();
        Frames(0.02f);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void OneGameManagerOutlivesSceneLoads()
    {
        Match();
        GameManager kept = GameManager._instance;
        Assert.Equal(2, kept.numPlayers);
        // Renamed, so that finding no "GameManager" later means the copy that MainMenu builds
        // again is gone, not this one.
        kept.gameObject.name = "Kept";
        Buttons.onClick_MainMenu();
        Frames(0.1f);
        Assert.Same(kept, GameManager._instance);
        Assert.True(kept.gameObject);
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Equal(0, kept.numPlayers);
    }

    [Fact]
    public void JoinedPlayersAreNamedAndSentToTheSmallerTeam()
    {
        Start("SelectNumPlayers");
        PlayerManager first = Join(), second = Join();
        Assert.Equal(new[] { first, second }, GameManager._instance.players.Take(2));
        // Blue gets the first join; the second goes to red because blue already holds one.
        Assert.Equal(("Player 1", Color.red, PlayerManager.Teams.blueTeam, -8f),
            (first.gameObject.name, first.GetComponent<SpriteRenderer>().color, first.whichTeam, first.transform.position.x));
        Assert.Equal(("Player 2", Color.blue, PlayerManager.Teams.redTeam, 8f),
            (second.gameObject.name, second.GetComponent<SpriteRenderer>().color, second.whichTeam, second.transform.position.x));
    }

    [Fact]
    public void StandingOnASideSetsTheTeamAndStartKeepsThePlayers()
    {
        Start("SelectNumPlayers");
        PlayerManager first = Join(), second = Join();
        // At speed 5, 3.2 s moves 16 units, from x = 8 to -8, onto BlueSide, leaving blue with two
        // players and red with none.
        Walk(second, -1, 0, 3.2f);
        Assert.Equal(PlayerManager.Teams.blueTeam, second.whichTeam);
        Assert.Equal(2, GameObject.Find("Floor/BlueSide").GetComponent<TrashCounter>().TeamCnt);
        Assert.Equal(0, GameObject.Find("Floor/RedSide").GetComponent<TrashCounter>().TeamCnt);

        // Back at x = 8 each team has one player again, so START is allowed.
        Walk(second, 1, 0, 3.2f);
        Press(first.OnStart);
        Frames(0.1f);
        Assert.Equal("GamePlay", ActiveScene);
        Assert.True(second.gameObject);
        Buttons.onClick_MainMenu();
        Frames(0.1f);
        // Players are kept into GamePlay but gone after a return to MainMenu.
        Assert.Null(GameObject.Find("Player 1"));
    }

    [Fact]
    public void LobbyPromptsAndStartOnlyWhenAllowed()
    {
        Start("SelectNumPlayers");
        PlayerManager first = Join();
        Assert.Equal("Press Any Button to Join", GameManager._instance.startTxt.text);
        Press(first.OnStart);
        Frames(0.1f);
        Assert.Equal("SelectNumPlayers", ActiveScene);

        PlayerManager second = Join();
        Assert.Equal("Player 1. Press [START] to Start", GameManager._instance.startTxt.text);
        // Both on blue leave red empty; later both at x = 8 leave blue empty, and START must do
        // nothing in either case.
        second.transform.position = first.transform.position;
        Frames(0.1f);
        Assert.Equal("Need More Red Players", GameManager._instance.startTxt.text);
        first.transform.position = second.transform.position = new Vector3(8, 2, 0);
        Frames(0.1f);
        Assert.Equal("Need More Blue Players", GameManager._instance.startTxt.text);
        Press(first.OnStart);
        Frames(0.1f);
        Assert.Equal("SelectNumPlayers", ActiveScene);

        second.transform.position = new Vector3(-8, 2, 0);
        Frames(0.1f);
        Press(first.OnStart);
        Frames(0.1f);
        Assert.Equal("GamePlay", ActiveScene);
        Assert.Null(Join());
    }

    [Fact]
    public void PlayersMoveAndDashWithACooldown()
    {
        Start("SelectNumPlayers");
        PlayerManager player = Join();
        float x = player.transform.position.x;
        Walk(player, 1, 0, 0.2f);
        // 0.2 s is 10 frames at speed 5, so x grows by exactly 1, checked to 3 places.
        Assert.Equal(x + 1, player.transform.position.x, 3);

        player.OnMove(Input(new Vector2(1, 0)));
        player.OnDash(Input(1f));
        Frames(0.02f);
        x = player.transform.position.x;
        Frames(0.1f);
        // Dashing at speed 15 for 0.1 s adds 1.5.
        Assert.Equal(x + 1.5f, player.transform.position.x, 3);
        // Held down, the dash ends after about 0.15 s and comes back 0.8 s after its last frame.
        Frames(0.4f);
        Assert.Equal(5, player.speed);
        Frames(0.5f);
        Assert.Equal(15, player.speed);
    }

    [Fact]
    public void HeldTrashFollowsAndThrownTrashSlowsToAStop()
    {
        PlayerManager player = Match()[0];
        Trash trash = Hold(player, 0);
        Walk(player, 0, -1, 0.2f);
        // Held trash must sit exactly on the player after a walk.
        Assert.Equal(player.transform.position, trash.transform.position);

        Press(player.OnThrow);
        (float force, float friction, _) = Weight(trash);
        float y = trash.transform.position.y;
        Frames(0.04f);
        // Walking down last, two frames after the throw the piece is (2 × force − friction) × 0.02
        // lower; for medium, (40 − 0.12) × 0.02 ≈ 0.798.
        Assert.Equal(y - (2 * force - friction) * 0.02f, trash.transform.position.y, 4);
        Frames(6f);
        Assert.False(trash.beingThrown);
    }

    [Fact]
    public void ThrowsBounceOffBordersAndGoNowhereBeforeAnyMove()
    {
        PlayerManager[] players = Match();
        // Player 2 has made no move yet, so the throw has no direction and the piece must stay
        // put.
        Trash still = Hold(players[1], 0);
        Vector3 at = still.transform.position;
        Press(players[1].OnThrow);
        Frames(6f);
        Assert.Equal(at, still.transform.position);
        Assert.False(still.beingThrown);

        foreach ((float x, float y) in new[] { (0f, 1f), (1f, 0f) })
        {
            // Pieces 1 and 2, since piece 0 went to player 2.
            Trash trash = Hold(players[0], x == 0 ? 1 : 2);
            // Starts 0.6 below the top border's inner edge or 0.6 left of the right one, then
            // walks one frame toward it, so the next throw reaches the border at once.
            players[0].transform.position = new Vector3(x * 11.4f, y * 4.4f, 0);
            Walk(players[0], x, y, 0.02f);
            Press(players[0].OnThrow);
            Frames(0.02f);
            Vector3 before = trash.transform.position;
            Frames(0.02f);
            (float force, float friction, float bounce) = Weight(trash);
            float moved = (trash.transform.position.x - before.x) * x + (trash.transform.position.y - before.y) * y;
            // After the bounce the piece moves back along the throw axis by (force − friction) ×
            // bounce × 0.02; for heavy, 24.7 × 0.35 × 0.02 ≈ 0.173.
            Assert.Equal(-(force - friction) * bounce * 0.02f, moved, 4);
        }
    }

    [Fact]
    public void TrashSpawnsInsideTheSpawnerWithItsWeightsColour()
    {
        Start("GamePlay");
        TrashSpawn spawn = GameObject.Find("TrashSpawn").GetComponent<TrashSpawn>();
        Vector3 center = spawn.transform.position, size = spawn.transform.localScale;
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Trash");
        Assert.Equal(spawn.numToSpawn, pieces.Length);
        foreach (GameObject piece in pieces)
        {
            Vector3 at = piece.transform.position;
            Assert.InRange(at.x, center.x - size.x / 2, center.x + size.x / 2);
            Assert.InRange(at.y, center.y - size.y / 2, center.y + size.y / 2);
            Assert.Equal(0, at.z);
            Color colour = piece.GetComponent<Trash>().weight switch
            {
                Trash.trashWeight.light => Color.green,
                Trash.trashWeight.medium => Color.blue,
                _ => Color.red,
            };
            Assert.Equal(colour, piece.GetComponent<SpriteRenderer>().color);
        }
        // Ten spawned pieces must show at least two different weights.
        Assert.True(pieces.Select(p => p.GetComponent<Trash>().weight).Distinct().Count() > 1);
    }

    [Fact]
    public void EachSideCountsTheTrashOnIt()
    {
        Start("GamePlay");
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Trash");
        for (int i = 0; i < pieces.Length; i++)
        {
            // Three pieces go to the centre of BlueSide and the rest to RedSide.
            pieces[i].transform.position = new Vector3(i < 3 ? -6 : 6, 0, 0);
        }
        // Two frames let the trigger pass send the enter messages that the counters count.
        Frames(0.04f);
        TrashCounter blue = GameObject.Find("BlueSide").GetComponent<TrashCounter>();
        Assert.Equal((3, "Trash: 3"), (blue.trashCnt, blue.trashCntTxt.text));
        Assert.Equal(pieces.Length - 3, GameObject.Find("RedSide").GetComponent<TrashCounter>().trashCnt);
    }

    [Fact]
    public void ScoreCountsTrashLeavingTheSideOnlyInGamePlay()
    {
        Start("GamePlay");
        GameObject piece = GameObject.FindGameObjectsWithTag("Trash")[0];
        piece.transform.position = new Vector3(-6, 0, 0);
        Frames(0.04f);
        Score blue = GameObject.Find("BlueSide").GetComponent<Score>(), red = GameObject.Find("RedSide").GetComponent<Score>();
        (int blueScore, int redScore) = (blue.scoreCnt, red.scoreCnt);
        piece.transform.position = new Vector3(6, 0, 0);
        Frames(0.04f);
        // Moving a piece from blue to red adds 10 to blue's score and leaves red's as it was.
        Assert.Equal("Score: " + (blueScore + 10), blue.scoreCntTxt.text);
        Assert.Equal(redScore, red.scoreCnt);

        SceneManager.LoadScene("SelectNumPlayers");
        Frames(0.02f);
        // Outside GamePlay, a Score on a fresh box must not count a Trash piece that enters it at
        // the origin and then leaves.
        GameObject side = new GameObject("Side");
        side.AddComponent<Collider2D>();
        Score lobby = side.AddComponent<Score>();
        piece = new GameObject("Piece") { tag = "Trash" };
        piece.AddComponent<Collider2D>();
        Frames(0.04f);
        piece.transform.position = new Vector3(6, 0, 0);
        Frames(0.04f);
        Assert.Equal(0, lobby.scoreCnt);
    }

    [Fact]
    public void TimerCountsDownToGameOverAndStops()
    {
        Start("GamePlay");
        Timer timer = GameObject.Find("Timer").GetComponent<Timer>();
        Frames(10f);
        // The timer starts at 50 s: after 10 s the text shows 40, the bar fills timeLeft / 50 and
        // GameManager's timer matches.
        Assert.Equal("Time: 40", timer.timeLeftTxt.text);
        Assert.Equal(timer.timeLeft / 50, timer.healthbarScript.healthbarImage.fillAmount, 4);
        Assert.Equal(timer.timeLeft, GameManager._instance.timer, 1);
        Assert.False(timer.GameOverPanel.activeSelf);

        // 41 more seconds pass the end: timeLeft stops at 0, timeScale 0 freezes scaled time and
        // FixedUpdate, and the panel shows.
        Frames(41f);
        Assert.Equal((0f, 0f, true, true), (timer.timeLeft, Time.timeScale, timer.GameOverPanel.activeSelf, GameManager._instance.gameEnded));
        // With timeScale 0, frames still send Update, which must show the final 0.
        Frames(1f);
        Assert.Equal("Time: 0", timer.timeLeftTxt.text);
    }
}
