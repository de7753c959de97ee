/*
 * Looks up the registered SingleInstance of type T (null when none is alive).
 */
namespace Renrevel
{
    public static class SingleInstance<T> where T : SingleInstance
    {
        public static T Instance
        {
            get
            {
                SingleInstance instance;
                return SingleInstance.Instances.TryGetValue(typeof(T), out instance) && instance != null ? (T)instance : null;
            }
        }
    }
}
