/*
 * Runs the example plugin in a console, with one Program object serving as every PluginContext
 * service. Screen changes are pushed into a Subject that ScreenChanged exposes, and every host
 * call ends as a prefixed Console line. ExamplePlugin registers nothing, so only the [Precreation]
 * classes of the SDK and of this assembly are created. ExampleConstants reads its DSN from
 * SENTRY_DSN, which is empty when unset.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using Autofac;
using Plugin.Sdk;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Screens;

namespace Example
{
    // Plays the host: starts the example plugin (--wpf through EntryPointWpfV7), turns each input line
    // that names a screen class into a screen change, and stops the plugin at end of input.
    public class Program : ILog, IOperationService, INotificationService, IIntegrationService, ITerminal
    {
        private readonly Subject<IScreen> _screens = new Subject<IScreen>();
        private string _configsDirectory;

        public static void Main(string[] args)
        {
            // The first argument other than --wpf names the configs directory, so "--wpf C:\cfg"
            // gives C:\cfg and no arguments give the current directory.
            var host = new Program { _configsDirectory = args.FirstOrDefault(arg => arg != "--wpf") ?? Directory.GetCurrentDirectory() };
            // These must all be set before an entry point is constructed, because its constructor
            // reads them.
            PluginContext.Log = host;
            PluginContext.Operations = host;
            PluginContext.Notifications = host;
            PluginContext.Integration = host;

            // The cast gives both branches of the conditional one type.
            using (args.Contains("--wpf")
                ? (IDisposable)new EntryPointWpfV7<ExamplePlugin, ExampleConstants>()
                : new EntryPointV7<ExamplePlugin, ExampleConstants>())
            {
                string line;
                // ReadLine returns null at the end of input, which leaves the using block and
                // disposes the entry point.
                while ((line = Console.ReadLine()) != null)
                {
                    // Names resolve in this assembly's Example namespace, so "OrderScreen" gives
                    // Example.OrderScreen. Unknown names give null, and names that are not screens
                    // are skipped.
                    var screen = Type.GetType($"Example.{line.Trim()}");
                    if (screen != null && typeof(IScreen).IsAssignableFrom(screen))
                    {
                        // Subscribers run synchronously before the next line is read.
                        host._screens.OnNext((IScreen)Activator.CreateInstance(screen));
                    }
                }
            }
        }

        public IObservable<IScreen> ScreenChanged => _screens;
        public Guid Id { get; } = Guid.NewGuid();
        public string Name => Environment.MachineName;
        public ITerminal GetHostTerminal() => this;
        public string GetConfigsDirectoryPath() => _configsDirectory;

        public void Info(string message) => Console.WriteLine($"INFO  {message}");
        public void Warn(string message) => Console.WriteLine($"WARN  {message}");
        public void Error(string message) => Console.WriteLine($"ERROR {message}");
        /// <summary>
        /// Only the exception's type name is printed, not its message.
        /// </summary>
        public void Error(string message, Exception exception) => Error($"{message} ({exception.GetType().Name})");
        public void AddNotificationMessage(string message, string source, TimeSpan timeout) => Info($"{source}: {message} ({timeout.TotalSeconds} s)");
        public void AddErrorMessage(string message, string source, TimeSpan timeout) => Error($"{source}: {message} ({timeout.TotalSeconds} s)");
        public void AddWarningMessage(string message, string source, TimeSpan timeout) => Warn($"{source}: {message} ({timeout.TotalSeconds} s)");
    }

    public class ExamplePlugin : Plugin.Sdk.Interfaces.IFrontPlugin
    {
        public void Configure(ContainerBuilder builder)
        {
        }
    }

    public class ExampleConstants : IGeneralConstantsService
    {
        /// <summary>
        /// An unset variable gives an empty DSN, which sends no error reports.
        /// </summary>
        public string SentryDsn => Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "";
        public string ReleaseType => "Example";
        public string ReleaseVersion => "example@1.0.0";
    }

    public class OrderScreen : IScreen { }

    public class PaymentScreen : IScreen { }
}
