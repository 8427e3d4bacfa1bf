// The player: does Unity's part for the game. It makes the start scene's root object with the start
// behaviour, then reads commands on standard input: frames N, click PATH, tap X Y, screen, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static class Program
    {
        private const string StartBehaviour = "DorbeRo.UI.TravelingBlastStartBehaviour";

        public static int Main(string[] args)
        {
            // The game's servers: a local stand-in, whose host the game reads from DORBERO_SERVER_HOST.
            var server = new GameServer.LocalGameServer(System.IO.Path.Combine(Application.persistentDataPath, "server"));
            server.Start();

            MakeStartScene();

            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                switch (words[0])
                {
                    case "frames":
                        int n = words.Length > 1 ? int.Parse(words[1]) : 1;
                        for (int i = 0; i < n && !Application.QuitRequested; i++) FrameLoop.Step();
                        break;
                    case "click":
                        Click(line.Substring(line.IndexOf("click") + 5).Trim());
                        break;
                    case "tap":
                        // The press shows on the next frame, the release on the one after.
                        Input.Tap(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                        for (int i = 0; i < 2 && !Application.QuitRequested; i++) FrameLoop.Step();
                        break;
                    case "screen":
                        foreach (var r in GameObject.Roots.ToList()) Print(r, 0);
                        break;
                    case "quit":
                        Quit();
                        return 0;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        break;
                }
            }
            Quit();
            return 0;
        }

        /// <summary>The start scene: its root object with the start behaviour and what the game reads from it; a test
        /// may dress the root with scene components of its own before the start behaviour wakes.</summary>
        public static GameObject MakeStartScene(Action<GameObject> dress = null)
        {
            var game = Assembly.Load("DorbeRo");
            var root = new GameObject("Start");
            var start = game.GetType(StartBehaviour);
            var layers = new System.Collections.Generic.List<Canvas>();
            // The scene's main camera, sized to show the whole board: the field's columns fill the screen's width.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.SetParent(root.transform, false);
            camera.orthographicSize = BoardViewSize;
            // What the start behaviour reads from its own object: the UI layers (a canvas a
            // layer, as the scene sets them: rendered by the UI camera), the tick and the application behaviours.
            foreach (var name in new[] { "DorbeRo.Components.TravelingBlastUILayers", "MVC.Unity.UnityTickBehaviour", "MVC.Unity.UnityApplicationBehaviour" })
            {
                var type = game.GetType(name);
                if (start == null || type == null) continue;
                var component = root.AddComponent(type);
                var canvases = type.BaseType?.BaseType?.GetField("_canvases", BindingFlags.NonPublic | BindingFlags.Instance);
                if (canvases != null)
                    canvases.SetValue(component, Enum.GetNames(game.GetType("MVC.Unity.UILayer"))
                        .Select(layer => { var canvas = new GameObject(layer); canvas.transform.SetParent(root.transform, false); layers.Add(canvas.AddComponent<Canvas>()); return canvas; }).ToArray());
            }
            // The UI camera is the scene's main camera, as the start flow registers Camera.main.
            foreach (var layer in layers) { layer.renderMode = RenderMode.ScreenSpaceCamera; layer.worldCamera = Camera.main; }
            // The scene's children whose components the game asks the context for: the loading
            // and fade screens, the tutorial camera, the blur, the UI pool, the welcome screen, the event system and the boosters' ability container.
            foreach (var name in new[] { "Traveling.UI.Components.LoadingComponent", "Traveling.UI.Components.FadeComponent",
                "Traveling.UI.Components.TutorialCameraComponent", "Base.UI.Components.BlurComponent",
                "Traveling.UI.Components.UIPoolComponent", "DorbeRo.UI.Components.WelcomeScreenComponent", "UnityEngine.EventSystemWrapper", "Dorbero.UI.Components.AbilityComponent" })
            {
                var type = game.GetType(name);
                if (start == null || type == null) continue;
                var child = new GameObject(type.Name);
                child.transform.SetParent(root.transform, false);
                child.AddComponent(type);
            }
            dress?.Invoke(root);
            if (start != null) root.AddComponent(start);
            else Debug.LogWarning(StartBehaviour + " is not in the build yet: the scene stays empty.");
            return root;

        }

        /// <summary>The field camera's orthographic size that shows the board's full width (Match2's columns of WidthCell world units) on the screen.</summary>
        public static float BoardViewSize => global::Match2.Config.Columns * global::Match2.Config.WidthCell / 2f * Screen.height / Screen.width;

        /// <summary>The player's quit: OnApplicationQuit to every behaviour, then the application's quitting.</summary>
        public static void Quit()
        {
            FrameLoop.SendToAll("OnApplicationQuit");
            Application.RaiseQuitting();
        }

        /// <summary>A pointer press, release and click on the active object whose hierarchy path ends with the given path.</summary>
        public static void Click(string path)
        {
            var target = GameObject.Roots.ToList().SelectMany(r => r.SelfAndDescendants())
                .LastOrDefault(g => g.activeInHierarchy && ("/" + g.transform.Path()).EndsWith("/" + path.TrimStart('/')));
            if (target == null)
            {
                Console.WriteLine("click: no active object at " + path);
                return;
            }
            var data = new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = target } };
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? target;
            data.pointerPress = pressed;
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            FrameLoop.Step();
        }

        /// <summary>The renderer's stand-in: the active hierarchy, with every text shown.</summary>
        private static void Print(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            var texts = go.GetComponents<Component>()
                .Select(c => c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance))
                .Where(p => p != null && p.PropertyType == typeof(string))
                .Select(p => p.GetValue(go.GetComponent(p.DeclaringType)) as string)
                .Where(t => !string.IsNullOrEmpty(t));
            Console.WriteLine(new string(' ', depth * 2) + go.name + string.Concat(texts.Select(t => "  \"" + t + "\"")));
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
        }
    }
}
