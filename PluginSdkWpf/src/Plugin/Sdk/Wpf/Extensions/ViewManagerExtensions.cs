/*
 * Two IViewManager helpers for plugin UI. One asks for the "B_ADM" permission through the
 * check-permission popup. The other opens the on-screen keyboard and falls back to the initial
 * text.
 */
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Operations;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;

namespace Plugin.Sdk.Wpf.Extensions
{
    [PublicAPI]
    public static class ViewManagerExtensions
    {
        /// <summary>
        /// Permission counts as granted only when the popup returns a non-null result; a null
        /// result gives false.
        /// </summary>
        public static bool CheckAdminPermission(this IViewManager viewManager) =>
            viewManager.ShowCheckPermissionPopup("B_ADM", true) != null;

        /// <summary>
        /// A null from ShowKeyboard yields initialText. The result is null only when the caller
        /// passed null as initialText.
        /// </summary>
        public static string FromKeyboard(this IViewManager viewManager, string name, string initialText = "",
            bool isMultiline = true, int maxLength = int.MaxValue, bool capitalize = false, bool isPassword = false) =>
            viewManager.ShowKeyboard(name, initialText, isMultiline, maxLength, capitalize, isPassword) ?? initialText;
    }
}
