// Stand-in for the XNA Framework 3.1: GamePad, read from a table of buttons fed by the input stand-in.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        // The object id of the Start button, as the engine's input maps number it.
        const int StartObjectId = 2048;

        static HashSet<long> _pressed = new HashSet<long>();

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            int device = (int)playerIndex;
            ButtonState start = _pressed.Contains(_Key(device, StartObjectId)) ? ButtonState.Pressed : ButtonState.Released;
            return new GamePadState(new GamePadButtons(start));
        }

        /// <summary>
        /// Stand-in hook: the input stand-in reports each button press or release here. Device
        /// 0-3 is the gamepad of PlayerIndex One-Four.
        /// </summary>
        public static void SetButton(int device, int objectId, bool pressed)
        {
            if (pressed)
                _pressed.Add(_Key(device, objectId));
            else
                _pressed.Remove(_Key(device, objectId));
        }

        /// <summary>
        /// Stand-in hook: releases every button, for a fresh engine.
        /// </summary>
        public static void Reset()
        {
            _pressed.Clear();
        }

        static long _Key(int device, int objectId)
        {
            return ((long)device << 32) | (uint)objectId;
        }
    }

    public struct GamePadState
    {
        GamePadButtons _buttons;

        public GamePadState(GamePadButtons buttons)
        {
            _buttons = buttons;
        }

        public GamePadButtons Buttons
        {
            get { return _buttons; }
        }
    }

    public struct GamePadButtons
    {
        ButtonState _start;

        public GamePadButtons(ButtonState start)
        {
            _start = start;
        }

        public ButtonState Start
        {
            get { return _start; }
        }
    }

    public enum ButtonState
    {
        Released = 0,
        Pressed = 1,
    }
}
