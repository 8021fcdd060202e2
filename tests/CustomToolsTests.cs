using System;
using System.Collections.Generic;
using System.IO;
using CustomTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// CTool and CToolExtension, each group of calls in the engine that the example host starts.
/// </summary>
public class CustomToolsTests
{
    public CustomToolsTests()
    {
        // xUnit makes a new instance of the class for every test, so this runs before each one.
        new Host(1);
    }

    [Fact]
    public void SavedJsonDataLoadsBackAsStringsByNameAndAMissingOrEmptyFileGivesNull()
    {
        // A fresh temporary directory for each run keeps save files from an earlier run from being
        // read back.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        List<string> names = new List<string> { "Score", "Name" };
        // The int 1200 is saved as a value, but the load gives strings only, so it comes back as
        // "1200".
        CTool.SaveJSONData("save.json", new Dictionary<string, object> { { "Score", 1200 }, { "Name", "Worker" } });
        Dictionary<string, string> loaded = CTool.LoadJSONData("save.json", names);
        Assert.Equal(new Dictionary<string, string> { { "Score", "1200" }, { "Name", "Worker" } }, loaded);

        // A file that does not exist and a file with no text both give null, not an empty
        // dictionary.
        Assert.Null(CTool.LoadJSONData("missing.json", names));
        File.WriteAllText(Application.dataPath + "/empty.json", "");
        Assert.Null(CTool.LoadJSONData("empty.json", names));
    }

    [Fact]
    public void GizmoPassDrawsEachColliderBoxPlacedScaledRotatedAndColoured()
    {
        GameObject box = new GameObject("Box");
        box.transform.position = new Vector3(1f, 2f, 0f);
        box.transform.localScale = new Vector3(2f, 3f, 1f);
        // The box turns 90 degrees about z. Its centre offset 0.5 is scaled by 2 to 1, then turned
        // onto y, which puts the cube at (1, 3). The x column becomes (0, 2) and the y column
        // becomes (-3, 0).
        box.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.center = new Vector3(0.5f, 0f, 0f);
        Color red = new Color(1f, 0f, 0f, 1f);
        // The component gets its collider and colour only through Host.Set, by field name.
        Host.Set(box.AddComponent<ColorBoxGizmos>(), "m_col", collider);
        Host.Set(box.GetComponent<ColorBoxGizmos>(), "m_color", red);

        GameObject flat = new GameObject("Flat");
        flat.transform.position = new Vector3(5f, 5f, 0f);
        flat.transform.localScale = new Vector3(2f, 2f, 1f);
        BoxCollider2D collider2D = flat.AddComponent<BoxCollider2D>();
        collider2D.offset = new Vector2(0f, 1f);
        // No colour is set here, so the second cube is expected in white. Offset (0, 1) on (5, 5)
        // gives (5, 7), and the flat box is expected to have no depth (m22 is 0).
        Host.Set(flat.AddComponent<ColorBoxGizmos2D>(), "m_col", collider2D);

        // Neither the object without a collider nor the one with m_gizmoOn false may add a cube,
        // so only two cubes are drawn.
        new GameObject("No collider").AddComponent<ColorBoxGizmos2D>();
        GameObject off = new GameObject("Off");
        Host.Set(off.AddComponent<ColorBoxGizmos>(), "m_col", off.AddComponent<BoxCollider>());
        Host.Set(off.GetComponent<ColorBoxGizmos>(), "m_gizmoOn", false);

        EngineLoop.DrawGizmos();

        Assert.Equal(2, Gizmos.cubes.Count);
        Matrix4x4 matrix = Gizmos.cubes[0].matrix;
        Assert.Equal(new[] { 1f, 3f, 0f, 2f, -3f, 0f }, new[] { matrix.m03, matrix.m13, matrix.m00, matrix.m10, matrix.m01, matrix.m11 }, new FloatNear());
        Assert.Equal(red, Gizmos.cubes[0].color);
        matrix = Gizmos.cubes[1].matrix;
        Assert.Equal(new[] { 5f, 7f, 2f, 2f, 0f }, new[] { matrix.m03, matrix.m13, matrix.m00, matrix.m11, matrix.m22 }, new FloatNear());
        Assert.Equal(Color.white, Gizmos.cubes[1].color);
        // After the pass, the gizmo matrix must be back at identity.
        Assert.Equal(Matrix4x4.identity, Gizmos.matrix);
    }

    [Fact]
    public void DebugLogsWriteOnlyInTheEditor()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            CTool.DebugLog("log");
            CTool.DebugLogWarning("warning");
            CTool.DebugLogError("error");
            // Outside the editor, none of the three calls writes anything.
            Assert.Equal("", output.ToString());

            Application.isEditor = true;
            CTool.DebugLog("log");
            CTool.DebugLogWarning("warning");
            CTool.DebugLogError("error");
            // The last empty piece comes from the newline after the error line.
            Assert.Equal(new[] { "log", "Warning: warning", "Error: error", "" }, output.ToString().Split(Environment.NewLine));
        }
        finally
        {
            // isEditor and Console.Out are shared by every test, so both are put back even if an
            // assert fails.
            Application.isEditor = false;
            Console.SetOut(console);
        }
    }

    [Fact]
    public void PointerOverUiAndScreenSizeChecks()
    {
        EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();
        Image button = new GameObject("Button").AddComponent<Image>();
        button.transform.position = new Vector3(100f, 100f, 0f);
        button.transform.localScale = new Vector3(80f, 40f, 1f);
        // The button spans 40 to either side and 20 up and down from (100, 100). The mouse is 30
        // and 15 away, so it is inside.
        Input.mousePosition = new Vector3(130f, 115f, 0f);
        Assert.True(CTool.IsPointerOverUIObject());
        button.gameObject.SetActive(false);
        Assert.False(CTool.IsPointerOverUIObject());
        button.gameObject.SetActive(true);
        // A y distance of 25 is more than the half height of 20, so this position misses.
        Input.mousePosition = new Vector3(130f, 125f, 0f);
        Assert.False(CTool.IsPointerOverUIObject());

        Screen.width = 1920;
        Screen.height = 1080;
        Screen.dpi = 96f;
        // The diagonal is the square root of (1920² + 1080²), about 2202.9 pixels. At 96 dpi that
        // is 22.95 inches.
        Assert.Equal(22.95f, CTool.DeviceDiagonalSizeInInches(), 2);

        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.aspect = 1.5f;
        // An aspect of 1.5 counts as wide and 4/3 does not.
        Assert.True(CTool.IsAspectRatioWideScreen(camera));
        camera.aspect = 4f / 3f;
        Assert.False(CTool.IsAspectRatioWideScreen(camera));
    }

    [Fact]
    public void NullChecksByKindOfValue()
    {
        Assert.True(CTool.IsNullable("text"));
        Assert.True(CTool.IsNullable<int?>(5));
        Assert.False(CTool.IsNullable(5));

        Assert.True(CTool.IsNull<string>(null));
        Assert.False(CTool.IsNull("text"));
        Assert.True(CTool.IsNull<int?>(null));
        Assert.False(CTool.IsNull<int?>(0));
        // The value -1 is not a defined member of the enum, so it counts as null, while a defined
        // member does not.
        Assert.True(CTool.IsNull((RoadStateType)(-1)));
        Assert.False(CTool.IsNull(RoadStateType.Broken));
        Assert.True(CTool.IsNull(5));
    }

    [Fact]
    public void LookAtTargetTurnsByAtMostTheSpeedForTheFrame()
    {
        Transform turret = new GameObject("Turret").transform;
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(0f, 2f, 0f);
        Assert.True(CTool.GetDirection(turret, target) == new Vector3(0f, 2f, 0f));

        // Speed times deltaTime gives the most a call may turn: 90 × 0.5 = 45 degrees.
        Time.deltaTime = 0.5f;
        CTool.LookAtTarget2D(turret, target, 90f);
        Assert.True(turret.rotation * Vector3.right == new Vector3(0.70710677f, 0.70710677f, 0f));
        CTool.LookAtTarget2D(turret, target, 90f);
        // The second call reaches the target's 90 degrees, and the third must not turn past it.
        CTool.LookAtTarget2D(turret, target, 90f);
        Assert.True(turret.rotation * Vector3.right == new Vector3(0f, 1f, 0f));
        // With the extra argument of 90, the turret turns back by one step of 45 degrees.
        CTool.LookAtTarget2D(turret, target, 90f, 90f);
        Assert.True(turret.rotation * Vector3.right == new Vector3(0.70710677f, 0.70710677f, 0f));

        Transform camera = new GameObject("Camera").transform;
        target.position = new Vector3(2f, 0f, 0f);
        // The speed here is in radians. With deltaTime still 0.5, π/2 gives a 45-degree step from
        // facing z toward the target on x.
        CTool.LookAtTarget(camera, target, (float)Math.PI / 2f);
        Assert.True(camera.forward == new Vector3(0.70710677f, 0f, 0.70710677f));
    }

    [Fact]
    public void InstantiateAndPoolCopyThePrefabUnderTheParent()
    {
        Assert.Equal("New Game Object", CTool.InstantiateGameObject().name);
        GameObject prefab = new GameObject("Cone");
        prefab.transform.position = new Vector3(1f, 1f, 0f);
        SpriteRenderer prefabSprite = prefab.AddComponent<SpriteRenderer>();
        Transform parent = new GameObject("Pool").transform;
        parent.position = new Vector3(5f, 0f, 0f);

        // Unlike Object.Instantiate, this copy keeps the prefab's name with no "(Clone)" added.
        Assert.Equal("Cone", CTool.InstantiateGameObject(prefab).name);
        GameObject named = CTool.InstantiateGameObject(prefab, "Cone A", parent);
        Assert.Equal("Cone A", named.name);
        Assert.Same(parent, named.transform.parent);
        // Parenting keeps the world position, so the copy stays at the prefab's (1, 1, 0) even
        // though the parent is at (5, 0, 0).
        Assert.True(named.transform.position == prefab.transform.position);

        List<SpriteRenderer> pool = CTool.GeneratePool<SpriteRenderer>(prefab, parent, 3);
        Assert.Equal(3, pool.Count);
        Assert.All(pool, s => Assert.False(s.gameObject.activeSelf));
        Assert.All(pool, s => Assert.Same(parent, s.transform.parent));
        // Adding the prefab's own renderer and then subtracting one shows that the three pooled
        // renderers are distinct and that none of them is the prefab's.
        Assert.Equal(3, new HashSet<SpriteRenderer>(pool) { prefabSprite }.Count - 1);
        // The prefab has no Animator, so every pool entry is null.
        Assert.All(CTool.GeneratePool<Animator>(prefab, parent, 2), Assert.Null);
    }

    [Fact]
    public void ExtensionsSetCompareSplitPickAndFormat()
    {
        Vector2 vector2 = new Vector2(1f, 2f);
        // The Set methods return changed copies and leave the original vector as it was.
        Assert.True(vector2.SetX(5f) == new Vector2(5f, 2f) && vector2.SetY(5f) == new Vector2(1f, 5f) && vector2 == new Vector2(1f, 2f));
        Vector3 vector3 = new Vector3(1f, 2f, 3f);
        Assert.True(vector3.SetX(0f) == new Vector3(0f, 2f, 3f) && vector3.SetY(0f) == new Vector3(1f, 0f, 3f) && vector3.SetZ(0f) == new Vector3(1f, 2f, 0f));
        Assert.True(vector3.SetXY(0f, 0f) == new Vector3(0f, 0f, 3f) && vector3.SetXZ(0f, 0f) == new Vector3(0f, 2f, 0f) && vector3.SetYZ(0f, 0f) == new Vector3(1f, 0f, 0f));
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), Color.white.SetR(0.1f).SetG(0.2f).SetB(0.3f).SetA(0.4f));
        // Every component must be at least the other's, so a larger x does not make up for a
        // smaller y.
        Assert.False(new Vector2(2f, 0f).IsGreaterThanOrEqual(new Vector2(1f, 1f)));
        Assert.True(new Vector2(1f, 1f).IsGreaterThanOrEqual(new Vector2(1f, 1f)));
        Assert.False(new Vector3(1f, 1f, 0f).IsGreaterThanOrEqual(new Vector3(1f, 1f, 1f)));

        Assert.Equal(3, CToolExtension.Last(new List<int> { 1, 2, 3 }));
        // A space goes before each capital letter after the first, so the run "UI" splits into "U
        // I".
        Assert.Equal("Road Tile U I Tile", "RoadTile".SplitOnCamelCase() + " " + "UITile".SplitOnCamelCase());
        Assert.Equal("Road", "road".UppercaseFirst());
        Assert.Equal("", ((string)null).UppercaseFirst());
        Assert.True('a'.IsEnglishLetter() && 'Z'.IsEnglishLetter());
        Assert.False('é'.IsEnglishLetter() || '1'.IsEnglishLetter());

        List<int> list = new List<int> { 1, 2, 3, 4, 5 };
        Assert.Contains(list.GetRandom(), list);
        Assert.InRange(list.GetRandomIndex(), 0, 4);
        int removed = list.GetRandomAndRemove();
        Assert.Equal(4, list.Count);
        Assert.DoesNotContain(removed, list);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new SortedSet<int>(list) { removed });
        for (int i = 0; i < 100; i++)
        {
            // Across 100 calls, 0 never gives true and 100 always does.
            Assert.False(0.RandomBool());
            Assert.True(100.RandomBool());
        }
        IList<int> shuffled = list.RandomShuffleList();
        Assert.Equal(new SortedSet<int>(list), new SortedSet<int>(shuffled));
        // The shuffle returns a new list with the same elements.
        Assert.NotSame(list, shuffled);

        // Minutes are not folded into hours: 3700 seconds gives "61:40". The "#00:00" format pads
        // the minutes to two digits.
        Assert.Equal("1:30 61:40 01:30", 90f.FloatToTime("#0:00") + " " + 3700f.FloatToTime("#0:00") + " " + 90f.FloatToTime("#00:00"));
        // The formats without a minute field show seconds and then the fraction: 75.25 gives
        // "15:25", or "15:2" with one decimal place.
        Assert.Equal("15:25 15:2 1:15.25 1:15.250", 75.25f.FloatToTime("00.00") + " " + 75.25f.FloatToTime("00.0") + " " + 75.25f.FloatToTime("0:00.00") + " " + 75.25f.FloatToTime("0:00.000"));
        // A format the method does not recognise gives "error".
        Assert.Equal("error", 1f.FloatToTime("hh:mm"));
    }

    /// <summary>
    /// Compares floats to within 1e-4, so results from rotation math can match their expected
    /// values.
    /// </summary>
    private class FloatNear : IEqualityComparer<float>
    {
        public bool Equals(float p_a, float p_b)
        {
            return Math.Abs(p_a - p_b) < 1e-4f;
        }

        public int GetHashCode(float p_value)
        {
            // Every float gets the same hash, so the comparison always falls through to Equals.
            return 0;
        }
    }
}
