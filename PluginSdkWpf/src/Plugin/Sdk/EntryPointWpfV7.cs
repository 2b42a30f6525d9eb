/*
 * Joins the generic WPF entry point to Resto.Front.Api. The class also implements that API's
 * IFrontPlugin, and its three logging overrides send messages to PluginContext.Log.
 */
using Autofac;
using Resto.Front.Api.Attributes.JetBrains;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;

namespace Plugin.Sdk
{
    [UsedImplicitly]
    public class EntryPointWpfV7<TFrontPlugin, TGeneralConstantsService> :
        EntryPointWpf<TFrontPlugin, TGeneralConstantsService>, Resto.Front.Api.IFrontPlugin
        where TFrontPlugin : Plugin.Sdk.Interfaces.IFrontPlugin, new()
        where TGeneralConstantsService : IGeneralConstantsService
    {
        public override void Info(string msg) => PluginContext.Log.Info(msg);
        public override void Warn(string msg) => PluginContext.Log.Warn(msg);
        /// <summary>
        /// The exception goes to the host log together with the message.
        /// </summary>
        public override void Error(string msg, System.Exception ex) => PluginContext.Log.Error(msg, ex);
    }
}
