// What a script that no scene holds needs beside it when the host spawns it (`spawn TYPE`): the start-menu
// prototype's pages, buttons and prefabs, the capsule-cast tool's character controller. Other types get the
// engine's blanks (SceneKit.FillNulls).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static readonly Dictionary<Type, Action<Component>> spawnParts = new Dictionary<Type, Action<Component>>
    {
        [typeof(StartGame)] = c => StartGameParts((StartGame)c),
        [typeof(DebugShowCapsuleCast)] = c => c.gameObject.AddComponent<CharacterController>(),
    };

    /// <summary>Adds the component of the given type to a new object with what it needs; the object is its name.</summary>
    public static void Spawn(Type type)
    {
        var component = new GameObject(type.Name).AddComponent(type);
        if (spawnParts.TryGetValue(type, out var parts)) parts(component);
        FillNulls();
    }

    /// <summary>The start menu: the play page, the mode list and the level pages with their arrows, return and menu buttons.</summary>
    static void StartGameParts(StartGame menu)
    {
        var canvas = UI("StartMenu", menu.transform);
        canvas.AddComponent<Canvas>();
        if (UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>() == null)
            Obj("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var play = UI("PlayPage", canvas.transform);
        Button("PlayButton", play.transform, menu.OnClickPlayBtn, "Play");
        Button("StoreButton", play.transform, menu.OnClickStoreBtn, "Store");
        var mode = Button("Mode", null);
        UI("Label", mode.transform).AddComponent<Text>();
        var level = Button("Level", null);
        UI("Label", level.transform).AddComponent<Text>();
        Set(menu, "PlayPage", play);
        Set(menu, "SelectModelPage", UI("SelectModelPage", canvas.transform));
        Set(menu, "SelectModelPref", Prefab(mode.gameObject));
        Set(menu, "SelectLevelPage", UI("SelectLevelPage", canvas.transform));
        Set(menu, "SelectLevelPref", Prefab(level.gameObject));
        Set(menu, "ReturnBtn", Button("ReturnButton", canvas.transform, menu.OnClickReturnBtn, "Return").gameObject);
        Set(menu, "MenuBtn", Button("MenuButton", canvas.transform, null, "Menu").gameObject);
        Set(menu, "SettingBtn", Button("SettingButton", canvas.transform, menu.OnClickSettingBtn, "Settings").gameObject);
        Set(menu, "LeftArrowBtn", Button("LeftArrow", canvas.transform, menu.OnClickLeftArrow, "<").gameObject);
        Set(menu, "RightArrowBtn", Button("RightArrow", canvas.transform, menu.OnClickRightArrow, ">").gameObject);
        Set(menu, "LevelBtnsCountPerPage", 20);
    }
}
