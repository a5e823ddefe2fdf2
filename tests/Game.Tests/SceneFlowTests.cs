/*
 * Loads Home, then Cubes, then Home again, and checks that the Audio object survives the first
 * switch inactive at zero scale, is destroyed on the second, and a fresh full-scale Audio takes
 * its place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneFlowTests : GameTest
{
    [Fact]
    public void SceneLoadControllerCarriesItsObjectsHiddenIntoTheNextSceneAndDestroysThemThere()
    {
        Load("Home");
        var first = GameObject.Find("Audio");
        Assert.NotNull(first);
        Assert.Null(GameObject.Find("HomePage"));
        // HomePage is absent right after loading and is found only once a few frames have run.
        Run("frames 3");
        Assert.NotNull(GameObject.Find("HomePage"));

        Run("scene Cubes");
        Assert.True(first, "carried across the load");
        Assert.False(first.activeSelf);
        Assert.Equal(Vector3.zero, first.transform.localScale);

        Run("scene Home", "frames 1");
        Assert.False(first, "destroyed by the next scene's SceneLoadController");
        var second = GameObject.Find("Audio");
        Assert.NotNull(second);
        Assert.Equal(Vector3.one, second.transform.localScale);
    }
}
