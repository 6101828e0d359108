// The host: loads the scene, then reads commands from standard input, one to a line, and plays
// frames between them.
//   tap X Y          a finger taps the screen at pixel (X, Y)
//   click PATH       presses the Button at PATH, e.g. Canvas/Normal/Panel_Game(Clone)/Panel/btnSign
//   type PATH TEXT   types TEXT into the InputField at PATH
//   wait SECONDS     lets that much game time pass
//   show             prints every active Text under the canvas with its path, then the balls
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap":
                    var xy = rest.Split(' ');
                    Host.Tap(Number(xy[0]), Number(xy[1]));
                    break;
                case "click":
                    Find(rest)?.GetComponent<Button>().onClick.Invoke();
                    Host.Frame();
                    break;
                case "type":
                    var pathText = rest.Split(' ', 2);
                    var field = Find(pathText[0]);
                    if (field != null)
                        field.GetComponent<InputField>().text = pathText.Length > 1 ? pathText[1] : "";
                    Host.Frame();
                    break;
                case "wait":
                    Host.Run(Number(rest));
                    break;
                case "show":
                    Show(Scene.Canvas, "Canvas");
                    foreach (var ball in GameCtrl.Instance.AllSphere)
                        Console.WriteLine("Ball " + ball.GetComponent<SphereCtrl>().Lv + " at " + ball.transform.position);
                    if (GameCtrl.Instance.MoveSphere != null)
                        Console.WriteLine("Held ball " + GameCtrl.Instance.MoveSphere.GetComponent<SphereCtrl>().Lv + " at " + GameCtrl.Instance.MoveSphere.transform.position);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Transform Find(string path)
    {
        var found = path.StartsWith("Canvas/") ? Scene.Canvas.Find(path.Substring("Canvas/".Length)) : null;
        if (found == null)
            Console.WriteLine("No object at " + path);
        return found;
    }

    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        var text = t.GetComponent<Text>();
        if (text != null)
            Console.WriteLine(path + ": " + text.text);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}
