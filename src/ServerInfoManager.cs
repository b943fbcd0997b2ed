/*
 * Downloads a text config once per run and turns it into ad timing and level exclusion settings.
 * Start returns early once dontSpawnAtFirst exists, so only the first run downloads. The reply is
 * split on '|' into fields by position: ad interval, levels to flag out, ad wait count, an unused
 * fourth slot handled as levels not to play first, Android exclusions and first-session time. With
 * no connection, or when any step throws, the fixed offline list of levels not to play first is
 * used. Flagged levels are stored as "out" + index preferences, and CheckLevelsOut later reads
 * them to drop levels from the Spawner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ServerInfoManager : MonoBehaviour {

    public static List<int> dontSpawnAtFirst;
    public static List<int> dontSpawnforAndroid = new List<int>();
    /// <summary>
    /// Keeps 2 unless the third config field parses as an integer.
    /// </summary>
    public static int waitForAdCount = 2;

    /// <summary>
    /// Kept static so the Android field can still be read after the try block. It stays null when
    /// nothing was downloaded.
    /// </summary>
    static private string[] lines;

    void Start()
	{        
        if (dontSpawnAtFirst != null)
            return;

        dontSpawnAtFirst = new List<int>();

        //  if it has internet, try to connect to the sever
       
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                try
                {
                    var w = new System.Net.WebClient();
                    string data = w.DownloadString("http://www.studio.example/game/config.txt");
                    lines = data.Split('|');
                    // A reply with no '|' makes lines[1] throw. That lands in the catch, which
                    // applies the offline defaults.
                    setAdIntervalWithCon(lines[0]);

                    if (lines[1].Trim() != string.Empty)
                    {
                        setLevelsOutWithCon(lines[1]);
                    }

                    // Fields after index 1 are optional and are read only when the reply has that
                    // many parts.
                    if (lines.Length >= 3)
                    {
                        setWaitForAdWithCon(lines[2]);
                    }

                    //  Level kac dan sonra randomlari kullan
                    if (lines.Length >= 4)
                    {
                        DontPlayFirstWithCon(lines[3].Trim());
                    }
                    if (lines.Length >= 6)
                    {
                        setFirstSessionTime(lines[5].Trim());
                    }

                }
                catch (System.Exception e)
                {
                    Debug.Log("********************* SERVER INFO ERROR**********************");
                    DontPlayFirstWithoutCon();
                }
            }
            else
            {
                DontPlayFirstWithoutCon();
            }

        // Only runs on Android and when the download gave at least five fields, so otherwise the
        // Android list keeps its earlier contents.
        if (Application.platform == RuntimePlatform.Android && lines != null && lines.Length >= 5)
        {
            levelOutForAndroid(lines[4].Trim());
        }
    }

    /// <summary>
    /// ADs Variables
    /// </summary>
    static void setAdIntervalWithCon(string s) {
        float i = 0f;
        // A failed parse keeps the interval already set.
        if (!float.TryParse(s, System.Globalization.NumberStyles.Float, null, out i)) return;
        PlayerPrefs.SetFloat("Adinterval", i);
        AdManager.interstitialCooldown = i;
    }


    /// Setting Level out informations.
    static void setLevelsOutWithCon(string s)
    {
        var op = s.Split(',');
        Debug.Log("********LEVEL OUT LENGHT :" + op.Length + "***********");
        //   Reseting Method
        for (int i = 0; i < 42; i++)
        {
            // Clears out0 to out41, so that levels flagged in an earlier run are no longer
            // excluded.
            PlayerPrefs.SetString("out" + i, string.Empty);
        }

        if (op.Length > 0)
        {
            foreach (var e in op)
            {
                // For example, "3, 17" sets out3 and out17 to "o". Entries are only trimmed, not
                // checked, so any text becomes a key.
                PlayerPrefs.SetString("out" + e.Trim(), "o");
            }
        }
    }

    static void setWaitForAdWithCon(string s)
    {
        if (s != null)
        {
            int count;
            if (int.TryParse(s, out count)) waitForAdCount = count;
        }
    }

    /// <summary>
    /// Needs Spawner.instance set. levels[i] is read only for indexes whose flag is "o", and that
    /// level is removed from m_levels.
    /// </summary>
    public static void CheckLevelsOut()
    {
        for (int i = 0; i < 42; i++)
        {
            if (PlayerPrefs.HasKey("out" + i))
            {
                if(PlayerPrefs.GetString("out" + i) == "o")
                {
                    Spawner.instance.m_levels.Remove(Spawner.instance.levels[i]);
                }                
            }

        }
    }

    static void DontPlayFirstWithCon(string s) {

        if (s.Trim() != string.Empty && s != null)
        {
            var split = s.Split(',');

            foreach (var a in split)
            {
                int index = -1;
                // -1 marks entries to skip, so "5,x,12" adds 5 and 12, and a literal "-1" is
                // skipped as well.
                if (!int.TryParse(a, out index)) index = -1;

                if (index != -1)
                {
                    dontSpawnAtFirst.Add(index);
                }
            }
        }
    }

    static void DontPlayFirstWithoutCon() {
        // The fixed list applies only while the saved best is below 400. Otherwise
        // dontSpawnAtFirst stays empty.
        if (PlayerPrefsManager.getBest() < 400)
        {
            dontSpawnAtFirst.Add(28);
            dontSpawnAtFirst.Add(7);
            dontSpawnAtFirst.Add(42);
            dontSpawnAtFirst.Add(9);
            dontSpawnAtFirst.Add(12);
            dontSpawnAtFirst.Add(29);
            dontSpawnAtFirst.Add(06);
            dontSpawnAtFirst.Add(19);
            dontSpawnAtFirst.Add(36);
            dontSpawnAtFirst.Add(14);
            dontSpawnAtFirst.Add(11);
            dontSpawnAtFirst.Add(37);
            dontSpawnAtFirst.Add(41);
        }
    }

    void levelOutForAndroid(string s) {
        // Rebuilt on every call. With a Play Games connection the config field is parsed, and
        // otherwise a fixed list is used.
        dontSpawnforAndroid = new List<int>();
        if (GPGSManager.hasCon())
        {
            if (s.Trim() != string.Empty && s != null)
            {
                var split = s.Split(',');

                foreach (var a in split)
                {
                    int index = -1;
                    if (!int.TryParse(a, out index)) index = -1;

                    if (index != -1)
                    {
                        dontSpawnforAndroid.Add(index);
                    }
                }
            }
        }
        else {
            dontSpawnforAndroid.Add(41);
            dontSpawnforAndroid.Add(18);
            dontSpawnforAndroid.Add(16);
            dontSpawnforAndroid.Add(36);
            dontSpawnforAndroid.Add(21);
        }
    }

    void setFirstSessionTime(string s) {
        if(s != string.Empty && s != null)
        {
            int newTime = -1;
            if (!int.TryParse(s, out newTime)) newTime = -1;

            // An unparseable value or -1 leaves AdManager.firstSessionCD unchanged.
            if(newTime != -1)
            {
                Debug.Log("****************** FIRST SESSION TIME SET : " + newTime + " seconds *************");   
                AdManager.firstSessionCD = newTime;
            }
        }
    }
}
