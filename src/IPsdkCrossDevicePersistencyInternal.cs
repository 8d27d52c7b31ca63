/// <summary>
/// Declares one parameterless void callback for implementers to provide.
/// </summary>
public interface IPsdkCrossDevicePersistencyInternal
{
    void OnSignedInToGooglePlayServices();
}
