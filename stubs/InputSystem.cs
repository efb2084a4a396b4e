// A plain stand-in for the Unity engine (UnityEngine.InputSystem), not Unity itself: no devices; the
// start hands each value to the scripts in a CallbackContext and joins players itself.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public event Action<CallbackContext> performed;

        public struct CallbackContext
        {
            readonly object value;

            public CallbackContext(object value) { this.value = value; }

            public T ReadValue<T>() where T : struct => (T)value;
        }
    }

    public class PlayerInputManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        bool joining;
        // Wired by the scene, as Unity's Player Joined Event is in the inspector.
        public event Action onPlayerJoined;

        public void EnableJoining() { joining = true; }

        public void DisableJoining() { joining = false; }

        // The engine's join of a new player, e.g. when a new device presses a button.
        public GameObject JoinPlayer()
        {
            if (!joining)
            {
                return null;
            }
            GameObject player = Instantiate(playerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            onPlayerJoined?.Invoke();
            return player;
        }
    }
}
