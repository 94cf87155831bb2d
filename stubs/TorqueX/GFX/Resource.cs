// Stand-in for the Torque X engine: a handle to a graphics resource that can be released.
namespace GarageGames.Torque.GFX
{
    /// <summary>
    /// Holds a resource made by the ResourceManager until Invalidate releases it.
    /// </summary>
    public class Resource<T> where T : class
    {
        internal Resource(T instance, ResourceManager manager)
        {
            _instance = instance;
            _manager = manager;
        }

        /// <summary>
        /// The resource, or null once invalidated.
        /// </summary>
        public T Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Releases the resource. Calling it again does nothing.
        /// </summary>
        public void Invalidate()
        {
            if (_instance == null)
            {
                return;
            }
            _instance = null;
            _manager._Released();
        }

        private T _instance;
        private ResourceManager _manager;
    }
}
