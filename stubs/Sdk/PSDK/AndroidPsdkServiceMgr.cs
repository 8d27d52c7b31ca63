// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    public class AndroidPsdkServiceMgr : IPsdkServiceManager
    {
        public IPsdkServiceManager GetImplementation()
        {
            return this;
        }
    }
}
