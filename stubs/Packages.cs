// Stand-in for Unity's scene manager and the Unity packages the scripts use: uGUI, TextMeshPro,
// the Input System and Cinemachine.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.TryGetValue(sceneName, out var build))
            {
                Debug.Log($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Unloading and building run at once, before LoadScene returns; Unity finishes a
            // LoadScene on the next frame.
            Engine.Unload();
            build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : Component
    {
        public InputActionAsset actions = new InputActionAsset();
    }

    public class InputActionAsset
    {
        readonly List<InputAction> list = new();
        public InputAction FindAction(string name) => list.Find(a => a.name == name);

        public InputAction AddAction(string name)
        {
            list.Add(new InputAction { name = name });
            return list[^1];
        }
    }

    public class InputAction
    {
        public string name;
        public T ReadValue<T>() where T : struct => Devices.values.TryGetValue(name, out var v) && v is T t ? t : default;
    }

    // The input devices: the value each action's control was last set to.
    public static class Devices
    {
        internal static readonly Dictionary<string, object> values = new();
        public static void Set(string action, object value) => values[action] = value;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Component
    {
        public T GetCinemachineComponent<T>() => GetComponent<T>();
    }

    public class CinemachineBasicMultiChannelPerlin : Component
    {
        public float m_AmplitudeGain;
    }
}
