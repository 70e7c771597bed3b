// The host's commands (see DESIGN.md): click, touch, key, wait, background and show, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Runs script commands one per line against the built scene. Every command except wait and
    /// show advances the engine by exactly one frame, and results are written to output.
    /// </summary>
    public sealed class Session
    {
        readonly Scene scene;
        readonly TextWriter output;

        /// <summary>
        /// Running one frame here lets the scene's start-up code run before the first command
        /// arrives.
        /// </summary>
        public Session(Scene scene, TextWriter output)
        {
            this.scene = scene;
            this.output = output;
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        /// <summary>
        /// Blank lines and lines starting with # are ignored. Every other line is echoed with "&gt;
        /// " and split at its first space. For example, "touch 0 began 10 20" gives the command
        /// touch and the rest "0 began 10 20".
        /// </summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            output.WriteLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "click": Click(rest); break;
                case "touch": Touch(rest.Split(' ')); break;
                // Key names are parsed case-sensitively, so "Escape" works but "escape" throws.
                case "key": EngineLoop.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest)); EngineLoop.Run(EngineLoop.FrameTime); break;
                case "wait": EngineLoop.Run(Number(rest)); break;
                case "background": EngineLoop.Background(Number(rest)); EngineLoop.Run(EngineLoop.FrameTime); break;
                case "show": output.Write(Show()); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        /// <summary>
        /// Parsing with the invariant culture means "0.5" is read the same way under any system
        /// locale.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>
        /// The arguments are touch id, phase, x and y, in that order. The phase name is matched
        /// case-insensitively, so "began" works.
        /// </summary>
        void Touch(string[] args)
        {
            TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), args[1], true);
            EngineLoop.Touch(int.Parse(args[0]), phase, Number(args[2]), Number(args[3]));
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        /// <summary>Presses the button wired to Type.Method, as NGUI's click would call it.</summary>
        void Click(string target)
        {
            // Only the first space splits, so any argument after "Type.Method" keeps its inner
            // spaces.
            string[] parts = target.Split(new[] { ' ' }, 2);
            string[] name = parts[0].Split('.');
            // The type name is looked up in GameManager's assembly exactly as written.
            Type type = typeof(GameManager).Assembly.GetType(name[0]);
            Component component = type == null ? null : Find(type);
            if (component == null) { output.WriteLine("no " + name[0] + " in the scene"); return; }
            // At most one argument is supported, and only methods with a matching parameter count
            // are considered.
            int args = parts.Length > 1 ? 1 : 0;
            MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public), m => m.Name == name[1] && m.GetParameters().Length == args);
            if (method == null) { output.WriteLine("no public " + name[0] + "." + name[1] + " with " + args + " argument(s)"); return; }
            // A literal "" in the script stands for the empty string.
            string arg = args == 0 ? null : parts[1] == "\"\"" ? string.Empty : parts[1];
            // Text typed into an input field shows on its label before the field submits it.
            if (arg != null && scene.Inputs.TryGetValue(name[0] + "." + name[1], out UILabel input)) input.text = arg;
            object[] values = args == 0 ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
            // An exception thrown by the invoked method is logged with its inner exception, and
            // the frame still runs afterwards.
            try { method.Invoke(component, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        /// <summary>
        /// Enums are matched by name, case-sensitively. Every other type goes through ChangeType
        /// with the invariant culture.
        /// </summary>
        static object Convert(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Matches the exact type only, not subclasses, and skips objects that belong to prefabs.
        /// An active instance wins at once; otherwise the first inactive one found is used, or null
        /// if there is none.
        /// </summary>
        Component Find(Type type)
        {
            Component found = null;
            foreach (Component c in Resources.FindObjectsOfTypeAll<Component>())
            {
                if (c.GetType() != type || scene.InPrefabs(c.gameObject)) continue;
                if (c.gameObject.activeInHierarchy) return c;
                if (found == null) found = c;
            }
            return found;
        }

        /// <summary>The screen as text: the game state, what is heard, then each visible label, sprite (with its turn) and slider.</summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            // The header line comes first and is always present.
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "state {0}, time scale {1}, quality {2}, ambient {3}, UI camera {4}",
                GameManager.gameState, Time.timeScale, QualitySettings.GetQualityLevel(), RenderSettings.ambientLight, scene.UICamera.enabled ? "on" : "off"));
            // FindObjectsOfType skips inactive sources. The scene's Music source is labelled
            // "music" and every other playing source "sound".
            foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
                if (source.isPlaying && source.clip != null) text.AppendLine((source == scene.Music ? "music  " : "sound  ") + source.clip.name);
            // The world summary is left out while the game is in StandBy.
            if (GameManager.gameState != GameState.StandBy) text.Append(World());
            foreach (Car car in GameResetSystem.cars)
            {
                // Unity's bool test also skips cars that have been destroyed but are still in the
                // list.
                if (!car) continue;
                Vector3 p = car.transform.position;
                Rigidbody body = car.GetComponent<Rigidbody>();
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "car    {0}{1} at ({2:0}, {3:0}) heading {4:0}, speed {5:0}, hp {6}/{7}, level {8}",
                    PlayerManageSystem.GetPlayerInfo(car.id)?.name, car.isAI ? "" : " (you)", p.x, p.z, car.transform.eulerAngles.y,
                    body.velocity.magnitude, car.nowHp, car.maxHp, car.nowLv));
            }
            // Walks every root object, including inactive ones, and lets Widgets decide what is
            // visible.
            List<string> lines = new List<string>();
            foreach (GameObject root in Resources.FindObjectsOfTypeAll<GameObject>())
                if (root.transform.parent == null) Widgets(root.transform, root.name, lines);
            // Adjacent identical lines collapse into one: three equal lines in a row print once
            // with " (x3)". Equal lines that are not adjacent are printed separately.
            for (int i = 0; i < lines.Count; i++)
            {
                int same = 1;
                while (i + same < lines.Count && lines[i + same] == lines[i]) same++;
                text.AppendLine(same > 1 ? lines[i] + " (x" + same + ")" : lines[i]);
                i += same - 1;
            }
            return text.ToString();
        }

        /// <summary>The world around the match in one line: map sections, plants, clouds, the helicopter, sprays.</summary>
        static string World()
        {
            int shown = 0, built = 0, plants = 0, broken = 0;
            foreach (Map map in Resources.FindObjectsOfTypeAll<Map>())
            {
                // shown counts only active sections, while built counts every section with
                // wasInstantiated set, active or not.
                if (map.gameObject.activeInHierarchy) shown++;
                if (map.wasInstantiated) built++;
            }
            foreach (Plant plant in UnityEngine.Object.FindObjectsOfType<Plant>())
            {
                plants++;
                // A plant counts as broken when its first child is inactive, so each plant needs
                // at least one child.
                if (!plant.transform.GetChild(0).gameObject.activeSelf) broken++;
            }
            Helicopter helicopter = UnityEngine.Object.FindObjectOfType<Helicopter>();
            // The distance is measured from the helicopter to its target.
            string near = helicopter == null ? "" : string.Format(CultureInfo.InvariantCulture, ", helicopter {0:0} from the camera",
                Vector3.Distance(helicopter.transform.position, helicopter.target.position));
            return string.Format("world  {0} map sections shown, {1} built; {2} plants, stones and buildings ({3} broken); {4} clouds{5}; {6} sprays of water\n",
                shown, built, plants, broken, UnityEngine.Object.FindObjectsOfType<Cloud>().Length, near, UnityEngine.Object.FindObjectsOfType<SprayOfWater>().Length);
        }

        /// <summary>As NGUI draws it: a widget's alpha times that of every widget or panel above it.</summary>
        static float FinalAlpha(Transform t)
        {
            // For example, a widget at alpha 0.5 under a panel at 0.5 gives 0.25.
            float alpha = 1f;
            for (; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null) alpha *= rect.alpha;
            }
            return alpha;
        }

        /// <summary>
        /// Skips a whole subtree when its root is inactive, and also the UI camera's parent while
        /// that camera is disabled. Paths grow by "/" + child name.
        /// </summary>
        void Widgets(Transform t, string path, List<string> lines)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf || go.transform == scene.UICamera.transform.parent && !scene.UICamera.enabled) return;
            foreach (Component c in go.GetComponents<Component>())
            {
                // Only UIRect components get an alpha. Labels and sprites at alpha 0.01 or below,
                // or with empty text or sprite name, are left out.
                float alpha = c is UIRect ? FinalAlpha(t) : 1f;
                // For sprites, extras appear only when they differ from the default: fill below 1,
                // alpha below 1, a z angle that rounds to something other than a multiple of 360
                // (359.7 rounds to 360 and is omitted), and any colour channel below 1.
                if (c is UILabel label && alpha > 0.01f && label.text.Length > 0) lines.Add("label  " + path + " = " + label.text);
                else if (c is UISprite sprite && alpha > 0.01f && sprite.spriteName.Length > 0)
                    lines.Add("sprite " + path + " = " + sprite.spriteName
                        + (sprite.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " ({0:0.00} filled)", sprite.fillAmount) : "")
                        + (alpha < 1f ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", alpha) : "")
                        + (Math.Round(t.eulerAngles.z) % 360 != 0 ? string.Format(CultureInfo.InvariantCulture, " (angle {0:0})", t.eulerAngles.z) : "")
                        + (sprite.color.r < 1f || sprite.color.g < 1f || sprite.color.b < 1f
                            ? string.Format(CultureInfo.InvariantCulture, " (tint {0:0.00} {1:0.00} {2:0.00})", sprite.color.r, sprite.color.g, sprite.color.b) : ""));
                else if (c is UISlider slider) lines.Add(string.Format(CultureInfo.InvariantCulture, "slider {0} = {1:0.00}", path, slider.value));
            }
            for (int i = 0; i < t.childCount; i++) Widgets(t.GetChild(i), path + "/" + t.GetChild(i).name, lines);
        }
    }
}
