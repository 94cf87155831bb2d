// Stand-in for the XNA Framework 3.1: GameComponentCollection, the game's Components list.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    public class GameComponentCollection : Collection<GameComponent>
    {
        /// <summary>
        /// Told of each component added, so the game can initialize late comers.
        /// </summary>
        internal Action<GameComponent> ComponentAdded;

        protected override void InsertItem(int index, GameComponent item)
        {
            base.InsertItem(index, item);

            if (ComponentAdded != null)
                ComponentAdded(item);
        }
    }
}
