// Stand-in for the Torque X engine: loads a level by running the builder the host registered for its path.
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.GameUtil
{
    public class SceneLoader
    {
        /// <summary>
        /// The host's level builders, by level path (the level files are engine scenes).
        /// </summary>
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

        private static readonly Dictionary<string, List<TorqueObject>> _loaded = new Dictionary<string, List<TorqueObject>>();
        private static string _lastLoadedScene;

        public static string LastLoadedScene
        {
            get { return _lastLoadedScene; }
        }

        internal static void Reset()
        {
            _loaded.Clear();
            _lastLoadedScene = null;
        }

        /// <summary>
        /// Objects registered while a level is loaded belong to it; GUI folders do not.
        /// </summary>
        internal static void _Track(TorqueObject obj)
        {
            if (_lastLoadedScene != null && _loaded.ContainsKey(_lastLoadedScene) && !(obj is TorqueFolder))
                _loaded[_lastLoadedScene].Add(obj);
        }

        public void Load(string path)
        {
            _loaded[path] = new List<TorqueObject>();
            _lastLoadedScene = path;
            Action builder;
            if (Levels.TryGetValue(path, out builder))
                builder();
        }

        public void Unload(string path)
        {
            List<TorqueObject> objects;
            if (path == null || !_loaded.TryGetValue(path, out objects))
                return;
            _loaded.Remove(path);
            for (int i = objects.Count - 1; i >= 0; i--)
                TorqueObjectDatabase.Instance.Unregister(objects[i]);
        }

        public void UnloadLastScene()
        {
            Unload(_lastLoadedScene);
        }
    }
}
