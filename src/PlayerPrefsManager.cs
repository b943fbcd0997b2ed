/*
 * Static wrappers around PlayerPrefs keys: a music flag stored as 0 or 1, an attempt counter, the
 * best score, the bubble types ever played with their count, and challenge progress with stars per
 * challenge. Each getter supplies its own default when a key is missing.
 */
using UnityEngine;

public class PlayerPrefsManager {

    public static bool getMusic() {
        return PlayerPrefs.GetInt("music", 0) == 1 ? true : false;
    }

    public static void setMusic(bool music) {
        if (music) {
            PlayerPrefs.SetInt("music", 1);
        }
        else {
            PlayerPrefs.SetInt("music", 0);
        }
    }

    public static void increaseAttempt() {
        PlayerPrefs.SetInt("attempt", getAttempt() + 1);
    }

    public static int getAttempt() {
        return PlayerPrefs.GetInt("attempt", 0);
    }

    public static void checkBest(int score) {
        // Only a strictly higher score is stored; it is also sent to GPGSManager when hasCon() is
        // true, and otherwise only the local value changes.
        if (score > getBest()) {
            PlayerPrefs.SetInt("best", score);
            if (GPGSManager.hasCon()) {
                GPGSManager.SendHighScore(score);
            }
        }
    }

    public static int getBest() {
        return PlayerPrefs.GetInt("best", 0);
    }

    public static int getAverage() {
        return 1;
    }

    public static int getPlayedWithBallsCount() {
        // Defaults to 1, so type 0 is counted even before anything is stored.
        return PlayerPrefs.GetInt("PlayedWithTotal", 1);
    }

    public static void increasePlayedBallsCount(int type) {
        if (!PlayerPrefs.HasKey("PlayedBubble0")) {
            PlayerPrefs.SetInt("PlayedBubble0", 1);
        }

        // Each nonzero type raises the total once, on its first play: type 3 sets PlayedBubble3
        // and moves the total from 1 to 2, and later calls with 3 or 0 change nothing.
        if (type == 0) {
            return;
        }

        if (PlayerPrefs.HasKey("PlayedBubble" + type)) {
            return;
        }
        PlayerPrefs.SetInt("PlayedBubble" + type, 1);
        PlayerPrefs.SetInt("PlayedWithTotal", getPlayedWithBallsCount() + 1);
    }

    public static bool isAverageDone() {
        return PlayerPrefs.HasKey("averageDone");
    }

    public const string KEY_STAR = "starts";

    public static int getCurrentChallenge() {
        return PlayerPrefs.GetInt("crntChallange", 0);
    }

    public static int getChallengeStar(int i) {
        // The key is KEY_STAR plus the index, so challenge 2 reads "starts2".
        return PlayerPrefs.GetInt(KEY_STAR + i, 0);
    }

    public static void setChallengeStar(int i, int s) {
        PlayerPrefs.SetInt(KEY_STAR + i, s);
    }

    public static void incCurrentChallenge() {
        PlayerPrefs.SetInt("crntChallange", getCurrentChallenge() + 1);
    }
}
