/*
 * Holds one process-wide Unity container. Setup must run once before Instance is read, and a
 * second Setup throws until Clear resets the holder. Clear does nothing when no container is set.
 * ViewModelBase reads Instance in its constructor, so view models can only be built after Setup.
 */
using Unity;

namespace RalraTix.Infrastructure
{
    public static class UnityResolver
    {
        private static IUnityContainer _container;

        public static bool IsSetup { get; private set; }

        public static IUnityContainer Instance
        {
            get
            {
                if (IsSetup == false)
                {
                    throw new System.Exception("Container not set");
                }
                return _container;
            }
        }

        public static void Setup(IUnityContainer container)
        {
            if (IsSetup)
            {
                throw new System.Exception("Container is already set");
            }
            _container = container;
            IsSetup = true;
        }

        public static void Clear()
        {
            if (IsSetup == false)
            {
                return;
            }

            _container = null;
            IsSetup = false;
        }
    }
}
