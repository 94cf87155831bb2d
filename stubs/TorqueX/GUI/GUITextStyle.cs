// Stand-in for the Torque X engine: the style of a text control.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Style for GUIText: font name, colours indexed by CustomColor, and sizing.
    /// </summary>
    public class GUITextStyle : GUIStyle
    {
        /// <summary>
        /// Name of the font; no font is loaded.
        /// </summary>
        public string FontType
        {
            get { return _fontType; }
            set { _fontType = value; }
        }

        /// <summary>
        /// Text colours, indexed by the CustomColor constants.
        /// </summary>
        public Color[] TextColor
        {
            get { return _textColor; }
        }

        /// <summary>
        /// True if the control takes the size of its text.
        /// </summary>
        public bool SizeToText
        {
            get { return _sizeToText; }
            set { _sizeToText = value; }
        }

        private string _fontType;
        private Color[] _textColor = new Color[CustomColor.Count];
        private bool _sizeToText;
    }
}
