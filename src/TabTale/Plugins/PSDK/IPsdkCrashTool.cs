/*
 * Crash tool service that adds and clears breadcrumb strings.
 */
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkCrashTool : IPsdkService
    {
        void AddBreadCrumb(string crumb);
        void ClearAllBreradCrumbs();
        IPsdkCrashTool GetImplementation();

    }
}
