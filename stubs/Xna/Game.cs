// Stand-in for the XNA Framework 3.1: Game, the program's main loop, driven by the stand-in hook RunFrame.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Run calls Initialize and BeginRun, then RunFrame until it returns false or Exit is called,
    /// then EndRun. The real framework drives frames from a window; here the engine stand-in
    /// overrides RunFrame to run one frame from its input.
    /// </summary>
    public class Game
    {
        GameComponentCollection _components = new GameComponentCollection();
        GraphicsDevice _graphicsDevice = new GraphicsDevice();
        bool _initialized;
        bool _exitRequested;

        public Game()
        {
            _components.ComponentAdded = _OnComponentAdded;
        }

        public GameComponentCollection Components
        {
            get { return _components; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _graphicsDevice; }
        }

        public void Run()
        {
            Initialize();
            BeginRun();

            while (!_exitRequested && RunFrame())
            {
            }

            EndRun();
        }

        /// <summary>
        /// Asks Run to stop after the current frame. Prints "exit" the first time.
        /// </summary>
        public void Exit()
        {
            if (_exitRequested)
                return;

            Console.WriteLine("exit");
            _exitRequested = true;
        }

        /// <summary>
        /// Stand-in hook: runs one frame (calling Update) and returns false when there
        /// are no more frames. The base has no frames.
        /// </summary>
        protected virtual bool RunFrame()
        {
            return false;
        }

        /// <summary>
        /// Initializes the components added so far; later ones are initialized as they are added.
        /// </summary>
        protected virtual void Initialize()
        {
            List<GameComponent> components = new List<GameComponent>(_components);
            foreach (GameComponent component in components)
                component.Initialize();

            _initialized = true;
        }

        protected virtual void BeginRun()
        {
        }

        protected virtual void EndRun()
        {
        }

        /// <summary>
        /// Updates every component, in the order they were added.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            List<GameComponent> components = new List<GameComponent>(_components);
            foreach (GameComponent component in components)
                component.Update(gameTime);
        }

        void _OnComponentAdded(GameComponent component)
        {
            if (_initialized)
                component.Initialize();
        }
    }
}
