// Stand-in for the Torque X engine: the component that draws a 3D shape (drawing only records).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.TS;
using GarageGames.Torque.XNA;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Draws a shape at its scene component's transform and plays animation threads on it.
    /// Setting ShapeName loads the shape at once; a file that is not on disk gives a unit-box
    /// placeholder. Threads are handed out as "thread" interfaces named after the thread.
    /// </summary>
    public class T3DTSRenderComponent : T3DSceneClient, IAnimatedObject
    {
        /// <summary>
        /// Path of the shape file. Setting it loads the shape and makes a new shape instance.
        /// </summary>
        public string ShapeName
        {
            get { return _shapeName; }
            set
            {
                if (_shapeName == value)
                {
                    return;
                }
                _shapeName = value;
                _LoadShape();
            }
        }

        [TorqueCloneIgnore]
        public Shape Shape
        {
            get { return _shape; }
        }

        /// <summary>
        /// Draws the shape instance with the object's transform pushed on the world stack.
        /// </summary>
        public virtual void Render(SceneRenderState srs)
        {
            if (_shapeInstance == null)
            {
                return;
            }

            Vector3 scale = Vector3.One;
            if (_transform != null)
            {
                srs.World.Push();
                srs.World.MultiplyMatrixLocal(_transform.ObjectMatrix);
                scale = _transform.Scale;
            }

            _shapeInstance.Animate();
            _shapeInstance.Render(0, 0.0f, scale, srs, _hiddenMeshes);

            if (_transform != null)
            {
                srs.World.Pop();
            }
        }

        /// <summary>
        /// Advances thread i when bit i of _threadAutoAdvance is set.
        /// </summary>
        public virtual void UpdateAnimation(float dt)
        {
            for (int i = 0; i < _threadInterfaces.Count && i < 32; i++)
            {
                if ((_threadAutoAdvance & (1 << i)) != 0)
                {
                    _threadInterfaces[i].Value.AdvanceTime(dt);
                }
            }
        }

        /// <summary>
        /// Imports a sequence file into the shape. A file that is not on disk adds a sequence
        /// named after the file to the placeholder.
        /// </summary>
        public virtual void LoadSequence(string sequenceName)
        {
            if (_shape == null || sequenceName == null)
            {
                return;
            }

            string path = _LocalPath(sequenceName);
            if (File.Exists(path))
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    ShapeReader reader = new ShapeReader(_shape);
                    _shape = reader.ImportSequence(stream);
                }
            }
            else
            {
                _shape._AddSequence(Path.GetFileNameWithoutExtension(path));
            }
        }

        /// <summary>
        /// Adds a thread to the shape instance, playing startSequence if the shape has it. With
        /// autoAdvance the thread's bit in _threadAutoAdvance is set, so UpdateAnimation moves it.
        /// Returns null when there is no shape.
        /// </summary>
        public virtual Thread AddThread(string threadName, string startSequence, bool autoAdvance)
        {
            if (_shapeInstance == null)
            {
                return null;
            }

            Thread thread = _shapeInstance.AddThread();
            if (startSequence != null)
            {
                int sequence = _shape.FindSequence(startSequence);
                if (sequence >= 0)
                {
                    _shapeInstance.SetSequence(thread, sequence, 0.0f);
                }
            }

            int index = _threadInterfaces.Count;
            _threadInterfaces.Add(new ValueInPlaceInterface<Thread>(thread));
            _threadNames.Add(threadName);
            if (autoAdvance && index < 32)
            {
                _threadAutoAdvance |= 1 << index;
            }
            return thread;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            T3DTSRenderComponent copy = (T3DTSRenderComponent)obj;
            copy.ShapeName = ShapeName;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            _transform = _FindTransform();
            ProcessList.Instance.AddAnimationCallback(owner, this);
            return true;
        }

        protected override void _PostRegister()
        {
            base._PostRegister();
            if (_transform == null)
            {
                _transform = _FindTransform();
            }
        }

        protected override void _GetInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
            base._GetInterfaces(typeMatch, nameMatch, list);
            if (!typeMatch.TestMatch("thread"))
            {
                return;
            }
            for (int i = 0; i < _threadInterfaces.Count; i++)
            {
                if (nameMatch.TestMatch(_threadNames[i]))
                {
                    list.Add(_threadInterfaces[i]);
                }
            }
        }

        private Transform3D _FindTransform()
        {
            T3DSceneComponent scene = SceneGroup;
            return scene != null ? scene.Transform3D : null;
        }

        private void _LoadShape()
        {
            if (_shapeName == null)
            {
                _SetShape(null);
                return;
            }

            string path = _LocalPath(_shapeName);
            Shape shape;
            if (File.Exists(path))
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    shape = new ShapeReader().ReadShape(stream);
                }
                shape.FilePath = new FileInfo(path).DirectoryName;

                // Keep the path relative to the program's folder.
                TorqueEngineComponent engine = TorqueEngineComponent.Instance;
                if (engine != null && !String.IsNullOrEmpty(engine.ExecutableDirectory))
                {
                    shape.FilePath = shape.FilePath.Replace(engine.ExecutableDirectory + Path.DirectorySeparatorChar, String.Empty);
                }
            }
            else
            {
                shape = new Shape();
                shape.FilePath = Path.GetDirectoryName(path);
            }
            _SetShape(shape);
        }

        private void _SetShape(Shape shape)
        {
            _shape = shape;
            _threadInterfaces.Clear();
            _threadNames.Clear();
            _threadAutoAdvance = 0;
            if (shape == null)
            {
                _shapeInstance = null;
                return;
            }
            _shapeInstance = new ShapeInstance(shape, true);
            _objectBox.Value = shape.Bounds;
        }

        /// <summary>
        /// The game's paths use backslashes; this uses the local folder separator.
        /// </summary>
        private static string _LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        protected ShapeInstance _shapeInstance;
        protected Transform3D _transform;
        protected bool[] _hiddenMeshes;
        protected int _threadAutoAdvance;
        protected ValueInPlaceInterface<Box3F> _objectBox = new ValueInPlaceInterface<Box3F>();

        private string _shapeName;
        private Shape _shape;
        private List<ValueInPlaceInterface<Thread>> _threadInterfaces = new List<ValueInPlaceInterface<Thread>>();
        private List<string> _threadNames = new List<string>();
    }
}
