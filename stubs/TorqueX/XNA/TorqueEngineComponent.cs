// Stand-in for the Torque X engine: the engine's clock, schedule, settings and post processor.
using System;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.XNA
{
    public class TorqueEngineComponent
    {
        private static TorqueEngineComponent _instance;
        private readonly Microsoft.Xna.Framework.Game _game;
        private readonly EventSchedule _realTimeSchedule = new EventSchedule();
        private readonly TorqueEngineSettings _settings = new TorqueEngineSettings();
        private float _gameTimeScale = 1.0f;

        public TorqueEngineComponent(Microsoft.Xna.Framework.Game game)
        {
            _game = game;
            _instance = this;
        }

        public static TorqueEngineComponent Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Game time in milliseconds.
        /// </summary>
        public float TorqueTime { get; internal set; }

        public float GameTimeScale
        {
            get { return _gameTimeScale; }
            set { _gameTimeScale = value; }
        }

        public EventSchedule RealTimeSchedule
        {
            get { return _realTimeSchedule; }
        }

        public PostProcessor PostProcessor { get; set; }

        public TorqueEngineSettings Settings
        {
            get { return _settings; }
        }

        public string ExecutableDirectory
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public void Exit()
        {
            _game.Exit();
        }
    }

    public class TorqueEngineSettings
    {
        private readonly GraphicsClearSettings _graphicsClearSettings = new GraphicsClearSettings();

        public GraphicsClearSettings GraphicsClearSettings
        {
            get { return _graphicsClearSettings; }
        }
    }

    public class GraphicsClearSettings
    {
        private bool _clearBeforeRender = true;

        public bool ClearBeforeRender
        {
            get { return _clearBeforeRender; }
            set { _clearBeforeRender = value; }
        }
    }
}
