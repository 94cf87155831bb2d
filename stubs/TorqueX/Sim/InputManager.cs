// Stand-in for the Torque X engine: the input devices, named gamepad0..gamepad3 and keyboard.
namespace GarageGames.Torque.Sim
{
    public class InputManager
    {
        public const int KeyboardDevice = 4;
        private static readonly InputManager _instance = new InputManager();

        public static InputManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The device number of a device name, or -1 for an unknown name.
        /// </summary>
        public int FindDevice(string name)
        {
            if (name == "keyboard")
                return KeyboardDevice;
            for (int i = 0; i < 4; i++)
            {
                if (name == "gamepad" + i)
                    return i;
            }
            return -1;
        }
    }
}
