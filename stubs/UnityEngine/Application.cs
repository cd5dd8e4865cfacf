// Stand-in for the Unity engine: Application, RuntimePlatform, SceneManagement.SceneManager and Scene.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        // No Android device here: the game runs as it does in the editor.
        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsEditor;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXEditor;
                return RuntimePlatform.LinuxEditor;
            }
        }

        /// <summary>
        /// Unity ignores Quit in the editor, but here it sets a flag for the host even though
        /// isEditor is true.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        /// <summary>
        /// Only logs the URL, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static int loadedLevel { get { return SceneManager.activeIndex; } }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeIndex;

        // The scene is changed at the end of the current frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }

        public static void LoadScene(string sceneName)
        {
            int index = Array.IndexOf(EngineHost.SceneNames, sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else LoadScene(index);
        }

        public static Scene GetActiveScene()
        {
            string[] names = EngineHost.SceneNames;
            return new Scene { buildIndex = activeIndex, name = activeIndex < names.Length ? names[activeIndex] : "" };
        }
    }
}
