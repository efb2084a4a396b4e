using UnityEngine.InputSystem;

/// <summary>
/// The class Unity generates from the game's input actions; only GamePlay.Move is used.
/// </summary>
public class PlayerControls
{
    public GamePlayActions GamePlay = new GamePlayActions();

    public class GamePlayActions
    {
        public InputAction Move = new InputAction();
    }
}
