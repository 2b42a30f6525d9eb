using Autofac;

namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// The plugin author's class; the entry point creates it and lets it register its services.
    /// </summary>
    public interface IFrontPlugin
    {
        void Configure(ContainerBuilder builder);
    }
}
