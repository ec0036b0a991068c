// The engine's remaining part: the game's scene laid out in code as the scene file would hold it,
// and its frames played with the player's keys.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Scene
{
    public readonly PlayerController Maus;
    public readonly Animator MausAnimator;
    public readonly CameraController Camera;
    public readonly SkinnedMeshRenderer Face;
    public readonly GameManager GameManager;
    public readonly SpriteRenderer Shadow;
    public readonly GameObject Arm;
    public readonly Animator ArmAnimator;
    public readonly TickleSpot Spot;
    public readonly Transform Inside;

    public Scene()
    {
        // Empties the engine's static scene first, so the previous Scene's objects stop updating
        // and Time.time restarts at 0.
        Engine.Clear();
        // A sphere of radius 5 at the origin; the mouse starts 1 above it, and the tests expect it
        // 5.5 from the centre after a frame, which is the radius plus _bodySurfaceOffset.
        var body = new GameObject("Body").AddComponent<SphereCollider>();
        body.radius = 5;

        var maus = new GameObject("Maus");
        maus.transform.position = new Vector3(0, 6, 0);
        var animations = maus.AddComponent<PlayMausAnimations>();
        Maus = maus.AddComponent<PlayerController>();
        Set(Maus, "_bodySurface", body, "_bodySurfaceOffset", .5f, "_moveSpeed", .1f, "_rotationSpeed", 3f, "playMausAnimations", animations);
        var model = new GameObject("Maus_Model");
        MausAnimator = model.AddComponent<Animator>();
        // Added on the model, because Animator.Advance calls an event only on behaviours of its
        // own GameObject; it fires once the state has played 1 second.
        MausAnimator.AddEvent("Maus_Tickling_Horror", 1, "Tickling_Is_Done");
        Set(model.AddComponent<MausAnimatonEvent>(), "playMausAnimations", animations);
        Set(animations, "animator", MausAnimator);

        Camera = new GameObject("Camera").AddComponent<CameraController>();
        Set(Camera, "_player", Maus, "_playerDistance", 4f);

        Face = new GameObject("Face").AddComponent<SkinnedMeshRenderer>();
        // The same object is given as the default expression below.
        Face.material = new Material { name = "default" };
        var faces = new GameObject("Facial_Expressions").AddComponent<ChangeFacialExpressions>();
        Set(faces, "_Facial_Expressions", Face, "mat_Facial_Expression_Default", Face.material,
            "mat_Facial_Expression_Giggle", new Material { name = "giggle" }, "mat_Facial_Expression_Laugh", new Material { name = "laugh" });

        GameManager = new GameObject("GameManager").AddComponent<GameManager>();

        var hand = new GameObject("Bob_Hand");
        hand.transform.position = new Vector3(7, 0, 0);
        Shadow = new GameObject("Shadow").AddComponent<SpriteRenderer>();
        Shadow.material = new Material();
        Arm = new GameObject("Arm");
        ArmAnimator = Arm.AddComponent<Animator>();
        // Inactive, so Engine.Step doesn't advance its Animator until it is shown.
        Arm.SetActive(false);
        var handController = hand.AddComponent<HandController>();
        Set(handController, "shadow", Shadow, "animator", ArmAnimator, "arm", Arm.transform, "_body", body);

        var spot = new GameObject("TickleSpot");
        // Radius 6, tilted .35 radians from +y toward +z: about (0, 5.64, 2.06), some 2.09 from
        // the mouse's start.
        spot.transform.position = new Vector3(0, 6 * MathF.Cos(.35f), 6 * MathF.Sin(.35f));
        Inside = new GameObject("Inside").transform;
        Inside.localScale = new Vector3(0, 0, 0);
        Spot = spot.AddComponent<TickleSpot>();
        Set(Spot, "_player", Maus, "_body", body, "_inside", Inside, "playMausAnimations", animations,
            "gameManager", GameManager, "hand", handController, "changeFacialExpressions", faces);
    }

    public float Distance => Vector3.Distance(Maus.transform.position, Spot.transform.position);
    /// <summary>
    /// The unboxing cast throws unless the private field is a float.
    /// </summary>
    public float TickleLevel => (float)Field(Spot, "tickleLevel").GetValue(Spot);

    /// <summary>Plays a line "[FRAMES] [v=N] [h=N] [fire]" at 60 frames a second; false when it can't be read.</summary>
    public bool PlayLine(string line)
    {
        // An empty line plays one frame with both axes at 0.
        int frames = 1;
        float vertical = 0, horizontal = 0, value = 0;
        bool fire = false;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Length > 2 keeps a bare "v=" from counting as a number; "v=-1" gives -1.
            var number = word.Length > 2 && float.TryParse(word[2..], CultureInfo.InvariantCulture, out value);
            // Any other word must be a frame count of at least 1, and a later count replaces an
            // earlier one; otherwise false returns before any axis is set.
            if (word == "fire") fire = true;
            else if (number && word.StartsWith("v=")) vertical = value;
            else if (number && word.StartsWith("h=")) horizontal = value;
            else if (!int.TryParse(word, out frames) || frames < 1) return false;
        }
        // Set on every line, so an axis the line leaves out drops back to 0.
        Input.SetAxis("Vertical", vertical);
        Input.SetAxis("Horizontal", horizontal);
        for (var i = 0; i < frames; i++)
        {
            // Pressed before the first frame only; Engine.Step clears pressed buttons at its end,
            // so GetButtonDown sees it for one frame.
            if (fire && i == 0) Input.PressButton("Fire1");
            // Fixed steps, so "60" plays one second.
            Engine.Step(1 / 60f);
        }
        return true;
    }

    public override string ToString() =>
        $"t={Time.time:0.00} maus {V(Maus.transform.position)} fwd {V(Maus.transform.forward)} {MausAnimator.state}"
        + $" | camera {V(Camera.transform.position)} fwd {V(Camera.transform.forward)}"
        + $" | spot distance {Distance:0.00} tickle {TickleLevel} inside {Inside.localScale.x:0.00} | face {Face.material.name}"
        + $" | shadow {Shadow.material.color.a:0.0} arm {(Arm.activeSelf ? "shown" : "hidden")} {ArmAnimator.state}";

    private static string V(Vector3 v) => $"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})";

    /// <summary>
    /// Finds private fields of the runtime type but not those declared in a base class; a missing
    /// name gives null.
    /// </summary>
    private static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>Fills serialized fields by name, as the engine's scene loading does.</summary>
    public static void Set(object target, params object[] namesAndValues)
    {
        // Takes name, value pairs; a name with no field throws NullReferenceException at SetValue.
        for (var i = 0; i < namesAndValues.Length; i += 2) Field(target, (string)namesAndValues[i]).SetValue(target, namesAndValues[i + 1]);
    }
}
