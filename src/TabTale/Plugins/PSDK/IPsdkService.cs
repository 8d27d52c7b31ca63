/*
 * Base contract that the PSDK service interfaces here extend, holding one parameterless start
 * event.
 */
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkService
    {
        void psdkStartedEvent();
    }
}
