// The device's part: runs the frame loop at 60 frames a second of game time and takes the
// player's commands, one a line: tap NAME, type NAME TEXT, down X Y, drag X Y, up, wait SECONDS,
// hit, screen, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Player
    {
        /// <summary>Starts the game as the engine does: a fresh engine, the first scene, one frame.</summary>
        public static void Launch(string prefsFile, int width = 1080, int height = 1920)
        {
            PlayerPrefs.Open(prefsFile);
            Engine.Reset();
            UnityEngine.Screen.SetResolution(width, height, true);
            GameScenes.Register();
            Engine.LoadSceneNow("Entrance");
            Engine.Run(0.1f);
        }

        /// <summary>Carries out one command; returns what it prints, or null for quit.</summary>
        public static string Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            float Num(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "tap": return Tap(string.Join(" ", words.Skip(1)));
                    case "type": return Type(words[1], string.Join(" ", words.Skip(2)));
                    case "down": Touch(Num(1), Num(2)); TouchController.instance.OnDown(); return "";
                    case "drag": Touch(Num(1), Num(2)); TouchController.instance.OnDrag(); return "";
                    case "up": TouchController.instance.OnUp(); return "";
                    case "wait": Engine.Run(Num(1)); return "";
                    case "hit": return Hit();
                    case "screen": return Screen();
                    case "quit": return null;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                return "usage: tap NAME | type NAME TEXT | down X Y | drag X Y | up | wait SECONDS | hit | screen | quit";
            }
            return "unknown command: " + words[0];
        }

        static void Touch(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        /// <summary>Clicks the active, interactable button or toggle of that name.</summary>
        static string Tap(string name)
        {
            var targets = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy).ToList();
            if (targets.Count == 0) return "no active button named " + name;
            foreach (var go in targets)
            {
                var toggle = go.GetComponent<Toggle>();
                if (toggle != null ? toggle.Click() : go.GetComponent<Button>()?.Click() == true) return "";
            }
            return name + " is not interactable";
        }

        /// <summary>The phone's keyboard: sets the text of the active InputField of that name.</summary>
        static string Type(string name, string text)
        {
            var field = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
            if (field == null) return "no active input field named " + name;
            field.text = text;
            return "";
        }

        /// <summary>An obstacle tagged Enemy touches the balloon, as the physics would report it.</summary>
        static string Hit()
        {
            var balloon = GameManager.instance.player_1.gameObject;
            var obstacle = new GameObject("Obstacle", typeof(CircleCollider2D), typeof(Rigidbody2D)) { tag = "Enemy" };
            obstacle.transform.position = balloon.transform.position;
            Engine.Contact(obstacle, balloon, false);
            UnityEngine.Object.Destroy(obstacle);
            return "";
        }

        /// <summary>The mode, whether a run is on, the camera's height, the balloon, the shield, the time scale, the
        /// themed background, the active panels and the texts on screen.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var game = GameManager.instance;
            sb.AppendLine($"mode: {game.mode}  running: {GameManager.isRunning}  height: {Camera.main.transform.position.y:F1}");
            var balloon = game.player_1.transform.position;
            var shield = TouchController.instance.transform;
            var background = ((Component)Engine.Find(typeof(ThemeSpriteRenderer))).GetComponent<SpriteRenderer>().sprite;
            sb.AppendLine($"balloon: ({balloon.x:F1}, {balloon.y:F1})  shield: ({shield.position.x:F1}, {shield.position.y:F1}) " +
                $"{TouchController.instance.spriteRenderer.sprite?.name} x{shield.localScale.x:F2}  time scale: {Time.timeScale:F2}  background: {background?.name}");
            sb.AppendLine("panels: " + string.Join(", ", Engine.Objects()
                .Where(g => g.activeInHierarchy && (g.name.StartsWith("pnl_") || g.name == "seasonGameIn" || g.name == "subscription"))
                .Select(g => g.name)));
            foreach (var text in Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()))
                if (!string.IsNullOrWhiteSpace(text.text)) sb.AppendLine($"  {text.name}: {text.text.Replace("\n", " ")}");
            return sb.ToString().TrimEnd();
        }
    }
}
