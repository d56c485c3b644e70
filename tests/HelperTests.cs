/*
 * Tests the game's global helpers on real GameObjects in the engine loop. The first test builds
 * small object trees and checks name lookup, layer setting, timed fades, data file saving, level
 * data copying, the player-beside-block check, background swapping and shader re-lookup. The
 * second test checks the helpers' parsing, formatting and random-pick fallbacks. Make builds each
 * object, and EngineLoop advances time for the fades.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Sets the position after parenting, so the given value is a world position; a null parent
    /// leaves the object at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void HelpersFindFadePlaceAndSaveOnRealObjects()
    {
        GameObject root = Make("Root");
        GameObject first = Make("X", root.transform);
        GameObject mid = Make("Mid", first.transform);
        GameObject last = Make("X", mid.transform);
        UISprite sprite = last.AddComponent<UISprite>();
        last.SetActive(false);
        // Two objects share the name X. Called from Mid, the default search returns the inactive X
        // below it, while passing false returns the X above it.
        Assert.Same(last, mid.transform.GetGameObjectByName("X"));
        Assert.Same(first, mid.transform.GetGameObjectByName("X", false));
        // With true, the layer reaches every descendant, including the inactive one.
        root.transform.SetLayer(9, true);
        Assert.True(root.layer == 9 && mid.layer == 9 && last.layer == 9);

        // A fade out ends with the object inactive; a fade in afterwards keeps it shown.
        last.SetActive(true);
        // This is a 0.5 s fade. At 0.3 s the object is still active, and by 0.6 s it is inactive
        // with the child sprite's alpha at 0.
        first.SetActive(false, 0.5f);
        EngineLoop.RunSeconds(0.3f);
        Assert.True(first.activeSelf);
        EngineLoop.RunSeconds(0.3f);
        Assert.False(first.activeSelf);
        Assert.Equal(0f, sprite.alpha);
        first.SetActive(true, 0.5f);
        EngineLoop.RunSeconds(1f);
        Assert.True(first.activeSelf);
        Assert.Equal(1f, sprite.alpha);

        string path = Path.Combine(DataPath, "helper.save");
        // The second, shorter save must replace the whole file, leaving no tail of the longer
        // text.
        GlobalHelper.SaveDataFile("{\"long\":\"text\"}", path);
        GlobalHelper.SaveDataFile("{}", path);
        Assert.Equal("{}", GlobalHelper.ReadDataFile(path));

        LevelData level = LevelData.Load("Level_1");
        // The copy has its own baseDataList: clearing it leaves the loaded level's list intact.
        LevelData copy = GlobalHelper.GetLeveldata(level);
        copy.baseDataList.Clear();
        Assert.NotEmpty(level.baseDataList);
        Assert.True(copy.name == level.name && copy.Row == level.Row && copy.PlayerPos == level.PlayerPos);

        // Only a collider on the player's layer (9) one cell beside the block counts.
        GameObject block = Make("Block", null, new Vector3(3, 3, 0));
        GameObject player = Make("Player", null, new Vector3(2, 3, 0));
        player.AddComponent<BoxCollider2D>();
        // The player is one cell left of the block, but on the default layer, so the check is
        // false until its layer becomes 9.
        Assert.False(InputChecker.CheckBlockHavePlayer(block.transform));
        player.layer = 9;
        Assert.True(InputChecker.CheckBlockHavePlayer(block.transform));

        BackGroundCtrl backGround = Make("BG", null, new Vector3(1, 1, 0)).AddComponent<BackGroundCtrl>();
        GameObject day = Make("Day");
        GameObject night = Make("Night", null, new Vector3(5, 5, 5));
        night.SetActive(false);
        // Setting a new background hides the previous one and moves the new one from (5,5,5) to
        // the BG object's (1,1,0).
        backGround.SetBackGround(day);
        backGround.SetBackGround(night);
        Assert.True(!day.activeSelf && night.activeSelf);
        Assert.Equal(new Vector3(1, 1, 0), night.transform.position);

        // FindShader looks each shader up again, inactive children included.
        GameObject model = Make("Model");
        Renderer hidden = Make("Hidden", model.transform).AddComponent<SpriteRenderer>();
        hidden.gameObject.SetActive(false);
        Shader shader = Shader.Find("Sprites/Default");
        hidden.sharedMaterials = new[] { new Material(shader) };
        model.AddComponent<FindShader>();
        // The material keeps a shader of the same name but not the instance assigned above, so the
        // inactive child was reached.
        Assert.NotSame(shader, hidden.sharedMaterials[0].shader);
        Assert.Equal("Sprites/Default", hidden.sharedMaterials[0].shader.name);
    }

    [Fact]
    public void HelperParsingFallsBackAsItSays()
    {
        Assert.Equal("", GlobalHelper.ReadDataFile(Path.Combine(DataPath, "missing.save")));
        // The parts are separated by "_", and a missing z gives 0.
        Assert.Equal(new Vector3(1.5f, 2, 0), GlobalHelper.StringToVector3("1.5_2"));
        Assert.Equal(new Vector3(1, -2, 3), GlobalHelper.StringToVector3(GlobalHelper.Vector3ToString(new Vector3(1, -2, 3))));
        // 3725.9 s is 1 h 2 min 5 s, and the fraction is dropped. Without hours (next line), the
        // 62 minutes are shown whole.
        Assert.Equal("01:02:05", GlobalHelper.GetTimeLabel(3725.9f));
        Assert.Equal("62:05", GlobalHelper.GetTimeLabel(3725, false));
        Assert.Equal(MapUnit.Coin, GlobalHelper.ConvertStrToEnum(" Coin ", MapUnit.Null));
        // The match ignores surrounding spaces but not case, so "coin" falls back to the default.
        Assert.Equal(MapUnit.Gate, GlobalHelper.ConvertStrToEnum("coin", MapUnit.Gate));
        Assert.Equal(MapUnit.Gate, GlobalHelper.ConvertStrToEnum(null, MapUnit.Gate));
        // Asking for more picks than the list holds gives null. Three picks from three items give
        // each item once.
        Assert.Null(GlobalHelper.RandomCountes(new List<int> { 1, 2 }, 3));
        int[] picks = GlobalHelper.RandomCountes(new List<int> { 1, 2, 3 }, 3);
        System.Array.Sort(picks);
        Assert.Equal(new[] { 1, 2, 3 }, picks);
        Assert.Equal(-10000, GlobalHelper.RandomRangeNotValue(1, 3, 1, 2));
        int[] numbers = { 5, 1, 4, 1 };
        // Sorts the array in place, ascending, keeping duplicates.
        GlobalHelper.SortingIntRa(ref numbers);
        Assert.Equal(new[] { 1, 1, 4, 5 }, numbers);
    }
}
