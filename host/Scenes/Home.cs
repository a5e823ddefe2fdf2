// The Home scene: the start screen. Its parts are built in HomeRewards.cs (top bar, store, offers,
// sign-in, gifts, reward panel) and HomeMain.cs (home page, game buttons and modes, grade, settings,
// services, network tips); a part finds the other's objects with SceneKit.Named.
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    static void Home()
    {
        MainCamera();
        var canvas = Canvas();
        HomeRewards(canvas);
        HomeMain(canvas);
        LinkHomeRewards();
        var audio = Obj("Audio");
        audio.AddComponent<AudioSource>();
        Add<SceneLoadController>(Obj("SceneLoadController"),
            ("ActiveObejectList", new[] { Named("HomePage") }),
            ("DontDestoryList", new[] { audio }));
    }

    static partial void HomeRewards(Transform canvas);
    static partial void HomeMain(Transform canvas);
    static partial void LinkHomeRewards();
}
