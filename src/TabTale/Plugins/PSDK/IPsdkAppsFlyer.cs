/*
 * AppsFlyer service contract that takes price and currency as strings.
 */
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAppsFlyer : IPsdkService
    {
       void ReportPurchase(string price, string currency);

        IPsdkAppsFlyer GetImplementation();
    }
}
