// Stands in for Unity's Input: virtual buttons from ProjectSettings/InputManager.asset, keys, mouse
// buttons and touches. The host and the tests press, release and touch for the next frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, RightControl }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static HashSet<int> mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        static List<Touch> touchList = new List<Touch>();
        static Dictionary<string, KeyCode> buttons;

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
        public static void PressMouse(int button) { mouseDown.Add(button); }
        public static void ReleaseMouse(int button) { mouseUp.Add(button); }

        public static void AddTouch(float x, float y, TouchPhase phase)
        {
            touchList.Add(new Touch { fingerId = touchList.Count, position = new Vector2(x, y), phase = phase });
        }

        internal static void Clear()
        {
            keysDown.Clear();
            keysUp.Clear();
            mouseDown.Clear();
            mouseUp.Clear();
            touchList.Clear();
        }

        /// <summary>True in the frame the key of the virtual button named in InputManager.asset goes down.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            if (buttons == null)
            {
                buttons = new Dictionary<string, KeyCode>();
                string name = null;
                foreach (string line in File.ReadAllLines(Path.Combine(Application.dataPath, "..", "ProjectSettings", "InputManager.asset")))
                {
                    string text = line.Trim();
                    if (text.StartsWith("m_Name:")) name = text.Substring(7).Trim();
                    KeyCode key;
                    if (text.StartsWith("positiveButton:") && name != null && Enum.TryParse(text.Substring(15).Trim(), true, out key))
                    {
                        buttons[name] = key;
                    }
                }
            }
            KeyCode button;
            if (!buttons.TryGetValue(buttonName, out button)) throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return keysDown.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
