/*
 * Records which front screen is showing by writing a one-field state object to plugin_state.xml in
 * the integration configs directory. The constructor writes LockScreen first. Each ScreenChanged
 * notification then overwrites the same instance and file with the new screen's runtime type name.
 * Failures are logged and never rethrown, so a failed write does not break notification handling.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Text;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Screens;
using Serilog;

namespace Plugin.Sdk.Handlers
{
    [Precreation]
    public sealed class PluginStateHandler
        : IDisposable
    {
        private readonly IDisposable _subscription;
        private readonly ILogger _logger;
        private readonly PluginState _lastState;
        
        public PluginStateHandler(ILogger logger)
        {
            _logger = logger;
            _lastState = new PluginState
            {
                CurrentScreen = "LockScreen"
            };

            _subscription = new CompositeDisposable
            {
                PluginContext.Notifications.ScreenChanged.Subscribe(OnScreenStateChanged),
            };

            // Writing here ensures the file holds LockScreen before any screen change arrives.
            SavePluginState(_lastState);
        }

        public void Dispose()
        {
            _subscription.Dispose();
            GC.SuppressFinalize(this);
        }
        
        private void OnScreenStateChanged(
            IScreen screen)
        {
            try
            {
                // Stores the concrete class name; for example, a screen of class OrderEditScreen
                // is saved as "OrderEditScreen". A null screen throws here, and the catch logs it.
                _lastState.CurrentScreen = screen.GetType().Name;
                SavePluginState(_lastState);
            }
            catch (Exception e)
            {
                _logger.Error("Fail OnScreenChanged: {ErrorMessage}", e.Message);
            }
        }

        private void SavePluginState(PluginState pluginState)
        {
            try
            {
                var savePath = Path.Combine(
                    PluginContext.Integration.GetConfigsDirectoryPath(),
                    "plugin_state.xml");
                
                // The whole file is replaced on each write, so it only ever holds the latest
                // state.
                File.WriteAllText(
                    savePath,
                    pluginState.ToXml(),
                    Encoding.UTF8);

                _logger.Information("State changed to {@PluginState}", pluginState);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Fail save plugin state: {ErrorMessage}", e.Message);
            }
        }
        
        public class PluginState
        {
            public string CurrentScreen { get; set; }
        }
    }
}
