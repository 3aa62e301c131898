// Part of the stand-in for the Unity engine: UnityEngine.SceneManagement (SceneManager, Scene).
// Scenes are not files here. The host (the start program, a test) registers, in build order, a builder for
// each scene name with SceneManager.RegisterScene(name, build); the n-th registered scene has build index n.
// LoadScene asks for the load; as in the engine, it completes at the end of the frame (the scripts' Start
// and Update of this frame run first; the last request wins): it destroys the root objects of the scene
// (all but those given to DontDestroyOnLoad), makes the new scene active (new GameObjects belong to it),
// runs its builder, then sends OnLevelWasLoaded(buildIndex) to the scripts of every active object (not for
// the first scene, the one the player starts with, as in the engine); Start runs on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; private set; }
        public int buildIndex { get; private set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();

        // Host hook: adds a scene to the build list (or gives a registered one a new builder). The builder
        // creates the scene's GameObjects and scripts, as the scene file would.
        public static void RegisterScene(string name, Action build)
        {
            int i = IndexOf(name);
            if (i < 0) s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
            else s_Scenes[i] = new KeyValuePair<string, Action>(name, build);
        }

        static int IndexOf(string name) { return s_Scenes.FindIndex(s => s.Key == name); }

        public static Scene GetActiveScene() { return new Scene(PlayerLoop.activeScene, IndexOf(PlayerLoop.activeScene)); }

        public static void LoadScene(string sceneName)
        {
            int i = IndexOf(sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else PlayerLoop.s_PendingLoad = () => Load(i);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
            else PlayerLoop.s_PendingLoad = () => Load(sceneBuildIndex);
        }

        static void Load(int index)
        {
            bool first = PlayerLoop.activeScene.Length == 0;
            foreach (GameObject root in PlayerLoop.RootObjects())
                if (!Object.IsDontDestroyOnLoad(root)) Object.DestroyImmediate(root);
            PlayerLoop.activeScene = s_Scenes[index].Key;
            if (s_Scenes[index].Value != null) s_Scenes[index].Value();
            foreach (GameObject root in PlayerLoop.RootObjects())
                if (!first && !root.m_Destroyed) root.BroadcastMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
        }
    }
}
