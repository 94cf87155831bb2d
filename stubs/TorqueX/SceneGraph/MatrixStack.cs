// Stand-in for the Torque X engine: a stack of world matrices used while rendering.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.SceneGraph
{
    /// <summary>
    /// A stack of matrices. An empty stack reads as the identity.
    /// </summary>
    public class MatrixStack
    {
        /// <summary>
        /// The matrix on top, or the identity when the stack is empty.
        /// </summary>
        public Matrix Top
        {
            get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : Matrix.Identity; }
        }

        public int Depth
        {
            get { return _stack.Count; }
        }

        /// <summary>
        /// Pushes a copy of the top matrix.
        /// </summary>
        public void Push()
        {
            _stack.Add(Top);
        }

        /// <summary>
        /// Removes the top matrix; does nothing on an empty stack.
        /// </summary>
        public void Pop()
        {
            if (_stack.Count > 0)
            {
                _stack.RemoveAt(_stack.Count - 1);
            }
        }

        /// <summary>
        /// Replaces the top with matrix * top, so matrix applies first (in the top's local space).
        /// </summary>
        public void MultiplyMatrixLocal(Matrix matrix)
        {
            Matrix result = Matrix.Multiply(matrix, Top);
            if (_stack.Count > 0)
            {
                _stack[_stack.Count - 1] = result;
            }
            else
            {
                _stack.Add(result);
            }
        }

        private List<Matrix> _stack = new List<Matrix>();
    }
}
