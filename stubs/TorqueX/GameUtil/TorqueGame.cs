// Stand-in for the Torque X engine: the game loop, driven by device events read from standard input.
using System;
using System.Globalization;
using System.IO;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GarageGames.Torque.GameUtil
{
    /// <summary>
    /// Each input line is one event and runs one frame of 32 ms; "wait ms" runs frames for that
    /// long; the end of input ends the game.
    /// </summary>
    public class TorqueGame : Microsoft.Xna.Framework.Game
    {
        public const float FrameMilliseconds = 32.0f;
        public const int StartButton = 2048;

        private TorqueEngineComponent _engine;
        private SceneLoader _sceneLoader;
        private TextReader _input;
        private int _waitFrames;
        private float _gameTime;

        public SceneLoader SceneLoader
        {
            get { return _sceneLoader; }
        }

        public TorqueEngineComponent Engine
        {
            get { return _engine; }
        }

        /// <summary>
        /// Starts a fresh engine.
        /// </summary>
        protected override void Initialize()
        {
            TorqueObjectDatabase.Reset();
            ProcessList.Reset();
            InputMap.Reset();
            SoundManager.Reset();
            SceneLoader.Reset();
            GUICanvas.Reset();
            ControllerComponent.Controllers.Clear();
            RigidCollisionManager.Managers.Clear();
            GamePad.Reset();
            _engine = new TorqueEngineComponent(this);
            _sceneLoader = new SceneLoader();
            _input = Console.In;
            base.Initialize();
        }

        /// <summary>
        /// Frames here run only when standard input supplies an event or a wait is pending, each a
        /// fixed 32 ms, and the game ends at the end of input; the engine instead runs frames on
        /// its own clock and reads real devices.
        /// </summary>
        protected override bool RunFrame()
        {
            if (_waitFrames > 0)
            {
                _waitFrames--;
                _Frame();
                return true;
            }
            string line;
            while ((line = _input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (_ReadEvent(line))
                {
                    _Frame();
                    return true;
                }
                Console.Error.WriteLine("input: cannot read \"" + line + "\"");
            }
            return false;
        }

        private bool _ReadEvent(string line)
        {
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int milliseconds;
            if (parts.Length == 2 && parts[0] == "wait" && int.TryParse(parts[1], out milliseconds) && milliseconds >= 0)
            {
                // For example "wait 100" gives ceil(100 / 32) = 4 frames, one run now and 3 kept
                // in _waitFrames; "wait 0" still runs one frame.
                _waitFrames = Math.Max(1, (int)Math.Ceiling(milliseconds / FrameMilliseconds)) - 1;
                return true;
            }
            int device = parts.Length == 3 ? InputManager.Instance.FindDevice(parts[0]) : -1;
            int objectId = parts.Length == 3 ? _ObjectId(parts[1]) : -1;
            float value;
            if (device < 0 || objectId < 0 || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return false;
            _Route(device, objectId, value);
            return true;
        }

        private static int _ObjectId(string name)
        {
            int id;
            Keys key;
            if (int.TryParse(name, out id))
                return id;
            if (name == "Start")
                return StartButton;
            if (Enum.TryParse<Keys>(name, false, out key) && Enum.IsDefined(typeof(Keys), key))
                return (int)key;
            return -1;
        }

        /// <summary>
        /// The global map first; then the top dialog's map, which stops the event, or the content's;
        /// then the map of each controller's control object.
        /// </summary>
        private void _Route(int device, int objectId, float value)
        {
            if (device < InputManager.KeyboardDevice)
                GamePad.SetButton(device, objectId, value != 0.0f);
            InputMap.Global.ProcessInput(device, objectId, value);
            bool isDialog;
            InputMap canvasMap = GUICanvas.Instance.GetInputMap(out isDialog);
            if (canvasMap != null)
                canvasMap.ProcessInput(device, objectId, value);
            if (isDialog)
                return;
            foreach (ControllerComponent controller in ControllerComponent.Controllers.ToArray())
            {
                InputMap map = controller.CurrentInputMap;
                if (map != null)
                    map.ProcessInput(device, objectId, value);
            }
        }

        private void _Frame()
        {
            _engine.RealTimeSchedule._Advance(FrameMilliseconds);
            float gameStep = FrameMilliseconds * _engine.GameTimeScale;
            if (_engine.GameTimeScale != 0.0f)
            {
                _gameTime += gameStep;
                _engine.TorqueTime = _gameTime;
                float dt = FrameMilliseconds / 1000.0f;
                ProcessList.Instance._Tick(ControllerComponent.GetMove, dt);
                RigidCollisionManager.StepAll(dt);
                ProcessList.Instance._Animate(dt);
            }
            Update(new GameTime(TimeSpan.FromMilliseconds(FrameMilliseconds), TimeSpan.FromMilliseconds(gameStep)));
            GUICanvas.Instance.RenderFrame();
            TorqueObjectDatabase.Instance._DeleteMarked();
        }
    }
}
