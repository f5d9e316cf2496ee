/*
 * Fixed display texts kept in one place: labels for device network default choices and the
 * save-changes prompt.
 */
namespace LORRIRIA.HeatNetOnline.Browser
{
    public static class Strings
    {
        public const string DeviceNetworkDefaultsAll = "All";
        public const string DeviceNetworkDefaultsDnsGoogle = "DNS (Google)";
        public const string DeviceNetworkDefaultsIP = "IP";
        public const string DeviceNetworkDefaultsSntp = "SNTP";

        public const string SaveChanges = "Save Changes?";
    }
}
