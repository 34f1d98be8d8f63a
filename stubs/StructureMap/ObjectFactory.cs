// Stand-in for StructureMap's static ObjectFactory (gone since StructureMap 4): hands on to one
// StructureMap 4.7.1 Container.
namespace StructureMap
{
    /// <summary>
    /// The process-wide container of services.
    /// </summary>
    public static class ObjectFactory
    {
        private static readonly IContainer s_container = new Container();

        /// <summary>
        /// Gets the container, to register the services.
        /// </summary>
        public static IContainer Container
        {
            get
            {
                return s_container;
            }
        }

        /// <summary>
        /// Gets the registered instance of a service.
        /// </summary>
        public static T GetInstance<T>()
        {
            return s_container.GetInstance<T>();
        }
    }
}
