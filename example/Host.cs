// The host: loads scene 0, runs the frame loop and carries out the console commands of
// ../shared/design.md.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public class Host
    {
        private readonly TextReader _input;
        private readonly TextWriter _output;

        public Host(string gameFolder, TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
            Engine.Reset(gameFolder);
            Engine.Out = output;
            Engine.In = input;
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene(0);
        }

        /// <summary>
        /// Reads commands until the end of input, quit, or Application.Quit.
        /// </summary>
        public void Run()
        {
            string line;
            while (!Engine.QuitRequested && (line = _input.ReadLine()) != null && line.Trim() != "quit")
            {
                Execute(line);
            }
            PlayerPrefs.Save();
        }

        public void Execute(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "":
                    return;
                case "key":
                    var keyArgs = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var keys = keyArgs[0].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToList();
                    Input.Press(keys);
                    Frames(keyArgs.Length > 1 ? Seconds(keyArgs[1]) : Engine.FrameTime);
                    Input.Release();
                    return;
                case "wait":
                    Frames(Seconds(rest));
                    return;
                case "show":
                    Show();
                    return;
                case "click":
                    UI(rest, go => Click(go));
                    return;
                case "hover":
                    UI(rest, go => Handler<IPointerEnterHandler>(go)?.OnPointerEnter(new PointerEventData(EventSystem.current)));
                    return;
                case "leave":
                    UI(rest, go => Handler<IPointerExitHandler>(go)?.OnPointerExit(new PointerEventData(EventSystem.current)));
                    return;
                case "type":
                    var typed = rest.Split(' ', 2);
                    UI(typed[0], go =>
                    {
                        var field = go.GetComponent<InputField>();
                        field.text = typed.Length > 1 ? typed[1] : string.Empty;
                        field.onEndEdit.Invoke(field.text);
                    });
                    return;
                case "select":
                    var chosen = rest.Split(' ');
                    UI(chosen[0], go => go.GetComponent<Dropdown>().value = int.Parse(chosen[1]));
                    return;
                case "toggle":
                    UI(rest, go => go.GetComponent<Toggle>().isOn = !go.GetComponent<Toggle>().isOn);
                    return;
                default:
                    _output.WriteLine("Unknown command: " + words[0]);
                    return;
            }
        }

        private static float Seconds(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static void Frames(float seconds)
        {
            var count = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (var i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// The active object named NAME, or else the one whose Text shows NAME.
        /// </summary>
        public static GameObject Find(string name)
        {
            var active = Engine.SceneObjects(false).ToList();
            return active.FirstOrDefault(go => go.name == name)
                ?? active.FirstOrDefault(go => go.GetComponent<Text>() != null && go.GetComponent<Text>().enabled && go.GetComponent<Text>().text == name);
        }

        /// <summary>
        /// Carries out a pointer event on the named object, then runs a frame.
        /// </summary>
        private void UI(string name, Action<GameObject> action)
        {
            var target = Find(name);
            if (target == null)
            {
                _output.WriteLine("No active object named " + name);
                return;
            }
            Engine.Guard(() => action(target));
            Frames(Engine.FrameTime);
        }

        /// <summary>
        /// The nearest handler of the event on the object or its parents.
        /// </summary>
        private static T Handler<T>(GameObject target) where T : class
        {
            return target.GetComponentsInParent<T>().FirstOrDefault();
        }

        private static void Click(GameObject target)
        {
            var receiver = target.GetComponentsInParent<Component>()
                .FirstOrDefault(c => c is IPointerClickHandler || c is Button || c is IPointerDownHandler)?.gameObject ?? target;
            EventSystem.current?.SetSelectedGameObject(receiver);
            var data = new PointerEventData(EventSystem.current);
            foreach (var handler in receiver.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(data);
            }
            foreach (var handler in receiver.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(data);
            }
            receiver.GetComponent<Button>()?.onClick.Invoke();
        }

        /// <summary>
        /// Prints the screen: the scene, the Screen's size and mode, then what the active objects
        /// show, and the event system's selected object.
        /// </summary>
        public void Show()
        {
            _output.WriteLine("scene " + Engine.SceneIndex + ", screen " + Screen.width + " x " + Screen.height + (Screen.fullScreen ? ", full screen" : ", windowed"));
            foreach (var go in Engine.SceneObjects(false))
            {
                foreach (var component in go.GetComponents<Component>())
                {
                    var shown = component switch
                    {
                        Text text when text.enabled => text.color.Equals(Color.white) ? text.text : text.text + " " + text.color,
                        Image image when image.enabled => image.sprite == null ? "(no sprite)" : image.sprite.name,
                        RawImage raw when raw.enabled => "(raw image) anchor " + raw.GetComponent<RectTransform>().anchorMin,
                        Toggle toggle => toggle.isOn ? "on" : "off",
                        Rigidbody2D body => ((Vector2)body.transform.position).ToString(),
                        VideoPlayer video when video.isPlaying => "playing " + (video.clip != null ? video.clip.name : video.url),
                        SpriteRenderer renderer => ((Vector2)renderer.transform.position) + " " + (renderer.sprite == null ? "(no sprite)" : renderer.sprite.name) + (renderer.material.color.a < 1 ? " dimmed" : string.Empty),
                        Camera camera => camera.transform.position.ToString(),
                        _ => null,
                    };
                    if (shown != null)
                    {
                        _output.WriteLine((component is SpriteRenderer ? PathOf(go.transform) : go.name) + ": " + shown);
                    }
                }
            }
            var events = EventSystem.current;
            if (events != null && events.currentSelectedGameObject != null)
            {
                _output.WriteLine("selected: " + events.currentSelectedGameObject.name);
            }
        }

        /// <summary>
        /// The object's path from its top object, e.g. Room1(Clone)/Top.
        /// </summary>
        private static string PathOf(Transform transform)
        {
            return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
        }
    }
}
