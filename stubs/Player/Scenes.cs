// Stands in for the game's scenes, which are not written: each is built from the game's scripts, as the engine loads one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Names =
    {
        "SplashScreen", "HomeScreen", "SettingScreen", "LevelSelect", "StoreScreen", "FreePlayScreen",
        "LevelPlay", "HelpScene", "ScoreScreen", "AboutUs", "GoogleGPGSTest",
    };

    public static readonly string[] StoreRows =
    {
        "dotbreak_extratime_1", "dotbreak_bomb_1", "dotbreak_coloritem_1", "dotbreak_dotcash_100",
        "dotbreak_dotcash_500", "dotbreak_dotcash_1000", "dotbreak_dotcash_2000", "dotbreak_dotcash_5000",
    };

    static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
    {
        { "starObjects", 3 }, { "toggleList", 6 }, { "tutorialPanels", 3 }, { "helpPanels", 3 },
    };

    /// <summary>
    /// Scenes come from code instead of saved scene files: each listed script gets a root object
    /// named after its type, and a name with no case here, such as ScoreScreen or AboutUs, builds
    /// nothing.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "SplashScreen":
                Root<SplashScreen>();
                Root<GoogleAnalytics>();
                break;
            case "HomeScreen":
                Root<HomeScreen>();
                Root<ExitDialog>();
                break;
            case "SettingScreen":
                SettingScreen settings = Root<SettingScreen>();
                foreach (Toggle toggle in settings.toggleList)
                    toggle.group = settings.colorToggleGroup;
                break;
            case "LevelSelect":
                Root<LevelSelectScreen>();
                Root<LockedMsgDlg>();
                for (int level = 1; level <= 100; level++)
                {
                    GameObject box = new GameObject("Level" + level);
                    box.AddComponent<Button>();
                    Fill(box.AddComponent<LevelBox>()).level = level;
                }
                break;
            case "StoreScreen":
                Root<StoreScreen>();
                Root<OutOfCashDlg>();
                Root<PurchaseFailDlg>();
                foreach (string id in StoreRows)
                    Fill(new GameObject(id).AddComponent<ShopItemElement>()).id = id;
                break;
            case "FreePlayScreen":
            case "LevelPlay":
                Root<GamePlayManager>();
                new GameObject("Camera").AddComponent<Camera>();
                break;
            case "HelpScene":
                Root<HelpPanel>();
                break;
            case "GoogleGPGSTest":
                Root<GoogleGPGSTest>();
                break;
        }
    }

    static T Root<T>() where T : MonoBehaviour => Fill(new GameObject(typeof(T).Name).AddComponent<T>());

    // Every public field that holds an object, a transform, a component or an array of them, and is still null,
    // gets a new child named after the field carrying that component, filled the same way.
    static T Fill<T>(T owner) where T : MonoBehaviour
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                continue;
            object current = field.GetValue(owner);
            if (current != null && !(current is UnityEngine.Object o && !o))
                continue;
            if (!field.FieldType.IsArray)
            {
                field.SetValue(owner, Part(owner.transform, field.Name, type));
                continue;
            }
            // A scene file would store each array's length; here it comes from ArrayLengths, and a
            // field missing from that table gets an empty array.
            Array parts = Array.CreateInstance(type, ArrayLengths.GetValueOrDefault(field.Name));
            for (int i = 0; i < parts.Length; i++)
                parts.SetValue(Part(owner.transform, field.Name + i, type), i);
            field.SetValue(owner, parts);
        }
        return owner;
    }

    static object Part(Transform parent, string name, Type type)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        if (name == "content")
            child.SetActive(false);
        if (type == typeof(GameObject))
            return child;
        if (type == typeof(Transform))
            return child.transform;
        Component part = child.AddComponent(type);
        if (part is MonoBehaviour script)
            Fill(script);
        return part;
    }
}
