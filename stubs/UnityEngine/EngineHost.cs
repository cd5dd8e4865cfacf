// Stand-in for the Unity engine: the host's handle on it (not a Unity API). player/ and the tests use it to run
// frames, give prefabs for Resources.Load, follow scene loads and quitting, and reset between tests.
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // One frame: Time advances by deltaTime (scaled by Time.timeScale); then pending Starts, mouse messages
        // (OnMouseDown/Drag/UpAsButton/Up from Input's mouse button 0 and mousePosition), FixedUpdate
        // (fixed steps), Update, coroutines, Invoke timers, LateUpdate, WaitForEndOfFrame coroutines,
        // destroys, and a scene load asked for during the frame.
        public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }

        // What Resources.Load(path) gives; the prefab leaves the scene (Find no longer sees it, it gets no Update).
        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            if (prefab.transform.parent != null) Engine.Reparent(prefab.transform, null);
            prefab.isAsset = true;
            Resources.prefabs[resourcesPath] = prefab;
        }

        // A blank prefab outside the scene: components added to it (or to children parented under it before
        // their components are added) get no Awake/OnEnable/Start; Instantiate of it gives a live object.
        public static GameObject CreatePrefab(string name) { return new GameObject(name) { isAsset = true }; }

        // Called by SceneManager.LoadScene / Application.LoadLevel at the end of that frame: the host builds the new
        // scene's objects, and then every older root object not marked DontDestroyOnLoad is destroyed.
        public static Action<int> SceneLoadRequested;

        // Build-settings scene names, for SceneManager.LoadScene(string) and Scene.name.
        public static string[] SceneNames = new string[0];

        public static bool QuitRequested { get; internal set; }

        // Every Debug message as (kind, text); kind is Log, Warning, Error, Exception or Assert. Any thread.
        public static Action<string, string> Logged;

        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string PersistentDataPath = DefaultDataPath();

        static string DefaultDataPath()
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
            return Path.Combine(root, "Game");
        }

        // What Unity does when the application quits: OnApplicationQuit on every active object, PlayerPrefs saved.
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // Destroys every object (DontDestroyOnLoad and prefabs too), clears coroutines, timers, pending destroys,
        // registered prefabs and loaded resources, and Time; forgets loaded PlayerPrefs (read again from the
        // file under PersistentDataPath at next use). Keeps SceneLoadRequested, Logged and the folders.
        public static void Reset()
        {
            Engine.Reset();
            Resources.Clear();
            PlayerPrefs.Forget();
            QuitRequested = false;
        }
    }
}
