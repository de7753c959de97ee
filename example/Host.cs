// Host side of the engine stand-in: runs frames and turns command lines into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel.Example
{
    public static class Host
    {
        public const int FramesPerCommand = 18;

        public static void Start(string launchData)
        {
            AndroidStandIn.LaunchData = launchData;
            PlayGamesPlatform.StandInRegisterAchievements(Constants.achievement_level.Keys);
            StandIn.SceneBuilder = Scenes.Build;
            Scenes.BuildLaunch();
            Frames(48);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !StandIn.QuitRequested; i++)
            {
                StandIn.RunFrame();
            }
        }

        public static void Execute(string line)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                return;
            }
            try
            {
                switch (a[0])
                {
                    case "frames": Frames(int.Parse(a[1])); return;
                    case "screen": Console.WriteLine(DescribeScreen()); return;
                    case "click": Click(View(a[1]), int.Parse(a[2])); break;
                    case "tap": Touch(int.Parse(a[1]), 1); break;
                    case "hold": Touch(int.Parse(a[1]), 12); break;
                    case "slider": View(a[1]).GetComponentsInChildren<Slider>()[int.Parse(a[2])].value = float.Parse(a[3], CultureInfo.InvariantCulture); break;
                    case "key" when a[1] == "escape": Input.StandInPressKey(KeyCode.Escape); break;
                    case "rotate": Console.WriteLine(Screen.StandInRotate() ? "DEVICE TURNED" : "ORIENTATION LOCKED"); break;
                    case "solve": Solve(a.Length > 1 && a[1] == "step"); break;
                    case "set": Set(a[1], a[2]); return;
                    default: Console.WriteLine("UNKNOWN COMMAND " + a[0]); return;
                }
                Frames(FramesPerCommand);
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException || ex is ArgumentException || ex is InvalidOperationException)
            {
                Console.WriteLine("BAD COMMAND: " + ex.Message);
            }
        }

        private static IView View(string name)
        {
            IView view = UnityEngine.Object.FindObjectsOfType<IView>().FirstOrDefault(v => v.GetType().Name == name);
            if (view == null)
            {
                throw new ArgumentException("no open view " + name);
            }
            return view;
        }

        private static void Click(IView view, int id)
        {
            IButton button = view.GetComponentsInChildren<IButton>().FirstOrDefault(b => b.ButtonID == id);
            if (button == null)
            {
                throw new ArgumentException("no active button " + id + " in " + view.GetType().Name);
            }
            if (button.GetComponent<Button>().IsInteractable())
            {
                button.OnClick();
            }
        }

        private static void Touch(int cell, int heldFrames)
        {
            Vector2 point = Scenes.CellScreenPosition(cell);
            Input.StandInSetPointer(point, true);
            Frames(heldFrames);
            Input.StandInSetPointer(point, false);
        }

        private static void Solve(bool step)
        {
            if (UnityEngine.Object.FindObjectOfType<GameController>() == null)
            {
                throw new InvalidOperationException("no board to solve");
            }
            new NakedSingleSolver(new HiddenSingleSolver(new NakedPairSolver(new HiddenPairSolver(new PointingPairTripleSolver(
                new BoxLineSolver(new NakedTripleSolver(new HiddenTripleSolver(new XWingSolver(new SwordFishSolver(
                new NakedQuadSolver(new HiddenQuadSolver(new JellyFishSolver(new NakedQuintSolver(new HiddenQuintSolver(
                new SquirmBagSolver()))))))))))))))).DoSolve(step);
        }

        private static void Set(string knob, string value)
        {
            switch (knob)
            {
                case "refuse-signin": PlayGamesPlatform.StandInRefuseSignIn = value == "on"; break;
                case "play-services": AndroidStandIn.PlayServicesStatus = int.Parse(value); break;
                case "play-games-version": AndroidStandIn.PlayGamesVersion = int.Parse(value); break;
                case "permission": AndroidPermissionsManager.StandInDeny = value == "deny"; break;
                default: Console.WriteLine("UNKNOWN SETTING " + knob); return;
            }
            Console.WriteLine("SET " + knob + " " + value);
        }

        public static string DescribeScreen()
        {
            var lines = new List<string> { "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " | title " + Scenes.Title.text };
            foreach (IView view in UnityEngine.Object.FindObjectsOfType<IView>())
            {
                var items = new List<string>();
                Describe(view.transform, items);
                if (items.Count > 0)
                {
                    lines.Add(view.GetType().Name + ": " + string.Join(" | ", items));
                }
            }
            if (Grid.Cells[0] != null && UnityEngine.Object.FindObjectOfType<GameController>() != null)
            {
                lines.Add("board " + Grid.CellsAsString);
            }
            lines.Add("help credits " + Settings.HelpCredits + " | colours " + string.Join(" ", Enumerable.Range(0, 9).Select(i => ColorUtility.ToHtmlStringRGB(Settings.Colors.Get(i)))));
            return string.Join(Environment.NewLine, lines);
        }

        private static void Describe(Transform node, List<string> items)
        {
            if (!node.gameObject.activeSelf)
            {
                return;
            }
            IButton button = node.GetComponent<IButton>();
            if (button != null)
            {
                items.Add("[" + button.ButtonID + "]");
            }
            Text text = node.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                items.Add(text.text);
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Describe(node.GetChild(i), items);
            }
        }
    }
}
