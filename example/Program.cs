/*
 * Drives a two-player match from the menu to game over, printing the lobby prompt, each player's
 * team and position, the scene, one throw and both sides' counters. Each step is a handler call
 * followed by Frames, so that scene loads, Start, FixedUpdate and trigger messages run before the
 * next read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// Plays the engine's part in a short match: it builds the scenes, runs frames, and feeds the
// players' input and the button clicks to the game's scripts, as Unity would.
Scenes.Register();
Engine.Play("MainMenu");
Frames(0.1f);
GameObject.Find("Buttons").GetComponent<Buttons>().OnClick_SelectNumPlayers();
Frames(0.1f);
for (int i = 0; i < 2; i++)
{
    GameManager._instance.GetComponent<PlayerInputManager>().JoinPlayer();
    Frames(0.1f);
    Console.WriteLine("Lobby: " + GameManager._instance.startTxt.text);
}
foreach (PlayerManager joined in GameManager._instance.players.Take(2))
{
    Console.WriteLine(joined.gameObject.name + ": " + joined.whichTeam + " at " + joined.transform.position);
}

PlayerManager player = GameManager._instance.players[0];
player.OnStart(Input(1f));
Frames(0.1f);
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);

// Player 1 walks to the nearest trash piece, picks it up and throws it across to the other side.
GameObject trash = GameObject.FindGameObjectsWithTag("Trash").OrderBy(t => Distance(t.transform, player.transform)).First();
// Loops until the player's trash field is set, re-aiming each frame with the unit direction to the
// piece; for example, a piece 3 right and 4 up, at distance 5, gives (0.6, 0.8).
while (player.trash == null)
{
    float length = Distance(trash.transform, player.transform);
    Vector3 from = player.transform.position, to = trash.transform.position;
    player.OnMove(Input(new Vector2((to.x - from.x) / length, (to.y - from.y) / length)));
    Frames(0.02f);
}
player.OnPickUp(Input(1f));
Frames(0.02f);
player.OnPickUp(Input(0f));
// One frame's step toward the far side (+1 in x left of 0, else -1) gives the throw a direction.
player.OnMove(Input(new Vector2(player.transform.position.x < 0 ? 1 : -1, 0)));
Frames(0.02f);
player.OnMove(Input(Vector2.zero));
player.OnThrow(Input(1f));
Frames(0.02f);
player.OnThrow(Input(0f));
Console.WriteLine("Thrown: " + player.trash.GetComponent<Trash>().weight + " trash from " + player.trash.transform.position);
// 6 s is 300 frames, as long as the tests allow a thrown piece to stop.
Frames(6f);
foreach (string side in new[] { "BlueSide", "RedSide" })
{
    GameObject counter = GameObject.Find(side);
    Console.WriteLine(side + ": " + counter.GetComponent<TrashCounter>().trashCntTxt.text + ", " + counter.GetComponent<Score>().scoreCntTxt.text);
}

// Advances in 1 s steps until gameEnded; the timer test shows this takes about 50 s.
while (!GameManager._instance.gameEnded)
{
    Frames(1f);
}
Console.WriteLine(GameObject.Find("Timer").GetComponent<Timer>().timeLeftTxt.text + ", game over: " + GameManager._instance.gameEnded);

static void Frames(float seconds)
{
    // Rounding makes 0.1 s exactly 5 frames, where the float quotient alone could give one too
    // few.
    for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
    {
        Engine.Frame(0.02f);
    }
}

static InputAction.CallbackContext Input(object value) => new InputAction.CallbackContext(value);

static float Distance(Transform a, Transform b) => MathF.Sqrt(MathF.Pow(a.position.x - b.position.x, 2) + MathF.Pow(a.position.y - b.position.y, 2));
