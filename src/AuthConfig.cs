/*
 * Empty hook: calling RegisterOpenAuth changes no configuration at all.
 */
namespace SCRAP_WEB
{
    internal static class AuthConfig
    {
        public static void RegisterOpenAuth()
        {
        }
    }
}
