// Stand-in for the Unity engine (UnityEngine.Input): the pointer and keys the host sets for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        private static bool buttonDown;
        private static bool button;
        private static bool buttonUp;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        // In screen pixels, (0, 0) at the bottom left; it stays where it was last set.
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && Input.button;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Host: the state of the next frame. down = button 0 pressed this frame, held = it is down,
        // up = released this frame; key = a key pressed this frame (or KeyCode.None).
        public static void Set(Vector3 position, bool down, bool held, bool up, KeyCode key = KeyCode.None)
        {
            mousePosition = position;
            buttonDown = down;
            button = held;
            buttonUp = up;
            if (key != KeyCode.None)
            {
                keysDown.Add(key);
            }
        }

        // Host: after the frame, nothing is pressed any more; the pointer stays where it was.
        public static void Clear()
        {
            buttonDown = button = buttonUp = false;
            keysDown.Clear();
        }
    }
}
