// The Home scene: the start screen.
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    static void Home()
    {
        MainCamera();
        var canvas = Canvas();
        var audio = Obj("Audio");
        audio.AddComponent<AudioSource>();
        Add<SceneLoadController>(Obj("SceneLoadController"),
            ("ActiveObejectList", new[] { UI("HomePage", canvas, active: false) }),
            ("DontDestoryList", new[] { audio }));
    }
}
