// The engine's part of the start: registers the game's two scenes and its Resources, and builds
// the "Game" scene the way the engine loads one: objects with the project's components, their
// serialized fields filled (each UI field its own object, named after the field; blank
// placeholder sprites), references wired, then activation. No game rule lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds everything by name. Place and Object keep a name-to-object table, so a field, a
    /// layout entry, a label and a button that share a name all resolve to one object.
    /// </summary>
    public static class GameScenes
    {
        /// <summary>
        /// These counts size the shield's protector list, the skin panels and their textures, the
        /// missions, and the theme buttons and sprites. A project class named after each skin or
        /// mission index below them is looked up by name.
        /// </summary>
        public const int ProtectorCount = 15, BalloonCount = 17, MissionCount = 11, ThemeCount = 3;
        /// <summary>
        /// Each code becomes a lang_ button inside the languages panel of the layout, which Buttons
        /// wires to setNewLanguage.
        /// </summary>
        public static readonly string[] Languages = { "EN", "DE", "ES", "FR", "PT", "JP", "CN", "KR", "RU" };

        /// <summary>Which panel each object sits in; anything not listed sits on the canvas.</summary>
        static readonly Dictionary<string, string[]> Layout = new Dictionary<string, string[]>
        {
            ["Canvas"] = new[] { "TopContainer", "pnl_main", "pnl_gameIn", "pnl_gameOver", "pnl_continue", "pnl_challengeGameIn",
                "pnl_challengeSucc", "pnl_challengeFail", "pnl_newYear", "pnl_newYearGameIn", "pnl_nextLevel", "pnl_androidRateUs",
                "seasonGameIn", "pnl_SeasonSuccess", "pnl_season", "subscription", "pnl_balloonSelection", "handAnim" },
            ["TopContainer"] = new[] { "best", "heartCount", "btn_getHeart", "slowToggle" },
            ["pnl_main"] = new[] { "logo", "play", "challenge", "crntChallenceNumber", "season", "seasonImage", "seasonGlow", "seasonNew",
                "btn_newYear", "missions", "rate", "leaderboard", "restore", "removeAds", "input", "setLevel", "themes", "languages", "txt_testGroup" },
            ["pnl_gameIn"] = new[] { "gameInScore", "gameInLevel", "txt_protectBalloon", "flash", "progress" },
            ["pnl_gameOver"] = new[] { "gameOverScore", "gameOverLevel", "attempt" },
            ["pnl_continue"] = new[] { "continueBg", "continueBtn", "contineuHeartbtn", "noThanks", "heart_myCount", "contheartCount",
                "reqHeartForCont", "img_counter", "txt_counter" },
            ["pnl_challengeGameIn"] = new[] { "challenge_progress", "colorfull_start", "colorfull_end", "white_start", "white_end",
                "challengeHome", "challengeBigBaloons" },
            ["pnl_challengeSucc"] = new[] { "nextChallenge", "homeChallenge", "challengeResult" },
            ["pnl_newYear"] = new[] { "playCanvas", "okCanvas", "timetxt" },
            ["playCanvas"] = new[] { "playNewYear" },
            ["okCanvas"] = new[] { "okNewYear" },
            ["pnl_newYearGameIn"] = new[] { "newYear_progress", "colorfull_NYstart", "colorfull_NYend", "white_NYstart", "white_NYend", "newYearHome", "challenge_succ" },
            ["challenge_succ"] = new[] { "homeNewYear" },
            ["seasonGameIn"] = new[] { "seasonHome" },
            ["seasonProgress"] = new[] { "seasonLevel_start", "seasonLevel_end", "scoreSeason" },
            ["pnl_SeasonSuccess"] = new[] { "seasonSuccessBG", "seasonSuccessText", "season_success", "white_endseason_global", "nextSeason" },
            ["pnl_season"] = new[] { "activeSubs", "deactiveSubs", "seasonBest", "seasonAttempt", "spaceBest", "spaceAttempt", "closeSeason",
                "seasonLock", "spcaeLock", "txt_countDown", "hearCount", "img_countDonwBG", "btn_Play", "btn_WatchRewarded" },
            ["activeSubs"] = new[] { "summer", "space" },
            ["deactiveSubs"] = new[] { "buySubscriptionOnMenu" },
            ["pnl_balloonSelection"] = new[] { "tgl_balloon", "tgl_protector", "pnl_Balloon", "pnl_Protector", "txt_explanation",
                "txt_process", "txt_select", "btn_select", "closeSkins", "pnl_mission" },
            ["pnl_Balloon"] = new[] { "content_ballon", "img_bigBaloon", "selectBalloon", "watchAdsForBalloon", "adsRemainingforBalloon",
                "buySubscriptionForBalloon" },
            ["pnl_Protector"] = new[] { "content_protector", "img_bigProtector", "selectProtector", "watchAdsForProtector",
                "adsRemainingForProtector", "buySubscriptionForProtector" },
            ["subscription"] = new[] { "buySubscription", "closeSubscription" },
            ["pnl_androidRateUs"] = new[] { "rateNow" },
            ["themes"] = Enumerable.Range(0, ThemeCount).Select(i => "theme" + i).ToArray(),
            ["languages"] = Languages.Select(code => "lang_" + code).ToArray(),
        };

        /// <summary>Objects that the scene holds switched off until the game shows them.</summary>
        static readonly string[] StartInactive = { "pnl_gameIn", "pnl_gameOver", "pnl_continue", "pnl_challengeGameIn", "pnl_challengeSucc",
            "pnl_challengeFail", "pnl_newYear", "pnl_newYearGameIn", "pnl_nextLevel", "pnl_androidRateUs", "seasonGameIn", "pnl_SeasonSuccess",
            "pnl_season", "subscription", "pnl_balloonSelection", "handAnim", "bestLine", "txt_protectBalloon", "snow",
            "heart_myCount", "seasonProgress", "seasonNew", "seasonSuccessText", "playCanvas", "okCanvas", "pnl_Protector", "challenge_succ", "pop_anim" };

        /// <summary>Keys of the labels that carry a LanguageText, by the panel they sit in.</summary>
        static readonly Dictionary<string, string[]> Labels = new Dictionary<string, string[]>
        {
            ["pnl_main"] = new[] { "endless", "challenges", "best", "Season", "quest" },
            ["pnl_gameOver"] = new[] { "gameOver", "score", "level", "attempt" },
            ["pnl_continue"] = new[] { "continue" },
            ["pnl_challengeFail"] = new[] { "failed" },
            ["pnl_challengeSucc"] = new[] { "completed" },
            ["pnl_androidRateUs"] = new[] { "rateUs", "rateNow" },
            ["pnl_season"] = new[] { "space", "attempts", "successes", "globalStats", "premonly", "impossibleM", "Start" },
            ["pnl_balloonSelection"] = new[] { "balloon", "protector", "specialMis", "newskins" },
            ["subscription"] = new[] { "premium", "freetrial", "thenxprice", "removeallads", "gett" },
            ["txt_protectBalloon"] = new[] { "protect" },
        };

        /// <summary>Labels of buttons, each a child text with a LanguageText.</summary>
        static readonly Dictionary<string, string> ButtonLabels = new Dictionary<string, string>
        {
            ["noThanks"] = "noThanks", ["continueBtn"] = "continued", ["selectBalloon"] = "select", ["selectProtector"] = "select",
            ["watchAdsForBalloon"] = "WatchAds", ["watchAdsForProtector"] = "WatchAds", ["buySubscriptionForBalloon"] = "buySub",
            ["buySubscriptionForProtector"] = "buySub", ["buySubscriptionOnMenu"] = "buySub", ["rate"] = "rateUs",
        };

        /// <summary>
        /// Maps a name to the first object built under it. BuildGame replaces the table on each
        /// build, and later objects with a repeated name stay out of it.
        /// </summary>
        static Dictionary<string, GameObject> named;
        /// <summary>
        /// The default parent for names the layout does not place; Existing also compares against
        /// it to choose between a shared object and a per-parent one.
        /// </summary>
        static GameObject canvas;
        /// <summary>
        /// Tells the project's types from engine types in Fill, and resolves the skin and mission
        /// classes by their names.
        /// </summary>
        static readonly Assembly gameAssembly = typeof(GameManager).Assembly;

        /// <summary>
        /// Player.Launch calls this before loading Entrance. Game is registered as a builder, so
        /// BuildGame runs when that scene loads, not here.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Entrance", () => new GameObject("Entrance", typeof(EntranceScript)));
            Engine.RegisterScene("Game", BuildGame);
            RegisterLevels();
        }

        // ---- Resources ----
        static void RegisterLevels()
        {
            // The bounds are inclusive: NewLevel0 through NewLevel53 make 54 levels, each numbered
            // by its index.
            for (int i = 0; i <= 53; i++) Engine.RegisterAsset("Levels/NewLevel" + i, LevelPrefab("NewLevel" + i, i));
            // New year levels start at 1: NewYear1 to NewYear8.
            for (int i = 1; i <= 8; i++) Engine.RegisterAsset("NewYearLevel/NewYear" + i, LevelPrefab("NewYear" + i, i));
            for (int i = 1; i <= 3; i++)
            {
                // Season and space levels share the numbers 1 to 3 and are registered in pairs.
                Engine.RegisterAsset("SeasonLevels/SeasonLevel" + i, LevelPrefab("SeasonLevel" + i, i));
                Engine.RegisterAsset("SpaceLevels/SpaceLevel" + i, LevelPrefab("SpaceLevel" + i, i));
            }
        }

        /// <summary>A blank level: its number, a LevelBack background (a level is twice its height tall) and a label.</summary>
        public static GameObject LevelPrefab(string name, int number) => Engine.Asset(() =>
        {
            // The background and the label are children of the root, and the Level component holds
            // their renderer and text directly.
            var go = new GameObject(name);
            var level = go.AddComponent<Level>();
            level.number = number;
            var back = new GameObject("LevelBack");
            back.transform.SetParent(go.transform);
            back.transform.localScale = new Vector3(7.5f, 17.845516f, 1);
            level.bg = back.AddComponent<SpriteRenderer>();
            level.bg.sprite = new Sprite { name = "LevelBack" };
            var label = new GameObject("Label");
            label.transform.SetParent(go.transform);
            level.txt_level = label.AddComponent<TextMesh>();
            return go;
        });

        // ---- the Game scene ----
        static void BuildGame()
        {
            // A fresh table per build, so Place never returns objects from an earlier Game scene.
            named = new Dictionary<string, GameObject>();
            // Entered under its layout key Canvas, which ends the parent recursion in Place for
            // every panel.
            canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            named["Canvas"] = canvas;
            // Creates every container up front: the layout keys, the canvas's children and any
            // pnl_ name nested deeper, such as pnl_mission. Place builds missing parents first and
            // returns objects it already has, so repeats are harmless. Lines below index named
            // directly for pnl_season, pnl_newYear, pnl_balloonSelection and pnl_mission.
            foreach (var panel in Layout.Keys.Concat(Layout["Canvas"]).Concat(Layout.Values.SelectMany(v => v).Where(n => n.StartsWith("pnl_")))) Place(panel);

            // Tagged MainCamera and placed 10 units back; its body has no gravity, so it does not
            // fall.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(Rigidbody2D), typeof(CameraController)) { tag = "MainCamera" };
            camera.transform.position = Vector3.back * 10;
            camera.GetComponent<Rigidbody2D>().gravityScale = 0;

            // The managers share one object; Fill later points project-type fields at them through
            // Engine.Find.
            var managers = new GameObject("GameManager", typeof(GameManager), typeof(AnalyticsManager), typeof(GPGSManager),
                typeof(Purchaser), typeof(FacebookController), typeof(LanguageHandler), typeof(ThemeManager), typeof(ScoreHandler),
                typeof(ChallengeManager), typeof(ABTesting));
            var ads = new GameObject("AdManager", typeof(AdManager));
            // AdManager is not in the Fill list below, so this field is set directly.
            ads.GetComponent<AdManager>().subsRevealLevels = new[] { 3, 12 };
            var spawner = new GameObject("LevelSpawner", typeof(LevelSpawner));
            var ui = canvas.AddComponent<UIManager>();
            canvas.AddComponent<IphoneXScaler>();
            managers.AddComponent<ContinueTimer>();
            named["pnl_season"].AddComponent<SeasonTimer>();
            named["pnl_newYear"].AddComponent<NewYearScript>();
            named["pnl_balloonSelection"].AddComponent<SkinToggle>();
            // pnl_mission and hss are set before Fill, which leaves fields that already hold an
            // object alone. Otherwise the scroll snap, an engine component, would be put on a new
            // object named hss.
            var missions = managers.AddComponent<MissionManager>();
            missions.pnl_mission = named["pnl_mission"];
            missions.hss = missions.gameObject.AddComponent<HorizontalScrollSnap>();

            var player = new GameObject("Player", typeof(CircleCollider2D), typeof(MeshRenderer), typeof(PlayerController)) { tag = "Player" };
            // Nothing in the game moves the balloon: it rises with the view, as the shield does.
            player.transform.SetParent(camera.transform, false);
            // Set before Fill for the same reason: the collider stays on the player instead of
            // going onto a new object named coll.
            player.GetComponent<PlayerController>().coll = player.GetComponent<CircleCollider2D>();
            var shield = BuildShield(camera.transform);
            ui.canvasScaler = canvas.GetComponent<CanvasScaler>();
            // The first-level prefabs are numbered 0, and because they are set here, Fill does not
            // replace them with empty objects named after the fields.
            spawner.GetComponent<LevelSpawner>().go_first_short = LevelPrefab("FirstShort", 0);
            spawner.GetComponent<LevelSpawner>().go_first_long = LevelPrefab("FirstLong", 0);
            spawner.GetComponent<LevelSpawner>().go_first_shortSpace = LevelPrefab("FirstShortSpace", 0);
            // A root object registered by name, so a field of that name filled against the canvas
            // resolves to it.
            var confetti = Object("confetti", null);
            for (int i = 0; i < 2; i++) new GameObject("Confetti" + i, typeof(ParticleSystem)).transform.SetParent(confetti.transform);

            Object("bgSeason", null).AddComponent<SpriteRenderer>();
            // Themed art: the background sprite and one themed image.
            var bg = Object("bg", null);
            bg.AddComponent<SpriteRenderer>();
            // Three sprites named theme0 to theme2; Player.Screen prints the name of the sprite
            // shown on this object.
            bg.AddComponent<ThemeSpriteRenderer>().Theme_sp = Sprites("theme", ThemeCount);
            Object("themeImage", canvas.transform).AddComponent<ThemeImage>().Theme_sp = Sprites("theme", ThemeCount);

            // Each component is filled against the canvas, so its object fields go through Place.
            // A field named like a layout entry lands in that panel, and two components naming the
            // same field share one object, created by whichever is filled first.
            foreach (var component in new Object[] { managers.GetComponent<GameManager>(), ui, spawner.GetComponent<LevelSpawner>(), player.GetComponent<PlayerController>(),
                shield.GetComponent<TouchController>(), missions, managers.GetComponent<ChallengeManager>(), managers.GetComponent<ABTesting>(),
                managers.GetComponent<ContinueTimer>(), named["pnl_season"].GetComponent<SeasonTimer>(), named["pnl_newYear"].GetComponent<NewYearScript>(),
                named["pnl_balloonSelection"].GetComponent<SkinToggle>(), managers.GetComponent<ScoreHandler>(), ui.GetComponent<IphoneXScaler>() })
                Fill(component, canvas.transform);

            player.GetComponent<PlayerController>().pop_anim.transform.SetParent(player.transform);
            managers.GetComponent<GameManager>().player_1 = player.GetComponent<PlayerController>();
            // snow and bestLine leave the canvas for the scene root, and the best-line score text
            // from the txts class follows bestLine.
            ui.snow.transform.SetParent(null);
            ui.bestLine.transform.SetParent(null);
            ui.txts.bestLineScore.transform.SetParent(ui.bestLine.transform);
            // One group for both toggles, so turning one on turns the other off. The balloon side
            // starts on, and pnl_Protector is among the objects switched off below.
            var group = named["pnl_balloonSelection"].AddComponent<ToggleGroup>();
            var skins = named["pnl_balloonSelection"].GetComponent<SkinToggle>();
            skins.tgl_balloon.group = skins.tgl_protector.group = group;
            skins.tgl_balloon.isOn = true;

            // content_ballon and content_protector are filled on MissionManager above, so the
            // panels have to be built after Fill.
            BuildSkinPanels("Balloon", BalloonCount, missions.content_ballon);
            BuildSkinPanels("Protector", ProtectorCount, missions.content_protector);
            BuildMissions(missions);
            missions.baloonsNew = Enumerable.Range(0, BalloonCount).Select(i => new Texture2D { name = "balloon" + i }).ToArray();
            missions.protectorNew = Enumerable.Range(0, ProtectorCount).Select(i => new Texture2D { name = "protector" + i }).ToArray();
            // Labels come after Fill so that Place finds the panels and buttons already made; Wire
            // then adds its listeners to those same objects.
            BuildLabels();
            Buttons.Wire(ui);
            // Runs last, so Fill, the labels and the wiring all see active objects. Every name
            // here must already be in named, or the lookup throws.
            foreach (var name in StartInactive) named[name].SetActive(false);
        }

        /// <summary>The shield: one collider, sprite and scale per protector (TouchController.properties).</summary>
        static GameObject BuildShield(Transform camera)
        {
            var shield = new GameObject("Shield", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(TouchController));
            shield.GetComponent<Rigidbody2D>().gravityScale = 0;
            var touch = shield.GetComponent<TouchController>();
            touch.spriteRenderer = shield.GetComponent<SpriteRenderer>();
            touch.trans = shield.transform;
            // One entry per protector. Every third index (2, 5, 8, 11, 14) gets a box collider and
            // the rest get circles. Radius and scale grow by 0.05 per index: protector 4 has
            // radius 0.7 and scale 1.2. All the colliders sit on the shield object itself.
            touch.properties = Enumerable.Range(0, ProtectorCount).Select(i =>
            {
                bool box = i % 3 == 2;
                return new Properties
                {
                    collider = box ? (Collider2D)shield.AddComponent<BoxCollider2D>() : shield.AddComponent<CircleCollider2D>(),
                    isBox = box, isCircle = !box, radius = 0.5f + 0.05f * i, scale = 1 + 0.05f * i,
                    sprite = new Sprite { name = "protector" + i },
                };
            }).ToArray();
            // The first protector's collider starts active.
            touch.activeCollider = touch.properties[0].collider;
            // The shield and its debug markers move with the camera: TouchController works in camera space.
            foreach (var marker in new[] { shield, Object("go_ft", null), Object("go_lt", null), Object("go_or", null) })
                marker.transform.SetParent(camera, false);
            return shield;
        }

        /// <summary>The balloon and protector pickers: a panel per skin with its number and unlock data.</summary>
        static void BuildSkinPanels(string prefix, int count, RectTransform content)
        {
            // The big preview image is made or found by Place in the picker's panel, and one Image
            // on it is shared by every panel of this kind.
            var big = prefix == "Balloon" ? "img_bigBaloon" : "img_bigProtector";
            var bigImage = Place(big).AddComponent<Image>();
            for (int i = 0; i < count; i++)
            {
                // Panels are named with two digits, Balloon00 to Balloon16 or Protector00 to
                // Protector14, and the project class with the same name is added to each.
                var go = Object(prefix + i.ToString("00"), content);
                go.AddComponent<Image>();
                var panel = (MonoBehaviour)go.AddComponent(gameAssembly.GetType(prefix + i.ToString("00")));
                go.AddComponent<Button>();
                // The tuple holds the explanation key, the target total, unlock by ad and unlock
                // by subscription.
                var (explanation, total, withAd, withSubs) = prefix == "Balloon" ? BalloonRule(i) : ProtectorRule(i);
                // Set reads public fields by name, so each skin class must declare no, total,
                // explanation, getWithAd, getWithSubs and a field named after its big image.
                Set(panel, "no", i); Set(panel, "total", total); Set(panel, "explanation", explanation);
                Set(panel, "getWithAd", withAd); Set(panel, "getWithSubs", withSubs); Set(panel, big, bigImage);
                // Filled after Set, so those values are kept. Other object fields become new
                // children of this panel rather than shared canvas objects, because the parent is
                // not the canvas.
                Fill(panel, go.transform);
                ((Text)panel.GetType().GetField("txt_progress").GetValue(panel)).gameObject.AddComponent<LanguageText>();
            }
        }

        static (string, int, bool, bool) BalloonRule(int i)
        {
            // best[0] is never read, because skin 0 returns before the first table lookup.
            int[] best = { 0, 500, 1000, 2000, 4000 }, attempts = { 10, 50, 200, 300 }, played = { 5, 10 };
            if (i == 0) return ("", 0, false, false);
            // Skins 1 to 4 need a best score: skin 3 needs best[3] = 2000.
            if (i <= 4) return ("scoreXPoints", best[i], false, false);
            // Skins 5 to 8 index attempts from 0: skin 6 needs attempts[1] = 50 plays.
            if (i <= 8) return ("playXTimes", attempts[i - 5], false, false);
            // Skins 9 and 10: skin 10 needs played[1] = 10.
            if (i <= 10) return ("playWithXBaloons", played[i - 9], false, false);
            if (i <= 12) return ("premonly", 0, false, true);
            // Skins 11 and 12 are premium only; every skin from 13 up unlocks by ads.
            return ("WatchAds", 0, true, false);
        }

        static (string, int, bool, bool) ProtectorRule(int i)
        {
            int[] challenge = { 1, 4, 5, 7 }, subs = { 2, 3, 9, 13, 14 };
            if (i == 0) return ("", 0, false, false);
            // A challenge protector needs 5 for each place it holds in the table: protector 5 is
            // third, so its total is 15.
            if (challenge.Contains(i)) return ("challengeX", 5 * (Array.IndexOf(challenge, i) + 1), false, false);
            if (subs.Contains(i)) return ("premonly", 0, false, true);
            // The remaining indices, 6, 8, 10, 11 and 12, unlock by ads.
            return ("WatchAds", 0, true, false);
        }

        static void BuildMissions(MissionManager missions)
        {
            for (int i = 0; i < MissionCount; i++)
            {
                var go = Object("Mission" + i.ToString("00"), missions.pnl_mission.transform);
                // Mission00 to Mission10, each its own project class, all cast to MissionRuler.
                var mission = (MissionRuler)go.AddComponent(gameAssembly.GetType("Mission" + i.ToString("00")));
                Fill(mission, go.transform);
                // The index is set after Fill, which does not touch int fields.
                mission.no = i;
            }
        }

        static void BuildLabels()
        {
            // Each key gets a lbl_ child in its panel; gameOver, for example, gives lbl_gameOver
            // under pnl_gameOver.
            foreach (var pair in Labels)
                foreach (var key in pair.Value)
                    Label(Object("lbl_" + key, Place(pair.Key).transform), key);
            // A button label is named after its button but carries the mapped key: rate gets
            // lbl_rate with the key rateUs.
            foreach (var pair in ButtonLabels)
                Label(Object("lbl_" + pair.Key, Place(pair.Key).transform), pair.Value);
        }

        static void Label(GameObject go, string key)
        {
            go.AddComponent<Text>();
            go.AddComponent<LanguageText>().KEY = key;
        }

        // ---- filling serialized fields ----
        /// <summary>The object of this name in its place in the layout (on the canvas if the layout has no place for it).</summary>
        internal static GameObject Place(string name)
        {
            // Returns the first object of that name. Otherwise the parent is resolved first,
            // recursively: okNewYear asks for okCanvas, which asks for pnl_newYear, which stops at
            // Canvas.
            if (named.TryGetValue(name, out var existing)) return existing;
            return Object(name, LayoutParent(name) ?? canvas.transform);
        }

        static Transform LayoutParent(string name)
        {
            // The first panel whose list holds the name; with no match, the default pair has a
            // null key.
            var panel = Layout.FirstOrDefault(p => p.Value.Contains(name)).Key;
            return panel == null ? null : Place(panel).transform;
        }

        static GameObject Object(string name, Transform parent)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the root.
            go.transform.SetParent(parent);
            // Only the first object of a name is recorded; later ones are built, but Place never
            // returns them.
            if (!named.ContainsKey(name)) named[name] = go;
            return go;
        }

        /// <summary>Fills each empty serialized field: the scene's own components are wired to the one
        /// instance; an engine object gets an object of its own, named after the field.</summary>
        static void Fill(object target, Transform parent)
        {
            // Reflection on the runtime type lists its public fields, inherited ones included, and
            // its own non-public ones; private fields declared in base classes are not listed.
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only fields the engine would serialize, public ones or those marked
                // SerializeField, are filled; delegate fields are skipped.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                var value = f.GetValue(target);
                var t = f.FieldType;
                // A field already holding a live object is kept, which is how the fields BuildGame
                // presets survive.
                if (value is Object o && o != null) continue;
                // Branch order matters: project components are found through Engine.Find, never
                // created, because they are checked before the general component case.
                if (t == typeof(Sprite)) f.SetValue(target, new Sprite { name = f.Name });
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == gameAssembly) f.SetValue(target, Engine.Find(t));
                else if (t == typeof(GameObject)) f.SetValue(target, Existing(f.Name, parent));
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(target, UiObject(f.Name, t, parent));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && t.Assembly == gameAssembly && !t.IsGenericType)
                {
                    value ??= Activator.CreateInstance(t);
                    f.SetValue(target, value);
                    Fill(value, parent);
                }
            }
        }

        /// <summary>
        /// Against the canvas, a field resolves by name through the layout and is shared. Under any
        /// other parent, each call makes a new child, so every skin panel gets its own objects.
        /// </summary>
        static GameObject Existing(string name, Transform parent) => parent == canvas.transform ? Place(name) : Object(name, parent);

        static Component UiObject(string name, Type t, Transform parent)
        {
            var go = Existing(name, parent);
            // Reuses a component of that type already on the object, so two fields naming the same
            // object and type share it.
            var c = go.GetComponent(t) ?? go.AddComponent(t);
            // Selectables get an Image as well, as Btn in Buttons does.
            if (c is Selectable && go.GetComponent<Image>() == null) go.AddComponent<Image>();
            return c;
        }

        /// <summary>
        /// Names run from name0 to name(n-1): theme with 3 gives theme0, theme1 and theme2.
        /// </summary>
        static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray();

        static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);
    }
}
