// Stand-in for the phone's screen and touch input: a typed console that drives the frames and
// turns commands into taps, swipes and keys (see README, "Console").
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStub
{
    public static partial class Engine
    {
        /// <summary>
        /// Runs commands, one a line, until quit, Application.Quit or the end of input.
        /// </summary>
        public static void RunConsole(TextReader input, TextWriter output)
        {
            Out = output;
            string line;
            while (!s_QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                output.WriteLine("> " + line);
                try
                {
                    Execute(line);
                }
                catch (FormatException)
                {
                    output.WriteLine("bad arguments: " + line);
                }
            }
            SendAll("OnApplicationQuit");
            output.Flush();
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count && !s_QuitRequested; i++)
            {
                Frame();
            }
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static void Execute(string line)
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(a[0].Length).Trim();
            switch (a[0])
            {
                case "wait":
                    Frames((int)Math.Round(Number(a[1]) / FrameTime));
                    break;
                case "frames":
                    Frames((int)Number(a[1]));
                    break;
                case "screen":
                    Transform canvas = Canvas();
                    if (canvas != null)
                    {
                        foreach (Transform child in canvas.m_Children)
                        {
                            Print(child, 0, true);
                        }
                    }
                    break;
                case "world":
                    foreach (GameObject root in s_Roots.ToArray())
                    {
                        if (root.GetComponent<Camera>() == null || root.transform.Find("Canvas") == null)
                        {
                            Print(root.transform, 0, false);
                        }
                    }
                    break;
                case "click":
                    Pointer(rest, null);
                    break;
                case "drag":
                    Pointer(rest.Substring(0, rest.LastIndexOf(' ')), a[a.Length - 1]);
                    break;
                case "mouse":
                    Input.Mouse(a[1] == "down" ? true : a[1] == "up" ? false : (bool?)null, a.Length > 3 ? Number(a[2]) : Input.mousePosition.x, a.Length > 3 ? Number(a[3]) : Input.mousePosition.y);
                    break;
                case "touch":
                    if (a[1] == "end")
                    {
                        Input.TouchEnd();
                    }
                    else
                    {
                        Input.TouchAt(Number(a[1]), Number(a[2]));
                    }
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    Frame();
                    break;
                case "focus":
                    SendAll("OnApplicationFocus", a[1] == "on");
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Out.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }

        static Transform Canvas()
        {
            foreach (Component c in s_Components)
            {
                if (c is Canvas && !c.m_Destroyed && c.gameObject.activeInHierarchy)
                {
                    return c.transform;
                }
            }
            return null;
        }

        static void Print(Transform t, int depth, bool ui)
        {
            if (!t.gameObject.m_ActiveSelf)
            {
                return;
            }
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            if (!ui)
            {
                line.Append(' ').Append(t.position);
                if (t.localScale != Vector3.one)
                {
                    line.Append(" scale ").Append(t.localScale);
                }
            }
            else if (t.localPosition != Vector3.zero)
            {
                line.Append(" @").Append((Vector2)t.localPosition);
            }
            foreach (Component c in t.gameObject.m_Components)
            {
                if (c is Text)
                {
                    line.Append(" \"").Append(((Text)c).text).Append('"');
                }
                else if (c is TextMesh)
                {
                    line.Append(" \"").Append(((TextMesh)c).text).Append('"');
                }
                else if (c is AudioSource)
                {
                    AudioSource source = (AudioSource)c;
                    line.Append(source.isPlaying ? " [playing" : " [stopped").Append(source.mute ? ", muted]" : "]");
                }
                else if (c is Image)
                {
                    line.Append(" [").Append(((Image)c).sprite == null ? "" : ((Image)c).sprite.name).Append(']');
                }
            }
            Out.WriteLine(line);
            foreach (Transform child in t.m_Children.ToArray())
            {
                Print(child, depth + 1, ui);
            }
        }

        /// <summary>
        /// A tap (down, up, click) or a horizontal swipe (begin, drag, end) on the UI object at a
        /// path under the canvas; each event goes to the nearest object up the hierarchy that
        /// handles it. The frame then runs.
        /// </summary>
        static void Pointer(string path, string dx)
        {
            Transform t = Canvas();
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t == null ? new Transform[0] : t.m_Children.ToArray())
                {
                    if (child.name == part && child.gameObject.m_ActiveSelf)
                    {
                        next = child;
                        break;
                    }
                }
                t = next;
            }
            if (t == null)
            {
                Out.WriteLine("not active: " + path);
                return;
            }
            // Every event carries the screen centre as its position, whichever object is targeted,
            // unlike Unity, where it is the pointer's actual screen position.
            PointerEventData data = new PointerEventData { position = new Vector2(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2) };
            if (dx == null)
            {
                Dispatch<IPointerDownHandler>(t, h => h.OnPointerDown(data));
                Dispatch<IPointerUpHandler>(t, h => h.OnPointerUp(data));
                Dispatch<IPointerClickHandler>(t, h => h.OnPointerClick(data));
            }
            else
            {
                // Begin, drag and end are all sent within one frame with a single move of dx,
                // unlike Unity, where OnDrag calls spread over the frames in which the pointer
                // moves.
                Dispatch<IBeginDragHandler>(t, h => h.OnBeginDrag(data));
                data.position.x += Number(dx);
                Dispatch<IDragHandler>(t, h => h.OnDrag(data));
                Dispatch<IEndDragHandler>(t, h => h.OnEndDrag(data));
            }
            Frame();
        }

        static void Dispatch<T>(Transform t, Action<T> send) where T : class
        {
            for (; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && b != null && b.enabled && t.gameObject.activeInHierarchy)
                    {
                        handled = true;
                        try
                        {
                            send(c as T);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                if (handled)
                {
                    return;
                }
            }
        }
    }
}
