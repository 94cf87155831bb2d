// Stand-in for the Torque X engine: the canvas, root of the GUI, and the screen it draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.GFX;
using GarageGames.Torque.Materials;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.XNA;

namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// The root of the GUI: one content control and a stack of dialogs, all with the canvas as
    /// their Folder. RenderFrame stands in for drawing: it runs the controls' OnRender, the scene
    /// views, the post processors, and writes the visible controls to standard output as an
    /// outline whenever it changes.
    /// </summary>
    public class GUICanvas : GUIControl
    {
        public GUICanvas()
        {
            Size = new Vector2(1280, 720);
        }

        /// <summary>
        /// The canvas of the running engine.
        /// </summary>
        public static GUICanvas Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GUICanvas();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Stand-in hook: starts a fresh, empty canvas. Post processors still active on the old
        /// one are cleaned up.
        /// </summary>
        public static void Reset()
        {
            if (_instance != null)
            {
                _instance._UpdatePostProcessors(new List<_ActiveProcessor>());
            }
            _instance = new GUICanvas();
        }

        /// <summary>
        /// Makes the control the canvas content, replacing the old one; null clears the content.
        /// The new content gets OnGUIWake.
        /// </summary>
        public void SetContentControl(GUIControl control)
        {
            _Prune();
            if (control == _content)
            {
                return;
            }

            if (_content != null && _content.Folder == this)
            {
                _content.Folder = null;
            }
            _content = null;

            if (control == null)
            {
                return;
            }

            // A dialog made content is no longer a dialog.
            _RemoveDialog(control);
            _content = control;
            control.Folder = this;
            control._Wake();
        }

        /// <summary>
        /// Pushes a dialog over the content. Dialogs are kept by layer, then in push order; the
        /// last is the topmost and gets the input. Pushing a dialog already on the canvas moves
        /// it up to the top of its layer without waking it again.
        /// </summary>
        public void PushDialogControl(GUIControl control, int layer)
        {
            if (control == null)
            {
                return;
            }
            _Prune();

            bool wasOnCanvas = _RemoveDialog(control);
            if (control == _content)
            {
                _content = null;
                wasOnCanvas = true;
            }

            int index = _dialogs.Count;
            while (index > 0 && _dialogs[index - 1].Layer > layer)
            {
                index--;
            }
            _dialogs.Insert(index, new _Dialog(control, layer));

            control.Folder = this;
            if (!wasOnCanvas)
            {
                control._Wake();
            }
        }

        /// <summary>
        /// Takes a dialog off the canvas. Its Folder is cleared.
        /// </summary>
        public void PopDialogControl(GUIControl control)
        {
            if (control == null)
            {
                return;
            }
            if (_RemoveDialog(control) && control.Folder == this)
            {
                control.Folder = null;
            }
        }

        /// <summary>
        /// Gets the canvas ready to draw: drops controls that have left it or were deleted.
        /// </summary>
        public void OnPreRender()
        {
            _Prune();
        }

        /// <summary>
        /// Stand-in hook: the input map that gets an event after the global one. That is the
        /// topmost dialog's map, with isDialog true (a dialog stops the event there), else the
        /// content control's.
        /// </summary>
        public InputMap GetInputMap(out bool isDialog)
        {
            _Prune();
            if (_dialogs.Count > 0)
            {
                isDialog = true;
                return _dialogs[_dialogs.Count - 1].Control.InputMap;
            }

            isDialog = false;
            return _content != null ? _content.InputMap : null;
        }

        /// <summary>
        /// Stand-in hook, called once per frame after Game.Update: calls OnRender on the visible
        /// controls, renders the scene into each visible scene view with a camera, runs the
        /// active post processors, and prints the outline if it changed.
        /// </summary>
        public void RenderFrame()
        {
            SceneRenderer.RenderManager._BeginFrame();
            _Prune();

            foreach (_Entry entry in _CollectVisible())
            {
                entry.Control.OnRender();
            }

            // OnRender may have shown, hidden or moved controls.
            _Prune();
            List<_Entry> visible = _CollectVisible();

            List<_ActiveProcessor> processors = new List<_ActiveProcessor>();
            foreach (_Entry entry in visible)
            {
                GUISceneview view = entry.Control as GUISceneview;
                if (view != null && view.PostProcessor != null)
                {
                    processors.Add(new _ActiveProcessor(view.PostProcessor, entry.Position, view.Size));
                }
            }
            PostProcessor enginePostProcessor = _EnginePostProcessor();
            if (enginePostProcessor != null)
            {
                processors.Add(new _ActiveProcessor(enginePostProcessor, Vector2.Zero, Size));
            }
            _UpdatePostProcessors(processors);

            List<T3DTSRenderComponent> renderComponents = null;
            foreach (_Entry entry in visible)
            {
                GUISceneview view = entry.Control as GUISceneview;
                if (view == null)
                {
                    continue;
                }
                if (view.Camera != null)
                {
                    if (renderComponents == null)
                    {
                        renderComponents = _FindRenderComponents();
                    }
                    _RenderScene(view.Camera, renderComponents);
                }
                if (view.PostProcessor != null)
                {
                    view.PostProcessor.Run(_SceneTexture(), entry.Position, view.Size);
                }
            }
            if (enginePostProcessor != null)
            {
                enginePostProcessor.Run(_SceneTexture(), Vector2.Zero, Size);
            }

            string outline = _BuildOutline(visible, enginePostProcessor);
            if (outline != _lastOutline)
            {
                _lastOutline = outline;
                Console.Write(outline);
            }
        }

        private struct _Dialog
        {
            public _Dialog(GUIControl control, int layer)
            {
                Control = control;
                Layer = layer;
            }

            public GUIControl Control;
            public int Layer;
        }

        private struct _Entry
        {
            public GUIControl Control;
            public int Depth;
            public bool IsDialog;
            public Vector2 Position;
        }

        private struct _ActiveProcessor
        {
            public _ActiveProcessor(PostProcessor processor, Vector2 position, Vector2 size)
            {
                Processor = processor;
                Position = position;
                Size = size;
            }

            public PostProcessor Processor;
            public Vector2 Position;
            public Vector2 Size;
        }

        private bool _RemoveDialog(GUIControl control)
        {
            for (int i = 0; i < _dialogs.Count; i++)
            {
                if (_dialogs[i].Control == control)
                {
                    _dialogs.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Forgets controls that were moved to another folder or deleted.
        /// </summary>
        private void _Prune()
        {
            if (_content != null && (_content.Folder != this || !_content.IsRegistered))
            {
                _content = null;
            }
            _dialogs.RemoveAll(delegate(_Dialog d) { return d.Control.Folder != this || !d.Control.IsRegistered; });
        }

        private List<_Entry> _CollectVisible()
        {
            List<_Entry> list = new List<_Entry>();
            if (_content != null)
            {
                _CollectVisible(_content, 0, false, Vector2.Zero, list);
            }
            foreach (_Dialog dialog in _dialogs)
            {
                _CollectVisible(dialog.Control, 0, true, Vector2.Zero, list);
            }
            return list;
        }

        private void _CollectVisible(GUIControl control, int depth, bool isDialog, Vector2 parentPosition, List<_Entry> list)
        {
            if (!control.Visible)
            {
                return;
            }

            _Entry entry = new _Entry();
            entry.Control = control;
            entry.Depth = depth;
            entry.IsDialog = isDialog;
            entry.Position = parentPosition + control.Position;
            list.Add(entry);

            for (int i = 0; i < control.GetNumObjects(); i++)
            {
                GUIControl child = control.GetObject(i) as GUIControl;
                if (child != null)
                {
                    _CollectVisible(child, depth + 1, false, entry.Position, list);
                }
            }
        }

        private static PostProcessor _EnginePostProcessor()
        {
            TorqueEngineComponent engine = TorqueEngineComponent.Instance;
            return engine != null ? engine.PostProcessor : null;
        }

        /// <summary>
        /// Cleans up the processors that are no longer active and sets up the new ones.
        /// </summary>
        private void _UpdatePostProcessors(List<_ActiveProcessor> processors)
        {
            List<PostProcessor> active = new List<PostProcessor>();
            foreach (_ActiveProcessor p in processors)
            {
                if (!active.Contains(p.Processor))
                {
                    active.Add(p.Processor);
                }
            }

            foreach (PostProcessor old in _activeProcessors)
            {
                if (!active.Contains(old))
                {
                    old.Cleanup();
                }
            }
            foreach (_ActiveProcessor p in processors)
            {
                if (!_activeProcessors.Contains(p.Processor))
                {
                    _activeProcessors.Add(p.Processor);
                    p.Processor.Setup((int)p.Size.X, (int)p.Size.Y);
                }
            }
            _activeProcessors = active;
        }

        private Texture _SceneTexture()
        {
            if (_sceneTarget == null)
            {
                _sceneTarget = ResourceManager.Instance.CreateRenderTarget2D((int)Size.X, (int)Size.Y, 1, SurfaceFormat.Color);
            }
            return _sceneTarget.Instance.GetTexture();
        }

        /// <summary>
        /// The render components of every registered object.
        /// </summary>
        private static List<T3DTSRenderComponent> _FindRenderComponents()
        {
            List<T3DTSRenderComponent> list = new List<T3DTSRenderComponent>();
            foreach (TorqueObject obj in TorqueObjectDatabase.Instance.Objects)
            {
                if (obj.IsTemplate || !obj.IsRegistered)
                {
                    continue;
                }
                foreach (TorqueComponent component in obj.Components)
                {
                    T3DTSRenderComponent render = component as T3DTSRenderComponent;
                    if (render != null)
                    {
                        list.Add(render);
                    }
                }
            }
            return list;
        }

        private static void _RenderScene(T3DCameraComponent camera, List<T3DTSRenderComponent> renderComponents)
        {
            SceneRenderState srs = new SceneRenderState();
            srs.WorldViewIndex = camera.WorldViewIndex;
            foreach (T3DTSRenderComponent render in renderComponents)
            {
                // Each object starts from a copy of the base matrix, and the stack is put back
                // to its depth afterwards whatever the object did with it.
                int depth = srs.World.Depth;
                srs.World.Push();
                render.Render(srs);
                while (srs.World.Depth > depth)
                {
                    srs.World.Pop();
                }
            }
        }

        private string _BuildOutline(List<_Entry> visible, PostProcessor enginePostProcessor)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("screen:");
            foreach (_Entry entry in visible)
            {
                GUIControl control = entry.Control;
                text.Append(' ', entry.Depth * 2);
                if (entry.IsDialog && entry.Depth == 0)
                {
                    text.Append("dialog ");
                }
                text.Append(control.GetType().Name);
                text.Append(' ');
                text.Append(String.IsNullOrEmpty(control.Name) ? "-" : control.Name);

                GUIBitmap bitmap = control as GUIBitmap;
                GUIText label = control as GUIText;
                if (bitmap != null && bitmap.Bitmap != null)
                {
                    text.Append(" bitmap=").Append(bitmap.Bitmap);
                }
                else if (label != null && label.Text != null)
                {
                    text.Append(" text=\"").Append(label.Text).Append('"');
                }

                text.Append(" @").Append(_Number(control.Position.X)).Append(',').Append(_Number(control.Position.Y));

                GUISceneview view = control as GUISceneview;
                if (view != null && view.PostProcessor != null)
                {
                    text.Append(" post=").Append(view.PostProcessor.GetType().Name);
                }
                text.AppendLine();
            }
            if (enginePostProcessor != null)
            {
                text.Append("engine post=").AppendLine(enginePostProcessor.GetType().Name);
            }
            return text.ToString();
        }

        private static string _Number(float value)
        {
            // Adding zero turns -0 into 0.
            return (value + 0.0f).ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static GUICanvas _instance;

        private GUIControl _content;
        private List<_Dialog> _dialogs = new List<_Dialog>();
        private List<PostProcessor> _activeProcessors = new List<PostProcessor>();
        private Resource<RenderTarget2D> _sceneTarget;
        private string _lastOutline;
    }
}
