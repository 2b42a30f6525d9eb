/*
 * Runs the entry points end to end, with the test class itself as the host. The constructor
 * installs the instance as every PluginContext service. It also resets the static
 * TestPlugin.Configuring and TestConstants.Dsn, which outlive the per-test instances that xunit
 * creates. Log lines, notifications and popups are recorded as text in _log, and the tests compare
 * that text. Screen changes go through _screens, and the state file lives in a fresh temp
 * directory per instance. LoggerCatcher is a [Precreation] class of this assembly, and its static
 * field hands the tests the container's ILogger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using Plugin.Sdk;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Extensions;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Wpf.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Screens;
using Resto.Front.Api.UI;
using Serilog;
using Xunit;
using ICredentials = Resto.Front.Api.Data.Security.ICredentials;

// The tests share PluginContext and the Sentry SDK.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Plays the host: sets PluginContext and records what reaches it.
    public class PluginTests : ILog, IOperationService, INotificationService, IIntegrationService, ITerminal, IViewManager, ICredentials
    {
        private readonly List<string> _log = new List<string>();
        private readonly Subject<IScreen> _screens = new Subject<IScreen>();
        /// <summary>
        /// A new directory per test keeps one test's state file away from the others.
        /// </summary>
        private string _configsDirectory = Directory.CreateTempSubdirectory().FullName;
        private ICredentials _credentials;
        private string _typed;

        public PluginTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
            // Reset here, so a throwing Configuring or a set DSN from one test cannot leak into
            // the next.
            TestPlugin.Configuring = null;
            TestConstants.Dsn = "";
        }

        private string StateFile => Path.Combine(_configsDirectory, "plugin_state.xml");

        [Fact]
        public void EntryPointStartsThePluginAndDisposeStopsIt()
        {
            var configured = false;
            // Build callbacks fire during Build, so configured proves that Configure ran and the
            // container was built.
            TestPlugin.Configuring = builder => builder.RegisterBuildCallback(_ => configured = true);

            var entryPoint = new EntryPointV7<TestPlugin, TestConstants>();

            Assert.True(configured);
            Assert.Contains("Info Starting plugin TestPlugin", _log);
            // The state file is expected to name LockScreen at startup, before any screen change.
            Assert.Contains("LockScreen", File.ReadAllText(StateFile));
            entryPoint.Dispose();
            // A change after Dispose must not rewrite the file, so it still names LockScreen.
            _screens.OnNext(new OrderScreen());
            Assert.Contains("LockScreen", File.ReadAllText(StateFile));
            Assert.Contains("Info Stopped plugin TestPlugin", _log);
        }

        [Fact]
        public void WpfEntryPointStartsThePlugin()
        {
            using (new EntryPointWpfV7<TestPlugin, TestConstants>())
            {
                Assert.Contains("Info Starting plugin TestPlugin", _log);
                Assert.Contains("LockScreen", File.ReadAllText(StateFile));
            }
        }

        [Fact]
        public void LoggerWritesToTheHostLogByLevel()
        {
            using (new EntryPointV7<TestPlugin, TestConstants>())
            {
                // Drops the startup lines so that only these four writes are compared.
                _log.Clear();
                LoggerCatcher.Logger.Information("told");
                LoggerCatcher.Logger.Warning("warned");
                LoggerCatcher.Logger.Error("failed");
                LoggerCatcher.Logger.Error(new InvalidOperationException("boom"), "crashed");
                // Each Serilog level maps to the matching host method; an exception goes to
                // Error(message, exception), which adds "[boom]".
                Assert.Equal(new[] { "Info told", "Warn warned", "Error failed", "Error crashed [boom]" }, _log);
            }
        }

        [Fact]
        public async Task ErrorsReachSentryWithEnvironmentReleaseAndTags()
        {
            // Binding port 0 makes the OS pick a free port, which is released for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The DSN points the Sentry SDK at the local listener; it is set before the entry
            // point because the constants are read at startup.
            TestConstants.Dsn = $"http://key@127.0.0.1:{port}/1";
            using (var listener = new HttpListener { Prefixes = { $"http://127.0.0.1:{port}/" } })
            {
                listener.Start();
                // The listener waits before the entry point starts, so the first request is
                // caught.
                var received = listener.GetContextAsync();
                using (new EntryPointV7<TestPlugin, TestConstants>())
                {
                    LoggerCatcher.Logger.Information("sentry-test-breadcrumb");
                    // Only one request is read, so the Information line is expected to arrive
                    // inside the error event as a breadcrumb.
                    LoggerCatcher.Logger.Error("sentry-test-error");
                }

                // WaitAsync throws a TimeoutException if nothing arrives within 30 s.
                var request = (await received.WaitAsync(TimeSpan.FromSeconds(30))).Request;
                // The request body may be gzip-compressed, so it is decompressed when the header
                // says so.
                var body = request.Headers["Content-Encoding"] == "gzip" ? new GZipStream(request.InputStream, CompressionMode.Decompress) : request.InputStream;
                var text = new StreamReader(body).ReadToEnd();
                // "Staging" is expected as "staging" (trimmed and lower-cased). The plugin,
                // terminal_id and terminal_name tags come from the startup tags and the host
                // terminal.
                Assert.All(new[] { "sentry-test-error", "sentry-test-breadcrumb", "\"environment\":\"staging\"", "\"release\":\"test@1.2.3\"",
                    "\"plugin\":\"TestPlugin\"", $"\"terminal_id\":\"{Id}\"", "\"terminal_name\":\"Till 1\"" }, expected => Assert.Contains(expected, text));
            }
        }

        [Fact]
        public void ScreenChangesLeaveTheLastScreenInAnXmlFile()
        {
            using (new EntryPointV7<TestPlugin, TestConstants>())
            {
                _screens.OnNext(new OrderScreen());
                _screens.OnNext(new PaymentScreen());
            }

            // Read after disposal; the last of several changes is the one kept.
            Assert.Equal("PaymentScreen", XDocument.Load(StateFile).Root.Element("CurrentScreen").Value);
        }

        [Fact]
        public void HostMessagesComeFromPluginV7ForFiveSecondsUnlessTold()
        {
            // The short overloads are expected to use source "Plugin V7" and a 5 s timeout; an
            // explicit timeout (9 s) replaces it.
            PluginContext.Operations.AddNotificationMessage("hi");
            PluginContext.Operations.AddErrorMessage("oops");
            PluginContext.Operations.AddWarningMessage("careful", TimeSpan.FromSeconds(9));

            Assert.Equal(new[] { "Note hi Plugin V7 5", "Error! oops Plugin V7 5", "Warning! careful Plugin V7 9" }, _log);
        }

        [Fact]
        public void AdminPermissionNeedsCredentialsForBAdm()
        {
            // Each check is expected to show a B_ADM popup; credentials give true, and a null
            // (cancelled) popup gives false.
            _credentials = this;
            Assert.True(this.CheckAdminPermission());
            _credentials = null;
            Assert.False(this.CheckAdminPermission());
            Assert.Equal(new[] { "Popup B_ADM", "Popup B_ADM" }, _log);
        }

        [Fact]
        public void KeyboardReturnsTheTypedTextOrTheInitialText()
        {
            _typed = "typed";
            Assert.Equal("typed", this.FromKeyboard("Comment", "initial"));
            // A null from the keyboard (cancelled) is expected to fall back to the initial text.
            _typed = null;
            Assert.Equal("initial", this.FromKeyboard("Comment", "initial"));
        }

        [Fact]
        public void FailuresAreLoggedAsErrors()
        {
            // Saving into a directory that does not exist must fail. The failure is expected to be
            // logged as an Error ending in the bracketed exception message, while Dispose still
            // returns.
            _configsDirectory = Path.Combine(_configsDirectory, "missing");
            new EntryPointV7<TestPlugin, TestConstants>().Dispose();
            Assert.Contains(_log, line => line.StartsWith("Error Fail save plugin state") && line.EndsWith("]"));

            // A throw in Configure is expected to be logged and then to escape the constructor.
            TestPlugin.Configuring = _ => throw new InvalidOperationException("bad plugin");
            Assert.Throws<InvalidOperationException>(() => new EntryPointV7<TestPlugin, TestConstants>());
            Assert.Contains("Error Plugin TestPlugin failed to start [bad plugin]", _log);
        }

        public IObservable<IScreen> ScreenChanged => _screens;
        public Guid Id { get; } = Guid.NewGuid();
        public string Name => "Till 1";
        public ITerminal GetHostTerminal() => this;
        public string GetConfigsDirectoryPath() => _configsDirectory;
        void ILog.Info(string message) => _log.Add($"Info {message}");
        void ILog.Warn(string message) => _log.Add($"Warn {message}");
        void ILog.Error(string message) => _log.Add($"Error {message}");
        void ILog.Error(string message, Exception exception) => _log.Add($"Error {message} [{exception.Message}]");
        void IOperationService.AddNotificationMessage(string message, string source, TimeSpan timeout) => _log.Add($"Note {message} {source} {timeout.TotalSeconds}");
        void IOperationService.AddErrorMessage(string message, string source, TimeSpan timeout) => _log.Add($"Error! {message} {source} {timeout.TotalSeconds}");
        void IOperationService.AddWarningMessage(string message, string source, TimeSpan timeout) => _log.Add($"Warning! {message} {source} {timeout.TotalSeconds}");

        public ICredentials ShowCheckPermissionPopup(string permissionCode, bool allowCancel)
        {
            _log.Add($"Popup {permissionCode}");
            return _credentials;
        }

        /// <summary>
        /// Returns _typed whatever the arguments are.
        /// </summary>
        public string ShowKeyboard(string name, string initialText, bool isMultiline, int maxLength, bool capitalize, bool isPassword) => _typed;
    }

    public class TestPlugin : Plugin.Sdk.Interfaces.IFrontPlugin
    {
        /// <summary>
        /// Static, because the entry point creates TestPlugin itself through new().
        /// </summary>
        public static Action<ContainerBuilder> Configuring;

        public void Configure(ContainerBuilder builder) => Configuring?.Invoke(builder);
    }

    public class TestConstants : IGeneralConstantsService
    {
        /// <summary>
        /// Static, because the container creates TestConstants itself.
        /// </summary>
        public static string Dsn = "";

        public string SentryDsn => Dsn;
        public string ReleaseType => "Staging";
        public string ReleaseVersion => "test@1.2.3";
    }

    // Created from the plugin's assembly.
    [Precreation]
    public class LoggerCatcher
    {
        /// <summary>
        /// Static, so the tests can reach the instance that the container created.
        /// </summary>
        public static ILogger Logger;

        public LoggerCatcher(ILogger logger) => Logger = logger;
    }

    public class OrderScreen : IScreen { }

    public class PaymentScreen : IScreen { }
}
