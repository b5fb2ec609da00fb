// The start: does the engine's part and no more. It makes the GameApplication object, whose Awake
// starts the application, runs a few frames, and quits, which stops it.
using Assets.Scripts;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        GameObject application = new GameObject("GameApplication");
        application.AddComponent<GameApplication>();

        for (int i = 0; i < 3; i++)
        {
            EngineHost.Frame(1f / 30f);
        }

        Application.Quit();
    }
}
