/// <summary>
/// Holds two internal version-string constants, one named for Fody and one for ReactiveUI.
/// </summary>
internal class PluginSdkV7Wpf_ProcessedByFody
{
    internal const string FodyVersion = "6.6.4.0";
    internal const string ReactiveUI = "18.4.22.6059";
}
