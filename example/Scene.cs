// The game's scene, made in code since Unity scenes are not here: the camera, the event system,
// the canvas with its layers, the pools, GameCtrl with its background objects, and MainMono.
using Jalviro;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Scene
{
    public static Transform Canvas { get; private set; }

    public static void Load()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.orthographicSize = 100;
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        Canvas = new GameObject("Canvas").transform;
        foreach (var layer in new[] { "Normal", "Window", "Tips" })
            new GameObject(layer).transform.SetParent(Canvas);
        new GameObject("UIPool").AddComponent<SpawnPool>().transform.SetParent(Canvas);
        new GameObject("ObjPool").AddComponent<SpawnPool>();

        // Fields are set while the objects are inactive, so Awake sees them, as with a saved scene.
        var game = new GameObject("GameCtrl");
        game.SetActive(false);
        var gameCtrl = game.AddComponent<GameCtrl>();
        gameCtrl.Bg_1 = Child(game, "Bg_1", true, 0).transform;
        gameCtrl.Bg_2 = Child(game, "Bg_2", true, -220).transform;
        gameCtrl.Di = Child(game, "Di", true, -90);
        gameCtrl.Open = Child(game, "Open", false, -90);
        gameCtrl.DiBg = Child(game, "DiBg", false, -90);
        gameCtrl.PassTX = Child(game, "PassTX", false, 0);
        game.SetActive(true);

        var main = new GameObject("MainMono");
        main.SetActive(false);
        main.AddComponent<MainMono>().m_tranCanvas = Canvas;
        main.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name, bool active, float y)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(0, y, 0);
        go.SetActive(active);
        return go;
    }
}
