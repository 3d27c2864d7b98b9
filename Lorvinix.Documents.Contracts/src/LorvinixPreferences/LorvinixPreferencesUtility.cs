/*
 * Exposes the service name string for preferences.
 */
namespace Lorvinix.Documents.Contracts.LorvinixPreferences
{
    public static class LorvinixPreferencesUtility
    {
        public static string ServiceName = "Prefs";
    }
}
