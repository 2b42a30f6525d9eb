/*
 * Declares an empty static class with no members.
 */
namespace Plugin.Sdk.Extensions.Builder 
{
    public static class IikoContext
    {
    }
}
