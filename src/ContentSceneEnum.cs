/// <summary>
/// Lists content scenes, numbered from zero in declaration order.
/// </summary>
public enum ContentSceneEnum
{
	BigMap,
	CameraRoom,
    PaintRoom,
    RaceGame,
    DressRome,
    Hospital,
    BedRoom,
    FeedRoom,
    ShowerRoom
}
