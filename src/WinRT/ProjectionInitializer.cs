/*
 * At module load, registers this assembly as a projection assembly with ComWrappersSupport.
 */
namespace WinRT
{
    using System.Runtime.CompilerServices;
    static class ProjectionInitializer
    {
        [ModuleInitializer]
        public static void InitalizeProjection()
        {
            ComWrappersSupport.RegisterProjectionAssembly(typeof(ProjectionInitializer).Assembly);
        }
    }

}
