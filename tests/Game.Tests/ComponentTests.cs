/*
 * Exercises single game components on the stub engine. Each test builds its objects, mostly
 * through Make, then advances time with Host.Frame or Host.Run and checks rotations, positions,
 * active flags, log output or a saved file. Some tests first call Start and then use the game's UI
 * panels and object pools. The others need only the objects they make.
 */
using System.IO;
using System.Linq;
using Assets.Script;
using Jalviro;
using PathologicalGames;
using UnityEngine;
using welvabex;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// AddComponent on an inactive object does not enable the component, so setup runs first and
    /// only SetActive(true) activates it with those values already in place. Asking for a
    /// RectTransform replaces the plain Transform, as GameObject.Attach does.
    /// </summary>
    static T Make<T>(string name, System.Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Compares quaternions component by component to within 0.001, because a product of rotations
    /// is not exact in float.
    /// </summary>
    static void Near(Quaternion a, Quaternion b)
    {
        foreach (var (x, y) in new[] { (a.x, b.x), (a.y, b.y), (a.z, b.z), (a.w, b.w) })
            Assert.InRange(x - y, -1e-3f, 1e-3f);
    }

    [Fact]
    public void FitSafeAreaMovesEachEdgeByItsInset()
    {
        LyGames.safeInsets = new SafeInsets { left = 10, top = 20, right = 30, bottom = 40 };
        var rect = Make<RectTransform>("SafeArea");
        rect.gameObject.AddComponent<FitSafeArea>();
        Host.Frame();

        // The insets 10, 20, 30, 40 (left, top, right, bottom) give offsetMin = (left, bottom) =
        // (10, 40) and offsetMax = (-right, -top) = (-30, -20).
        Assert.Equal(new Vector2(10, 40), rect.offsetMin);
        Assert.Equal(new Vector2(-30, -20), rect.offsetMax);
    }

    [Fact]
    public void RotateColSpinsAboutAWorldOrALocalAxis()
    {
        var start = Quaternion.AngleAxis(90, Vector3.up);
        var world = Make<RotateCol>("World", r => { r.zhou = Zhou.x; r.transform.rotation = start; });
        var self = Make<RotateCol>("Self", r => { r.zhou = Zhou.x; r.isWorld = false; r.transform.rotation = start; });
        Host.Run(1);

        // The world-axis turn multiplies start on the left and the self-axis turn on the right,
        // the same order Transform.Rotate uses. The results differ because start is already a 90
        // degree turn about y.
        var turn = Quaternion.AngleAxis(30, Vector3.right);
        Near(turn * start, world.transform.rotation);
        Near(start * turn, self.transform.rotation);
    }

    [Fact]
    public void AComboPopUpHidesAfterPointEightSeconds()
    {
        Start();
        var hud = UIManager.Instance.GetPanel<Panel_Game>();
        var combos = Panel<Panel_Game>().Find("Panel/lianJi");
        hud.LianJi(3);
        // A combo of 3 shows only the second of the five pop-ups.
        Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(0, 5).Select(i => combos.GetChild(i).gameObject.activeSelf));

        Host.Run(0.5f);
        // A second combo at 0.5 s restarts the timer. At 1.0 s the pop-up still shows, though the
        // first call alone would have hidden it at 0.8 s. By 1.4 s it is gone, 0.9 s after the
        // second call.
        hud.LianJi(3);
        Host.Run(0.5f);
        Assert.True(combos.GetChild(1).gameObject.activeSelf);
        Host.Run(0.4f);
        Assert.False(combos.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void PooledEffectsRecycleThemselves()
    {
        Start();
        // With a 0.5 s delay the effect is still active at 0.4 s and inactive by 0.6 s.
        var fx = Make<RecycleCtrl>("Fx", r => r.DelayTime = 0.5f, PoolManager.Pools["ObjPool"].transform);
        var pool = PoolManager.Pools["UIPool"];
        var fly = pool.Spawn("HD_Fly");
        fly.GetComponent<HD_FlyCtrl>().Fly(new Vector3(10, 20, 0), new Vector3(-30, 50, 0));
        Host.Frame();
        // After one frame the flyer's y has moved at most 2 from its start of 20.
        Assert.InRange(fly.position.y, 20, 22);

        Host.Run(0.4f);
        Assert.True(fx.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(fx.gameObject.activeSelf);
        Host.Run(1);
        // About 1.6 s in, the flyer is back at its start, and its children sit at the target with
        // zero scale. It stays active for another half second.
        Assert.Equal(new Vector3(10, 20, 0), fly.position);
        for (int i = 0; i < fly.childCount; i++)
        {
            Assert.Equal(new Vector3(-30, 50, 0), fly.GetChild(i).position);
            Assert.Equal(Vector3.zero, fly.GetChild(i).localScale);
        }
        Assert.True(fly.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.False(fly.gameObject.activeSelf);
        // Spawning again returns the same instance, so the deactivated flyer went back to the pool
        // and is reused.
        Assert.Same(fly, pool.Spawn("HD_Fly"));
    }

    [Fact]
    public void JellyBridgePinsTheMiddleRowOfAGrid()
    {
        var grid = Make<UnityJellySprite>("Bridge", j => { j.m_Style = JellySprite.PhysicsStyle.Grid; j.m_GridRows = 4; j.m_GridColumns = 3; j.gameObject.AddComponent<JellyBridge>(); });
        Make<UnityJellySprite>("Ball", j => j.gameObject.AddComponent<JellyBridge>());
        Host.Frame();

        // Four rows of three give twelve points. i / 3 == 2 marks points 6 to 8 (row index 2) as
        // the only kinematic ones.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i / 3 == 2), grid.ReferencePoints.Select(p => p.GameObject.GetComponent<Rigidbody2D>().isKinematic));
        // The Ball is not set to the Grid style, so its JellyBridge logs this message.
        Assert.Contains("JellyBridges can only be used on JellySprites using a Grid style configuration", Output);
    }

    [Fact]
    public void TheCameraFollowsAJellySprite()
    {
        var jelly = Make<UnityJellySprite>("Jelly", j => j.transform.position = new Vector3(5, 7, 0));
        var camera = Make<JellyCameraFollow>("Camera", c => { c.m_FollowSprite = jelly; c.transform.position = new Vector3(0, 0, -10); });
        Host.Frame();
        // The camera takes the sprite's x and y but keeps its own z of -10, and it follows again
        // after the sprite moves.
        Assert.Equal(new Vector3(5, 7, -10), camera.transform.position);

        jelly.transform.position = new Vector3(1, 2, 0);
        Host.Frame();
        Assert.Equal(new Vector3(1, 2, -10), camera.transform.position);
    }

    [Fact]
    public void AMiddleClickSavesThePictureAsAPng()
    {
        Make<ModelGetPicture>("Model", m => m.render = new RenderTexture(320, 240, 24));
        Host.MiddleClick(540, 960);

        // The file is named .jpg but holds PNG data: the standard eight-byte PNG signature, then
        // the IHDR chunk. That chunk's big-endian width and height are 0x140 = 320 and 0xF0 = 240,
        // the render texture's size.
        var png = File.ReadAllBytes(Path.Combine(SaveFolder, "House0.jpg"));
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8));
        Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
        Assert.Equal(new byte[] { 0, 0, 1, 64, 0, 0, 0, 240 }, png.Skip(16).Take(8));
    }
}
