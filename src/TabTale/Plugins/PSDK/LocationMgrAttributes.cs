/*
 * Three long constants, 0 to 2, naming location manager attribute states.
 */
namespace TabTale.Plugins.PSDK
{
    public static class LocationMgrAttributes
    {
        public const long LOCATION_MGR_ATTR_NO_SOURCE = 0;
        public const long LOCATION_MGR_ATTR_SOURCE_EXIST = 1;
        public const long LOCATION_MGR_ATTR_PLAYING_MUSIC = 2;
    }
}
