// Wires each button of the Game scene to the project's own public method it stands for, as the
// scene's onClick entries would. A button with no such method stays unwired.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    static class Buttons
    {
        /// <summary>
        /// Called from GameScenes.BuildGame once every field is filled and the labels exist, but
        /// before the StartInactive objects are switched off. Each manager is looked up once here
        /// and captured by the lambdas below.
        /// </summary>
        public static void Wire(UIManager ui)
        {
            // Uses the static instance when it is already set, and otherwise asks the engine for
            // the scene's GameManager.
            var game = GameManager.instance ?? (GameManager)Engine.Find(typeof(GameManager));
            var challenges = (ChallengeManager)Engine.Find(typeof(ChallengeManager));
            var ads = (AdManager)Engine.Find(typeof(AdManager));
            var purchaser = (Purchaser)Engine.Find(typeof(Purchaser));
            var missions = (MissionManager)Engine.Find(typeof(MissionManager));
            var themes = (ThemeManager)Engine.Find(typeof(ThemeManager));
            var languages = (LanguageHandler)Engine.Find(typeof(LanguageHandler));
            var gpgs = (GPGSManager)Engine.Find(typeof(GPGSManager));
            var newYear = (NewYearScript)Engine.Find(typeof(NewYearScript));
            var skins = (SkinToggle)Engine.Find(typeof(SkinToggle));

            // Resolves a button by object name through GameScenes.Place, so a name the scene has
            // not made yet is created in its layout panel or on the canvas. It adds an Image
            // first, as UiObject does for selectables, then reuses the Button or adds one.
            Button Btn(string name)
            {
                var go = GameScenes.Place(name);
                if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
                return go.GetComponent<Button>() ?? go.AddComponent<Button>();
            }
            // Names repeat across calls, so one button collects several listeners, and onClick
            // runs them in the order they were added here.
            void On(UnityAction action, params string[] names)
            {
                foreach (var name in names) Btn(name).onClick.AddListener(action);
            }

            On(game.StartNormalMode, "play");
            On(challenges.onClick, "challenge", "nextChallenge");
            On(game.WatchRewarded, "continueBtn", "contineuHeartbtn");
            On(game.NoThanks, "noThanks");
            On(ads.showRewardedForHeart, "btn_getHeart");
            On(() => GameScenes.Place("pnl_season").SetActive(true), "season");
            // Added before the next two lines, so tapping summer or space first hides the season
            // panel and then switches the mode.
            On(() => GameScenes.Place("pnl_season").SetActive(false), "closeSeason", "summer", "space");
            On(() => game.swithcSeason(), "summer");
            On(() => game.swithcSpace(), "space");
            On(() => purchaser.BuyProduct(Purchaser.subscription),
                "buySubscriptionOnMenu", "buySubscriptionForProtector", "buySubscriptionForBalloon", "buySubscription");
            On(() => purchaser.BuyProduct(Purchaser.removeads), "removeAds");
            On(() => GameScenes.Place("subscription").SetActive(false), "closeSubscription");
            // Ways home: each ends the run and brings back the menu.
            On(game.ResetGame, "challengeHome", "homeChallenge", "newYearHome", "homeNewYear", "seasonHome");
            // Runs after the ResetGame listener added on the line above; seasonHome also hides the
            // season run objects further down.
            On(() => ui.OpenChallengePanel(false), "challengeHome", "homeChallenge", "seasonHome");
            On(() => ui.OpenNewYearPanel(false), "newYearHome", "homeNewYear");
            On(() => GameScenes.Place("pnl_challengeSucc").SetActive(false), "homeChallenge");
            On(() => GameScenes.Place("challenge_succ").SetActive(false), "homeNewYear");
            On(() => GameScenes.Place("seasonGameIn").SetActive(false), "seasonHome");
            On(() => GameScenes.Place("seasonProgress").SetActive(false), "seasonHome");
            On(() => GameScenes.Place("pnl_SeasonSuccess").SetActive(false), "nextSeason");
            On(() => game.ResetForSeason(false), "nextSeason");
            On(() => GameScenes.Place("pnl_newYear").SetActive(true), "btn_newYear");
            On(newYear.CheckAttempt, "btn_newYear");
            On(() => GameScenes.Place("pnl_newYear").SetActive(false), "playNewYear", "okNewYear");
            On(challenges.onClickForNewYear, "playNewYear");
            On(missions.OpenMissonsPanel, "missions");
            On(() => GameScenes.Place("pnl_balloonSelection").SetActive(false), "closeSkins");
            On(ui.OnSliderClick, "slowToggle");
            On(ui.setAndPlay, "setLevel");
            On(ui.rateUs, "rate", "rateNow");
            On(gpgs.ShowLeaderboard, "leaderboard");
            On(purchaser.RestorePurchases, "restore");
            for (int i = 0; i < GameScenes.ThemeCount; i++)
            {
                // A copy per pass: without it every lambda would share the loop variable and all
                // theme buttons would call setTheme(3). With the copy, theme1 calls setTheme(1).
                int theme = i;
                On(() => themes.setTheme(theme), "theme" + i);
            }
            // lang_DE calls setNewLanguage("DE"); the foreach variable is fresh on each pass, so
            // no copy is needed.
            foreach (var code in GameScenes.Languages) On(() => languages.setNewLanguage(code), "lang_" + code);
            // Includes inactive panels. Each panel's object was registered under its name, such as
            // Balloon03, when it was built, so Btn returns that same object.
            foreach (var panel in missions.content_ballon.GetComponentsInChildren<BalloonSelectionPanel>(true)) On(panel.onClick, panel.name);
            foreach (var panel in missions.content_protector.GetComponentsInChildren<ProtectorSelectionPanel>(true)) On(panel.onClick, panel.name);
            // The new value is ignored: a change on either toggle runs the same onToggleChange.
            skins.tgl_balloon.onValueChanged.AddListener(_ => skins.onToggleChange());
            skins.tgl_protector.onValueChanged.AddListener(_ => skins.onToggleChange());
        }
    }
}
