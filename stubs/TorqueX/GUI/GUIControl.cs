// Stand-in for the Torque X engine: the base GUI control, a folder of child controls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Called when a control joins the canvas.
    /// </summary>
    public delegate void GUIWakeDelegate(GUIControl control);

    /// <summary>
    /// A GUI control. Its children are the objects whose Folder is this control; the last child
    /// is drawn on top. Position is relative to the parent control.
    /// </summary>
    public class GUIControl : TorqueFolder
    {
        public GUIStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public int Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public bool FocusOnWake
        {
            get { return _focusOnWake; }
            set { _focusOnWake = value; }
        }

        /// <summary>
        /// Input map used while this control is the canvas content or its topmost dialog.
        /// </summary>
        public InputMap InputMap
        {
            get { return _inputMap; }
            set { _inputMap = value; }
        }

        public HorizSizing HorizSizing
        {
            get { return _horizSizing; }
            set { _horizSizing = value; }
        }

        public VertSizing VertSizing
        {
            get { return _vertSizing; }
            set { _vertSizing = value; }
        }

        /// <summary>
        /// Called with this control when it joins the canvas, as content or as a dialog (or as a
        /// child of one).
        /// </summary>
        public GUIWakeDelegate OnGUIWake
        {
            get { return _onGUIWake; }
            set { _onGUIWake = value; }
        }

        /// <summary>
        /// Moves a child to the end of the list, so it is drawn on top of its siblings.
        /// </summary>
        public void BringObjectToFront(TorqueObject obj)
        {
            if (Children.Remove(obj))
            {
                Children.Add(obj);
            }
        }

        /// <summary>
        /// Moves a child to the start of the list, so it is drawn behind its siblings.
        /// </summary>
        public void PushObjectToBack(TorqueObject obj)
        {
            if (Children.Remove(obj))
            {
                Children.Insert(0, obj);
            }
        }

        /// <summary>
        /// Called every frame, after Game.Update, while this control is visible on the canvas.
        /// </summary>
        public virtual void OnRender()
        {
        }

        /// <summary>
        /// Calls OnGUIWake on this control and then on its child controls.
        /// </summary>
        internal void _Wake()
        {
            if (_onGUIWake != null)
            {
                _onGUIWake(this);
            }

            // The handler may add or remove children, so walk a copy.
            List<TorqueObject> children = new List<TorqueObject>(Children);
            foreach (TorqueObject child in children)
            {
                GUIControl control = child as GUIControl;
                if (control != null)
                {
                    control._Wake();
                }
            }
        }

        private GUIStyle _style;
        private Vector2 _position;
        private Vector2 _size;
        private bool _visible = true;
        private int _layer;
        private bool _focusOnWake;
        private InputMap _inputMap;
        private HorizSizing _horizSizing;
        private VertSizing _vertSizing;
        private GUIWakeDelegate _onGUIWake;
    }
}
