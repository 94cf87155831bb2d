// Stand-in for the Torque X engine: the sticks, levers and buttons an input map writes.
using System.Collections.Generic;

namespace GarageGames.Torque.Sim
{
    public class MoveStick
    {
        public float X;
        public float Y;
    }

    public class MoveLever
    {
        public float Value;
    }

    public class MoveButton
    {
        public bool Pushed;
    }

    public class Move
    {
        public List<MoveStick> Sticks = new List<MoveStick> { new MoveStick(), new MoveStick() };
        public List<MoveLever> Levers = new List<MoveLever> { new MoveLever(), new MoveLever() };
        public List<MoveButton> Buttons = new List<MoveButton> { new MoveButton(), new MoveButton() };
    }

    public enum MoveMapTypes
    {
        StickAnalogHorizontal,
        StickAnalogVertical,
        StickDigitalLeft,
        StickDigitalRight,
        StickDigitalUp,
        StickDigitalDown,
        LeverAnalog,
        LeverDigitalUp,
        LeverDigitalDown,
        Button
    }
}
