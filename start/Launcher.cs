// The start: runs the game on the engine stand-in, from its first scene (build index 0), driven by an input script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Start
{
    public static class Launcher
    {
        public const string FirstScene = "Boot";

        public static int Main(string[] aArgs)
        {
            string lScript = null;
            int? lSeed = null;
            string lEditorTool = null;
            int lEditorIndex = 0;
            string lDir = Directory.GetCurrentDirectory();
            for (int i = 0; i < aArgs.Length; i++)
            {
                switch (aArgs[i])
                {
                    case "--dir": lDir = aArgs[++i]; break;
                    case "--port": Settings.Port = int.Parse(aArgs[++i]); break;
                    case "--host": Settings.Host = true; break;
                    case "--steam-id": Settings.SteamId = aArgs[++i]; break;
                    case "--netid": Settings.NetId = aArgs[++i]; break;
                    case "--seed": lSeed = int.Parse(aArgs[++i]); break;
                    case "--editor":
                        lEditorTool = aArgs[++i];
                        if (lEditorTool == "delete") lEditorIndex = int.Parse(aArgs[++i]);
                        break;
                    case "--controllers": Settings.Controllers = int.Parse(aArgs[++i]); break;
                    default:
                        // "-lobby_<id>" and other Unity-style arguments are read by the game itself.
                        if (!aArgs[i].StartsWith("-")) lScript = aArgs[i];
                        break;
                }
            }
            if (lEditorTool != null) return EditorRun.Run(lDir, lEditorTool, lEditorIndex);
            TextReader lInput = lScript == null || lScript == "-" ? Console.In : new StreamReader(lScript);
            Start(lDir);
            // A fixed seed for the game's UnityEngine.Random, so that a script plays the same each run.
            if (lSeed != null) UnityEngine.Random.InitState(lSeed.Value);
            RunScript(lInput, Console.Out);
            EngineHost.Shutdown();
            return 0;
        }

        /// <summary>Lays the data files into the game folder, registers the scenes and prefabs and boots scene 0.</summary>
        public static void Start(string aGameDir)
        {
            InstallData(aGameDir);
            EngineHost.DataPath = Path.Combine(aGameDir, "Assets");
            Settings.Apply();
            Scenes.RegisterAll();
            EngineHost.Boot(FirstScene);
        }

        /// <summary>
        /// The event TSV files go beside the Assets folder and the label files into Assets/Resources, where the
        /// game reads them; a file already in the game folder is kept, so a run may bring its own.
        /// </summary>
        public static void InstallData(string aGameDir)
        {
            string lSource = Path.Combine(AppContext.BaseDirectory, "data");
            foreach (string lFile in Directory.GetFiles(lSource, "*", SearchOption.AllDirectories))
            {
                string lRelative = Path.GetRelativePath(lSource, lFile);
                string lTarget = lRelative.StartsWith("LabelsLanguageFiles")
                    ? Path.Combine(aGameDir, "Assets", "Resources", lRelative)
                    : Path.Combine(aGameDir, lRelative);
                Directory.CreateDirectory(Path.GetDirectoryName(lTarget));
                if (!File.Exists(lTarget)) File.Copy(lFile, lTarget);
            }
        }

        /// <summary>Runs the input script's commands; returns at its end, at `quit`, or when the game quits.</summary>
        public static void RunScript(TextReader aInput, TextWriter aOutput)
        {
            string lLine;
            while (!EngineHost.QuitRequested && (lLine = aInput.ReadLine()) != null)
            {
                string[] lParts = lLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (lParts.Length == 0 || lParts[0].StartsWith("#")) continue;
                string lArg = lParts.Length > 1 ? lParts[1].Trim() : string.Empty;
                switch (lParts[0])
                {
                    case "wait": EngineHost.Run(float.Parse(lArg, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), lArg, true)); EngineHost.Step(); EngineHost.Step(); break;
                    case "click": Send(lArg, "OnClick", null, aOutput); break;
                    case "hover": Send(lArg, "OnHover", true, aOutput); break;
                    case "stick": Stick(lArg); break;
                    case "look": Look(aOutput); break;
                    case "quit": return;
                    default: aOutput.WriteLine("unknown command: " + lLine); break;
                }
            }
        }

        // As NGUI's raycast: a click or hover reaches an active object with an enabled collider, and none while
        // NGUI ignores the player's input (the game's input lock); a hover first takes it off the hovered object.
        static void Send(string aName, string aMessage, object aArg, TextWriter aOutput)
        {
            GameObject lTarget = GameObject.Find(aName);
            Collider lCollider = lTarget == null ? null : lTarget.GetComponent<Collider>();
            string lMissed = UICamera.ignoreAllEvents ? "input locked, nothing sent to " : lTarget == null ? "no active object "
                : lCollider == null || !lCollider.enabled ? "no enabled collider on " : null;
            if (lMissed != null)
            {
                aOutput.WriteLine(lMissed + aName);
                return;
            }
            if (aMessage == "OnHover" && UICamera.hoveredObject != null) UICamera.Notify(UICamera.hoveredObject, "OnHover", false);
            UICamera.Notify(lTarget, aMessage, aArg);
            EngineHost.Step();
        }

        /// <summary>"stick X Y": the first pad's stick pushed for one frame (Horizontal X, Vertical Y), then let go.</summary>
        static void Stick(string aArg)
        {
            string[] lXY = aArg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            EngineHost.MoveStick(float.Parse(lXY[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(lXY[1], System.Globalization.CultureInfo.InvariantCulture));
            EngineHost.Step();
            EngineHost.Step();
        }

        /// <summary>Prints the screen: each active label's text and each active sprite's name, by object.</summary>
        public static void Look(TextWriter aOutput)
        {
            aOutput.WriteLine("== look: scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ==");
            foreach (UIWidget lWidget in UnityEngine.Object.FindObjectsOfType<UIWidget>().OrderBy(w => PathOf(w.transform)))
            {
                if (!lWidget.enabled) continue;
                if (lWidget is UILabel lLabel && !string.IsNullOrEmpty(lLabel.text))
                    aOutput.WriteLine("label " + PathOf(lLabel.transform) + ": " + lLabel.text);
                else if (lWidget is UI2DSprite lSprite && lSprite.sprite2D != null)
                    aOutput.WriteLine("sprite " + PathOf(lSprite.transform) + ": " + lSprite.sprite2D.name);
            }
        }

        static string PathOf(Transform aTransform)
        {
            return aTransform.parent == null ? aTransform.name : PathOf(aTransform.parent) + "/" + aTransform.name;
        }
    }
}
