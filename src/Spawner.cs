/*
 * Feeds the game a stream of level prefabs, one every 14.626866 seconds, through a coroutine that
 * start() launches and stop() halts. Each level is picked by getNextIndex from the ones not yet
 * played, or comes from GameController.level when that is set, or from the current challenge's
 * list. The camera background is set ahead of time to the color of the level coming next. The
 * static indices, levelCount and doneLevels are shared with other classes and outlive scene loads,
 * which lets startChallenge set lastIndex before the Game scene opens. Awake fills m_levels, which
 * every later lookup needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Spawner : MonoBehaviour {
    /// <summary>
    /// Index into m_levels of the level spawned last; nextIndex is the one queued after it.
    /// </summary>
    public static int lastIndex;
    public static int nextIndex;
    public static int curIndex;
    public static Spawner instance = null;
    /// <summary>
    /// Counts levels spawned in the loop; the in-level label and levelText both show it.
    /// </summary>
    public static int levelCount;

    /// <summary>
    /// Indices already used in the current random cycle; getNextIndex clears it once it covers
    /// every level.
    /// </summary>
    public static List<int> doneLevels;

    public GameObject circle;
    public GameObject square;
    public GameObject backPrefab;
    public GameObject[] levels;

    public Color[,] colors;
    public GameObject levelText;
    public GameObject firstLevel;

    private GameObject backgroundHolder;
    private Coroutine spawn;
    public List<GameObject> m_levels;

    // Use this for initialization
    private void Awake() {
        instance = this;
        colors = new Color[42, 2];
        for (int i = 1; i <= EvnelorUtils.colors.Length; i++) {
            for (int j = 0; j < 3; j++) {
                try {
                    // Any exception for a given i and j is caught, so the remaining rows are still
                    // processed.
                    Color temp = colors[i, j];
                    temp = EvnelorUtils.HexToColor( EvnelorUtils.colors[i-1]);
                    colors[i, j] = temp;
                }
                catch (System.Exception) { }
            }
            try {
                // Tints each level's back and gradient from its table color, then hides the
                // gradient; getNextBackgroundColor later reads that hidden color.
                levels[i].transform.Find("LevelBack").GetComponent<SpriteRenderer>().color = colors[i, 0];
                levels[i].transform.Find("LevelBack/Grad").GetComponent<SpriteRenderer>().color = colors[i, 0];
                levels[i].transform.Find("LevelBack/Grad").gameObject.SetActive(false);
            }
            catch (System.Exception) { }
        }
        // m_levels starts in the same order as levels; CheckLevelsOut may then remove some of them.
        foreach (GameObject l in levels) {
            m_levels.Add(l);
        }

        // The server list of levels is only checked while some network is reachable.
        if (Application.internetReachability!=NetworkReachability.NotReachable) {
            ServerInfoManager.CheckLevelsOut();
        }
    }

    // Update is called once per frame
    private void Update() {
    }

    public void start() {
        spawn=StartCoroutine(spawner());
    }

    public void stop() {
        StopCoroutine(spawn);
    }

    private IEnumerator spawner() {
        float waitLess = 0f;

        // Nothing spawns until GameController.running turns true.
        yield return new WaitUntil(() => GameController.running);
        Color blue = new Color(91f / 255, 192f / 255, 222f / 255);
        // first level
        addIndex(0);
        GoogleAnalyticsScript.instance.LogEvent("Level", "0", "Started", 0L);
        if (GameController.level != -1) {
            // With a fixed level, lastIndex is replaced by the no value of the prefab at that
            // position in levels.
            lastIndex = instance.levels[lastIndex ].GetComponent<Levels>().no;
        }

        // A challenge that still has steps left shows p1 to p3, hides p4 and sr_bg, and starts
        // from the level its list holds for the current step.
        if (GameController.isChallenge && GameController.crnt_challenge_step<GameController.crnt_challenge_total_step) {
            GameController.instance.p1.SetActive(true);
            GameController.instance.p2.SetActive(true);
            GameController.instance.p3.SetActive(true);
            GameController.instance.p4.SetActive(false);
            GameController.instance.p3.transform.localScale = Vector3.one * 0.452522f;
            GameUIController.instance.sr_bg.gameObject.SetActive(false);
            lastIndex = ChallengeManager.instance.challenges[GameController.crnt_challenge_no].lvls[GameController.crnt_challenge_step];
        }
        GameObject temp;
        // From the tenth attempt on, outside challenges, the firstLevel prefab is spawned higher
        // up and the first wait is cut by 10.65, so it lasts about 3.98 seconds instead of 14.63.
        if (PlayerPrefsManager.getAttempt() >= 10 && !GameController.isChallenge) {
            temp = Instantiate(firstLevel);
            temp.transform.position = new Vector3(0, 10.9f, 0);
            waitLess = 10.65f;
        }
        else {
            temp = Instantiate(m_levels[lastIndex]);
            temp.transform.position = transform.position - new Vector3(0, 0, 0);
        }

        Camera.main.backgroundColor = temp.transform.Find("LevelBack/Grad").GetComponent<SpriteRenderer>().color;

        SpriteRenderer[] sp = temp.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer s in sp) {
            // Enemies and walls get sorting order 2 so that they draw above the level's other
            // sprites.
            if (s.gameObject.tag == "Enemy" || s.gameObject.tag=="Wall") {
                s.sortingOrder = 2;
            }
        }

        if (GameController.level != -1) {
            lastIndex = GameController.level;
            nextIndex = GameController.level;
        }
        // A fresh run shows the next level's color at once; a continued run calls paintBackground
        // through Movements.executeWithDelay with 12f.
        if (!GameController.continued) {
            nextIndex = getNextIndex();
            Camera.main.backgroundColor = getNextBackgroundColor() ;
        }
        else {
            nextIndex = getNextIndex();
            Movements.instance.executeWithDelay(paintBackground, 12f);
        }

        if (GameController.isChallenge) {
            // The challenge list holds level numbers that start at 1, so the color comes from
            // table entry lvls[0]-1.
            Camera.main.backgroundColor = EvnelorUtils.HexToColor( EvnelorUtils.colors[ChallengeManager.instance.challenges[GameController.crnt_challenge_no].lvls[0]-1]);
        }
        // This is done again after getNextIndex so that a fixed level overrides the random pick.
        if (GameController.level != -1) {
            lastIndex = GameController.level;
            nextIndex = GameController.level;
        }

        // Each child with a setName method receives the index as text, and the spawned object is
        // named after it too.
        temp.BroadcastMessage("setName", lastIndex.ToString());
        temp.name = lastIndex.ToString();

        Debug.Log("LAST INDEX :" + lastIndex + "\nNEXT INDEX :" + nextIndex + "\nLEVEL :" + GameController.level);

        if (GameController.isChallenge) {
            // The first challenge level uses up one step, so the loop starts at the next entry in
            // the list.
            GameController.crnt_challenge_step++;
        }
        yield return new WaitForSeconds(14.626866f - waitLess);
        GoogleAnalyticsScript.instance.LogEvent("Level", "0", "Success", 0L);

        while (true) {
            // Once every step has been played, all coroutines on this object stop and the
            // challenge ends as won.
            if (GameController.isChallenge && GameController.crnt_challenge_step>=GameController.crnt_challenge_total_step) {
                Debug.Log("************ CHALLENGE SUCCESSSFULL ************");
                StopAllCoroutines();
                GameController.endChallenge( true);
                break;
            }
            if (GameController.isChallenge && GameController.crnt_challenge_step < GameController.crnt_challenge_total_step) {
                nextIndex = ChallengeManager.instance.challenges[GameController.crnt_challenge_no].lvls[GameController.crnt_challenge_step];
            }

            // The queued level is spawned and marked done, and it becomes lastIndex before a new
            // one is queued.
            GameObject temp2 = Instantiate(m_levels[nextIndex]);
            addIndex(nextIndex);
            lastIndex = nextIndex;
            GoogleAnalyticsScript.instance.LogEvent("Level", lastIndex.ToString(), "Started", 0L);

            foreach (SpriteRenderer s in temp2.GetComponentsInChildren<SpriteRenderer>()) {
                if (s.gameObject.tag == "Enemy" || s.gameObject.tag == "Wall") {
                    s.sortingOrder = 2;
                }
            }
            temp2.transform.position = transform.position;

            // Choices are applied in order, with the last one winning: a random level, then the
            // fixed level, then the challenge entry at step + 1. On the final step that entry is
            // out of range, the exception is caught, and the earlier choice stays.
            nextIndex = getNextIndex();

            if (GameController.level != -1) {
                nextIndex = GameController.level;
            }
            if (GameController.isChallenge && GameController.crnt_challenge_step < GameController.crnt_challenge_total_step) {                
                try {
                    nextIndex = ChallengeManager.instance.challenges[GameController.crnt_challenge_no].lvls[GameController.crnt_challenge_step + 1];
                }
                catch (System.Exception) {
                }
            }

            // The background already shows the color of the level after this one.
            Camera.main.backgroundColor = getNextBackgroundColor();

            if (GameController.level!=-1) {
                // A fixed level also gets the custom background, enemy and wall colors from
                // GameController.
                setTutColors(temp2);
            }

            levelCount++;

            // The level's TextMesh is moved below the level, made smaller and faint white, and
            // shows levelCount, or nothing in a challenge.
            if (levelCount != 0 && temp2.GetComponentInChildren<TextMesh>() != null) {
                temp2.GetComponentInChildren<TextMesh>().transform.localPosition = new Vector3(0, -15, 0);
                temp2.GetComponentInChildren<TextMesh>().transform.localScale = Vector2.one * 0.02f;
                temp2.GetComponentInChildren<TextMesh>().color = new Color(1, 1, 1, 78f / 255);
                if (GameController.isChallenge) {
                    temp2.GetComponentInChildren<TextMesh>().text = string.Empty;
                }
                else {
                    temp2.GetComponentInChildren<TextMesh>().text = (levelCount).ToString();
                }
            }

            // The count is clamped to 0–55 before the fixed " /40" suffix is added.
            levelText.GetComponent<Text>().text = Mathf.Clamp(levelCount, 0, 55).ToString() + " /40";

            temp2.BroadcastMessage("setName", lastIndex.ToString());

            temp2.name = lastIndex.ToString();
            Debug.Log("LAST INDEX :" + lastIndex + "\nNEXT INDEX :" + nextIndex + "\nLEVEL :" + GameController.level);
            // The step counter goes up on every pass, not just in challenges; only challenge
            // checks read it.
            GameController.crnt_challenge_step++;
            yield return new WaitForSeconds(14.626866f);

            GoogleAnalyticsScript.instance.LogEvent("Level", lastIndex.ToString(), "Success", 0L);
            
        }
    }

    public void addIndex(int index) {
        if (!doneLevels.Contains(index)) {
            doneLevels.Add(index);
        }
    }

    /// <summary>
    /// Picks a random level that is not yet done, retrying by recursion. On Android it also skips
    /// levels whose Levels.no is listed by the server, marking them done. Once every level is done,
    /// the list is cleared and any level may come up, including the one just played.
    /// </summary>
    public int getNextIndex() {
        int index = Random.Range(0, m_levels.Count);
        // With five levels and {0, 2} done, a roll of 0 or 2 recurses and rolls again, while a
        // roll of 1, 3 or 4 is returned.
        if (doneLevels.Count < m_levels.Count) {
            if (!doneLevels.Contains(index)) {
                if (Application.platform == RuntimePlatform.Android && ServerInfoManager.dontSpawnforAndroid.Count>0 && ServerInfoManager.dontSpawnforAndroid.Contains(m_levels[index].GetComponent<Levels>().no)) {
                    addIndex(index);
                    return getNextIndex();
                }
                return index;
            }
            return getNextIndex();
        }
        doneLevels.Clear();
        return getNextIndex();
    }

    public void lastLevel() {
        lastIndex = nextIndex;
    }

    public void paintBackground() {
        Camera.main.backgroundColor = getNextBackgroundColor();
    }

    public Color getNextBackgroundColor() {
        // Reads the gradient color that Awake set on the m_levels prefab at nextIndex;
        // getBackgroundColor does the same for lastIndex.
        return m_levels[nextIndex].transform.Find("LevelBack/Grad").GetComponent<SpriteRenderer>().color;
    }

    public Color getBackgroundColor() {
        return m_levels[lastIndex].transform.Find("LevelBack/Grad").GetComponent<SpriteRenderer>().color;
    }

    private static void setTutColors(GameObject temp) {
        // Each custom color applies only when its GameController flag is set. Enemy and wall
        // objects are found by tag and are expected to carry a SpriteRenderer.
        if (GameController.hasBGC) {
            Camera.main.backgroundColor = GameController.color_BGC;
            temp.transform.Find("LevelBack/Grad").GetComponent<SpriteRenderer>().color = GameController.color_BGC;
            temp.transform.Find("LevelBack").GetComponent<SpriteRenderer>().color = GameController.color_BGC;
        }
        if (GameController.hasEnC) {
            Transform[] sps = temp.GetComponentsInChildren<Transform>();
            foreach (Transform s in sps) {
                if (s.gameObject.tag == "Enemy") {
                    s.gameObject.GetComponent<SpriteRenderer>().color = GameController.color_EnC;
                }
            }
        }
        if (GameController.hasWaC) {
            Transform[] sps = temp.GetComponentsInChildren<Transform>();
            foreach (Transform s in sps) {
                if (s.gameObject.tag == "Wall") {
                    s.gameObject.GetComponent<SpriteRenderer>().color = GameController.color_WaC;
                }
            }
        }
    }

    public void startChallenge(int i) {
        GameController.isChallenge = true;
        // lastIndex holds the first level in the challenge's list; fastStart is set and the Game
        // scene loads, and the static fields keep these values across the load.
        lastIndex = ChallengeManager.instance.challenges[i].lvls[0];
        GameController.fastStart = true;
        EvnelorUtils.openScene("Game");
    }
}
