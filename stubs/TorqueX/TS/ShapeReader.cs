// Stand-in for the Torque X engine: the reader of shape and sequence files (no format is parsed).
using System.IO;

namespace GarageGames.Torque.TS
{
    /// <summary>
    /// Reads shape files and imports sequence files into a shape. The file formats are not
    /// parsed: a shape read is a unit box, and an imported sequence is named after its file.
    /// </summary>
    public class ShapeReader
    {
        public ShapeReader()
        {
        }

        public ShapeReader(Shape shape)
        {
            _shape = shape;
        }

        public Shape ReadShape(Stream stream)
        {
            _Consume(stream);
            _shape = new Shape();
            return _shape;
        }

        /// <summary>
        /// Adds the sequence in the stream to the reader's shape and returns the shape. A file
        /// stream's sequence is named after the file, without folder or extension.
        /// </summary>
        public Shape ImportSequence(Stream stream)
        {
            if (_shape == null)
            {
                _shape = new Shape();
            }

            FileStream file = stream as FileStream;
            string name = file != null ? Path.GetFileNameWithoutExtension(file.Name) : "sequence" + _shape.SequenceCount;
            _Consume(stream);
            _shape._AddSequence(name);
            return _shape;
        }

        private static void _Consume(Stream stream)
        {
            if (stream != null)
            {
                stream.CopyTo(Stream.Null);
            }
        }

        private Shape _shape;
    }
}
