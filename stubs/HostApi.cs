// Stand-in for the front-office host's plugin API, which no registry serves: only the members that the
// SDK calls. A namespace that a using names and no called member needs holds one empty marker.
using System;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Screens;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        void AddNotificationMessage(string message, string source, TimeSpan timeout);
        void AddErrorMessage(string message, string source, TimeSpan timeout);
        void AddWarningMessage(string message, string source, TimeSpan timeout);
        ITerminal GetHostTerminal();
    }

    public interface INotificationService
    {
        IObservable<IScreen> ScreenChanged { get; }
    }

    public interface IIntegrationService
    {
        string GetConfigsDirectoryPath();
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
        public static INotificationService Notifications { get; set; }
        public static IIntegrationService Integration { get; set; }
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        // Both return null when cancelled.
        ICredentials ShowCheckPermissionPopup(string permissionCode, bool allowCancel);
        string ShowKeyboard(string name, string initialText, bool isMultiline, int maxLength, bool capitalize, bool isPassword);
    }
}

namespace Resto.Front.Api.Data.Common
{
    public interface ITerminal
    {
        Guid Id { get; }
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Screens
{
    public interface IScreen
    {
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }

    public sealed class PublicAPIAttribute : Attribute
    {
    }
}

namespace Resto.Front.Api.Attributes { public static class NamespaceMarker { } }
namespace Resto.Front.Api.Data.Operations { public static class NamespaceMarker { } }
namespace Resto.Front.Api.Data.Orders { public static class NamespaceMarker { } }
namespace Resto.Front.Api.Data.View { public static class NamespaceMarker { } }
