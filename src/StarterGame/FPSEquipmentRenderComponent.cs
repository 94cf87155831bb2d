using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

using GarageGames.Torque.TS;
using GarageGames.Torque.Core;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.XNA;

namespace StarterGame
{
    /// <summary>
    /// Draws held equipment from the first-person shape attached to the player's camera while the
    /// camera is fully first person, and the normal shape otherwise.
    /// </summary>
    class FPSEquipmentRenderComponent : T3DTSRenderComponent
    {
        protected FPSPlayerCameraComponent _fpsCamera = null;
        protected string _firstPersonShapeName = null;
        protected Shape _firstPersonShape = null;
        protected ShapeInstance _firstPersonShapeInstance = null;
        protected Matrix _firstPersonAttachOffset = Matrix.Identity;
        protected List<ValueInPlaceInterface<Thread>> _firstPersonThreadInterfaces = null;

        /// <summary>
        /// Shape instance used when rendering in first person from the player
        /// </summary>
        [TorqueCloneIgnore]
        public Shape FirstPersonShape
        {
            get { return _firstPersonShape; }
            set
            {
                _firstPersonShape = value;
                // Setting a shape always builds a new instance and sets the object box to its
                // bounds, so threads added to the earlier instance are left behind.
                _firstPersonShapeInstance = new ShapeInstance(_firstPersonShape, true);

                _objectBox._value = _firstPersonShape.Bounds;
            }
        }

        public string FirstPersonShapeName
        {
            get { return _firstPersonShapeName; }
            set
            {
                // no change?
                if (_firstPersonShapeName == value)
                    return;

                _firstPersonShapeName = value;

                // A missing file is a fatal assert, and the name stays set, so setting it again
                // does not retry.
                if (File.Exists(_firstPersonShapeName))
                {
                    using FileStream inFS = new FileStream(_firstPersonShapeName, FileMode.Open);
                    ShapeReader reader = new ShapeReader();

                    Shape shape = reader.ReadShape(inFS);
                    inFS.Close();

                    // Save the base path of the DTS Shape so we can locate materials relative to the shape's path
                    FileInfo fileInfo = new FileInfo(_firstPersonShapeName);
                    shape.FilePath = fileInfo.DirectoryName;

                    // Make sure the file path is relative to the execution path
                    shape.FilePath = shape.FilePath.Replace(TorqueEngineComponent.Instance.ExecutableDirectory + "\\", String.Empty);

                    FirstPersonShape = shape;
                }
                else
                {
                    Assert.Fatal(false, string.Format("Specified shape file not found: {0}", _firstPersonShapeName));
                }
            }
        }

        /// <summary>
        /// Shape instance used when rendering in first person from the player
        /// </summary>
        [TorqueCloneIgnore]
        public ShapeInstance FirstPersonShapeInstance
        {
            get { return _firstPersonShapeInstance; }
        }

        /// <summary>
        /// Offset position when rendering in first person from the player
        /// </summary>
        public Vector3 FirstPersonAttachOffset
        {
            get { return _firstPersonAttachOffset.Translation; }
            set { _firstPersonAttachOffset.Translation = value; }
        }

        /// <summary>
        /// Render the object, deterimining whether to render the first person shape or the normal shape, based on
        /// if the SceneRenderState is for the first person camera.
        /// </summary>
        /// <param name="srs">State of the current scene being rendered</param>
        public override void Render(SceneRenderState srs)
        {
            // make sure the FPSCamera is initialized, since our component should be registered by now
            if (_fpsCamera == null)
                _UpdateFPSCamera();

            // render just in the first person camera when it is fully first person
            if (_fpsCamera != null && _fpsCamera.IsFullyFirstPerson && (srs.WorldViewIndex == _fpsCamera.WorldViewIndex))
            {
                // Falls back to the normal shape when no first-person shape is set.
                ShapeInstance firstPersonShapeInstance = null;

                // determine if there is a special first person only render shape
                if (_firstPersonShapeInstance == null && _shapeInstance != null)
                {
                    firstPersonShapeInstance = _shapeInstance;
                }
                else if (_firstPersonShapeInstance != null)
                {
                    firstPersonShapeInstance = _firstPersonShapeInstance;
                }

                if (firstPersonShapeInstance != null)
                {
                    // use an *identity* transform
                    Vector3 scale = Vector3.One;

                    // Save the world transform
                    Matrix oldWorld = srs.World.Top;

                    // Pops the object's world matrix and pushes a fresh one so the shape is placed
                    // only by the camera transform and the offset.
                    srs.World.Pop();
                    srs.World.Push();

                    // Apply the transform offset matrix 
                    srs.World.MultiplyMatrixLocal(Matrix.Multiply(_firstPersonAttachOffset, _fpsCamera.Transform));

                    firstPersonShapeInstance.Animate();

                    // render the shape instance
                    firstPersonShapeInstance.Render(0, 0.0f, scale, srs, _hiddenMeshes);

                    // Restore the old world transform 
                    srs.World.Pop();
                    // Restores the saved matrix so the stack depth and top match what the caller
                    // pushed.
                    srs.World.Push();
                    srs.World.MultiplyMatrixLocal(oldWorld);
                }
            }
            else if (_shapeInstance != null)
            {
                Vector3 scale = Vector3.One;

                if (_transform != null)
                {
                    // push the object matrix
                    srs.World.Push();
                    srs.World.MultiplyMatrixLocal(_transform.ObjectMatrix);

                    scale = _transform.Scale;
                }

                // Animate the shape before rendering
                _shapeInstance.Animate();

                // render the shape instance
                _shapeInstance.Render(0, 0.0f, scale, srs, _hiddenMeshes);

                if (_transform != null)
                {
                    // pop the object matrix
                    srs.World.Pop();
                }
            }
        }

        public override void UpdateAnimation(float dt)
        {
            base.UpdateAnimation(dt);

            // Bit i of _threadAutoAdvance decides whether first-person thread i advances, which
            // relies on these threads being added in the same order as the base component's.
            if (_threadAutoAdvance == 0 || _firstPersonThreadInterfaces == null)
            {
                return;
            }

            for (int i = 0; i < _firstPersonThreadInterfaces.Count; i++)
            {
                // auto advance all threads, including the Ambient thread
                if ((_threadAutoAdvance & (1 << i)) != 0 && _firstPersonThreadInterfaces[i] != null)
                {
                    // Advance the thread on this shape
                    _firstPersonThreadInterfaces[i].Value.AdvanceTime(dt);
                }
            }
        }

        public override void LoadSequence(string sequenceName)
        {
            base.LoadSequence(sequenceName);

            if (_firstPersonShape == null || sequenceName == null)
            {
                return;
            }

            // Imports into the first-person shape as well; the existing instance keeps the shape
            // it was created from.
            using FileStream inFS = new FileStream(sequenceName, FileMode.Open);

            ShapeReader reader = new ShapeReader(_firstPersonShape);

            _firstPersonShape = reader.ImportSequence(inFS);

            inFS.Close();
        }

        /// <summary>
        /// Adds a matching thread to the first-person instance; the base thread is added in both
        /// cases so indices line up with the auto-advance bits.
        /// </summary>
        public override Thread AddThread(string threadName, string startSequence, bool autoAdvance)
        {
            if (_firstPersonShape == null || _firstPersonShapeInstance == null || threadName == null)
            {
                // A null entry for a base thread keeps later first-person threads at its indices.
                if (_shapeInstance != null)
                {
                    if (_firstPersonThreadInterfaces == null)
                        _firstPersonThreadInterfaces = new List<ValueInPlaceInterface<Thread>>();
                    _firstPersonThreadInterfaces.Add(null);
                }
                return base.AddThread(threadName, startSequence, autoAdvance);
            }

            if (_firstPersonThreadInterfaces == null)
            {
                _firstPersonThreadInterfaces = new List<ValueInPlaceInterface<Thread>>();
            }

            Thread thread = _firstPersonShapeInstance.AddThread();
            _firstPersonThreadInterfaces.Add(new ValueInPlaceInterface<Thread>(thread));

            if (startSequence != null)
            {
                int seqNum = _firstPersonShape.FindSequence(startSequence);
                // An unknown sequence leaves the new thread with no sequence instead of failing.
                if (seqNum >= 0)
                    _firstPersonShapeInstance.SetSequence(thread, seqNum, 0);
            }

            return base.AddThread(threadName, startSequence, autoAdvance);
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            FPSEquipmentRenderComponent copy = (obj as FPSEquipmentRenderComponent);
            // Copying the name reloads the shape from disk in the copy; the shape itself is not
            // cloned.
            copy.FirstPersonShapeName = FirstPersonShapeName;
            copy.FirstPersonAttachOffset = FirstPersonAttachOffset;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            return true;
        }

        /// <summary>
        /// The camera can still be missing here; Render retries until it is found.
        /// </summary>
        protected override void _PostRegister()
        {
            base._PostRegister();

            // cache munted player camera
            if (_fpsCamera == null)
            {
                _UpdateFPSCamera();
            }

            // enlarge the object box so the equipment is not culled when drawn at the camera
            Box3F objectBox = _objectBox.Value;
            // Extends the box 1000 units each way so the equipment is not culled when drawn at the
            // camera position.
            objectBox.Extend(new Vector3(1000f, 1000f, 1000f));
            objectBox.Extend(-new Vector3(1000f, 1000f, 1000f));
            _objectBox.Value = objectBox;
            SceneGroup.DirtyObjectBox = true;
        }

        /// <summary>
        /// Update the currently cached _fpsCamera, based on the currently mounted equipment slot
        /// </summary>
        protected virtual void _UpdateFPSCamera()
        {
            // cache munted player camera
            MountedEquipmentComponent mountedComponent = Owner.Components.FindComponent<MountedEquipmentComponent>();
            // Any missing link leaves _fpsCamera null, and Render then draws the normal shape.
            if (mountedComponent == null ||
                mountedComponent.ItemSlot == null ||
                mountedComponent.ItemSlot.Container == null ||
                mountedComponent.ItemSlot.Container.Owner == null)
            {
                return;
            }

            _fpsCamera = mountedComponent.ItemSlot.Container.Owner.Components.FindComponent<FPSPlayerCameraComponent>();
        }
    }
}
