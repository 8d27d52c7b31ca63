using UnityEngine;

/// <summary>
/// The start: does Unity's part for the Main scene (MainScene.Build), runs frames until the cover
/// page is in play, presses Start and runs on until the Map scene is asked for. The game's Debug
/// output is printed as it runs.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Frame.Reset();
        GameMainController controller = MainScene.Build();

        if (!MainScene.StepUntil(() => GameObject.Find("Button - Start") != null))
        {
            System.Console.WriteLine("example: the cover page did not reach play");
            return 1;
        }
        System.Console.WriteLine("example: the cover page is in play (frame " + Time.frameCount + ")");

        GameObject.Find("Button - Start").SendMessage("OnClick");
        bool mapAsked = MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"));
        System.Console.WriteLine(mapAsked
            ? "example: Start pressed; the Map scene was asked for (frame " + Time.frameCount + ")"
            : "example: Start pressed; the Map scene was not asked for");
        return mapAsked ? 0 : 1;
    }
}
