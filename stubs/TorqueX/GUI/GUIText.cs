// Stand-in for the Torque X engine: a control that shows a line of text.
namespace GarageGames.Torque.GUI
{
    public class GUIText : GUIControl
    {
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private string _text;
    }
}
