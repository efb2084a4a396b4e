/*
 * Builds each scene's objects when SceneManager loads it by name. Register maps five names to
 * builders, and each builder makes objects through Make, trigger boxes through Box and Side, and
 * inactive prefabs through Prefab, then fills the scripts' fields. MainMenu alone makes the
 * persistent player prefab and a GameManager whose PlayerInputManager clones that prefab and calls
 * AddPlayer on each join. The other builders make no GameManager, so runs start on MainMenu, as
 * the program and the tests do.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What each scene holds, in place of Unity's scene files: the objects, tags, boxes, components and
/// inspector values that the scripts look up or use.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("SelectNumPlayers", SelectNumPlayers);
        SceneManager.Register("GamePlay", GamePlay);
        SceneManager.Register("Settings", Settings);
        SceneManager.Register("Credits", () => Make("Buttons").AddComponent<Buttons>());
    }

    static void MainMenu()
    {
        GameObject player = Prefab("Player", "Player");
        player.AddComponent<PlayerManager>();
        // The player prefab is an asset, so it outlives the scene.
        Object.DontDestroyOnLoad(player);

        GameObject manager = Make("GameManager");
        PlayerInputManager inputManager = manager.AddComponent<PlayerInputManager>();
        inputManager.playerPrefab = player;
        GameManager gameManager = manager.AddComponent<GameManager>();
        // Eight empty slots; the program and the tests read the first two after two joins.
        gameManager.players = new PlayerManager[8];
        inputManager.onPlayerJoined += gameManager.AddPlayer;

        Make("Buttons").AddComponent<Buttons>();
    }

    static void SelectNumPlayers()
    {
        Transform floor = Make("Floor").transform;
        // Two 12 × 10 boxes centred at x = -6 and x = 6 meet at x = 0 and span x = -12 to 12;
        // Floor as parent gives the path Floor/BlueSide that the tests look up.
        Side("BlueSide", -6, floor);
        Side("RedSide", 6, floor);
        Make("StartTxt", Make("Canvas").transform).AddComponent<TextMeshProUGUI>();
    }

    static void GamePlay()
    {
        Transform floor = Make("Floor").transform;
        Transform canvas = Make("Canvas").transform;
        // Side uses the box's name as its tag, so the texts get names such as BlueSideTrashTxt.
        foreach (TrashCounter side in new[] { Side("BlueSide", -6, floor), Side("RedSide", 6, floor) })
        {
            side.trashCntTxt = Make(side.tag + "TrashTxt", canvas).AddComponent<TextMeshProUGUI>();
            side.gameObject.AddComponent<Score>().scoreCntTxt = Make(side.tag + "ScoreTxt", canvas).AddComponent<TextMeshProUGUI>();
        }
        // Inner edges: the 1-tall top and bottom borders at y = ±5.5 stop at y = ±5, and the
        // 1-wide side borders at x = ±12.5 stop at x = ±12.
        Box("TopBorder", "Border", 0, 5.5f, 26, 1);
        Box("BottomBorder", "Border", 0, -5.5f, 26, 1);
        Box("LeftBorder", "Side Border", -12.5f, 0, 1, 12);
        Box("RightBorder", "Side Border", 12.5f, 0, 1, 12);

        GameObject trash = Prefab("Trash", "Trash");
        trash.AddComponent<Trash>();
        // Clones copy localScale, so every spawned piece is 0.5 × 0.5.
        trash.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        TrashSpawn spawn = Make("TrashSpawn").AddComponent<TrashSpawn>();
        spawn.trash = trash;
        spawn.numToSpawn = 10;
        spawn.transform.position = new Vector3(0, 0, 1);
        // The 20 × 8 area around the origin is where the tests expect every spawned piece to land.
        spawn.transform.localScale = new Vector3(20, 8, 1);

        GameObject timer = Make("Timer");
        Timer countdown = timer.AddComponent<Timer>();
        countdown.timeLeftTxt = Make("TimeTxt", canvas).AddComponent<TextMeshProUGUI>();
        countdown.GameOverPanel = Make("GameOverPanel", canvas);
        countdown.healthbarScript = timer.AddComponent<Healthbar>();
        countdown.healthbarScript.healthbarImage = Make("Healthbar", canvas).AddComponent<Image>();

        Buttons buttons = Make("Buttons").AddComponent<Buttons>();
        buttons.pauseMenu = Make("PauseMenu", canvas);
        buttons.pauseMenu.SetActive(false);
        buttons.settingsPanel = Make("SettingsPanel", canvas);
        buttons.settingsPanel.SetActive(false);
    }

    static void Settings()
    {
        Make("Buttons").AddComponent<Buttons>().settingsPanel = Make("SettingsPanel", Make("Canvas").transform);
    }

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        return made;
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, Transform parent = null)
    {
        GameObject box = Make(name, parent);
        box.tag = tag;
        box.transform.position = new Vector3(x, y, 0);
        box.transform.localScale = new Vector3(width, height, 1);
        // Each box's extent is its position ± half its localScale, as the engine's overlap check
        // reads it.
        box.AddComponent<Collider2D>();
        return box;
    }

    static TrashCounter Side(string name, float x, Transform floor) => Box(name, name, x, 0, 12, 10, floor).AddComponent<TrashCounter>();

    // Kept out of play until instantiated.
    static GameObject Prefab(string name, string tag)
    {
        // Inactive, the prefab is skipped by Find, the trigger pass and frame messages, while its
        // clones start active.
        GameObject prefab = Box(name, tag, 0, 0, 1, 1);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.SetActive(false);
        return prefab;
    }
}
