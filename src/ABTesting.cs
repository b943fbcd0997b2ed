using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A/B level test for the first twenty attempts. The test and its level groups are set on the
/// component; with no test LevelSpawner picks levels as usual. The INT test draws from any group,
/// the STR test walks pairs of groups, each pair an easier group and the harder one after it.
/// </summary>
public class ABTesting : MonoBehaviour
{
    public enum Test
    {
        None,
        INT,
        STR
    }

    [Serializable]
    public class Group
    {
        public int[] levels;
    }

    public static ABTesting instance;

    public static bool hasTest;
    public static bool isINT;
    public static bool isSTR;
    /// <summary>
    /// Keys into all_groups still to draw from.
    /// </summary>
    public static List<int> int_pool = new List<int>();
    public static List<int> str_pool = new List<int>();
    public static Dictionary<int, List<int>> all_groups = new Dictionary<int, List<int>>();

    public Test test = Test.None;
    public Group[] groups = new Group[0];
    public Text txt_testGroup;

    void Awake()
    {
        instance = this;
        hasTest = test != Test.None;
        isINT = test == Test.INT;
        isSTR = test == Test.STR;

        all_groups = new Dictionary<int, List<int>>();
        for (int i = 0; i < groups.Length; i++)
        {
            all_groups.Add(i, groups[i].levels.ToList());
        }
        int_pool = new List<int>();
        str_pool = new List<int>();
    }

    public void RefillIntPool()
    {
        int_pool = all_groups.Keys.ToList();
    }

    /// <summary>
    /// Keeps the easier group of each pair; the caller takes key + 1 for the harder one.
    /// </summary>
    public void RefillSTRPool()
    {
        str_pool = all_groups.Keys.Where(key => key % 2 == 0 && all_groups.ContainsKey(key + 1)).ToList();
    }
}
