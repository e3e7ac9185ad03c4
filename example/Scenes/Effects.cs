// Host-only scene "Effects": the effect scripts on the objects they belong to, on a ground of layer 8.
// A sinking dead soldier (DeathMovement), a smoke puff (destroyMe), a pushed ragdoll (DestroyRagdoll),
// a falling turret (TurretBurry), a crate, a beam, a fire effect, a car, the scene settings, and buttons
// wired as a designer would: DestroyCrate, FireBeam, CreateWheelColliders, ReadBounds, ClearBounds.
using System.Globalization;
using System.Linq;
using LostPolygon.SwiftShadows;
using UnityEngine;

public static partial class SceneBuilder
{
    /// <summary>
    /// Places each effect script apart from the others on x and z. Buttons fire one-off actions and
    /// readouts report each object's state every frame.
    /// </summary>
    static void BuildEffects()
    {
        // Ground sits at index 8, so NameToLayer below returns 8.
        LayerMask.Names = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };
        MakeCamera(new Vector3(0, 10, -10));
        BoxCollider ground = Make<BoxCollider>("Ground");
        ground.gameObject.layer = LayerMask.NameToLayer("Ground");
        // The top of the 40 by 40 ground lies at height 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(40, 1, 40);

        // a unit that died by animation, as NPCBehaviour leaves it
        GameObject soldier = Make("DeadSoldier", null, typeof(BoxCollider), typeof(MeshRenderer), typeof(DeathMovement));
        soldier.transform.position = new Vector3(-6, 1, 0);
        // The soldier becomes a 0.6 × 2 × 0.6 post whose centre is 1 above the ground.
        soldier.transform.localScale = new Vector3(0.6f, 2, 0.6f);

        var puff = Make<destroyMe>("SmokePuff");
        puff.gameObject.AddComponent<ParticleSystem>();
        puff.transform.position = new Vector3(-3, 1, 0);
        // This is the lifetime handed to destroyMe. The readout switches to "destroyed" once the
        // object is gone.
        puff.deathtimer = 5;

        // a ragdoll pushed away by a constant force, with limbs as child colliders
        GameObject ragdoll = Make("Ragdoll", null, typeof(Rigidbody), typeof(BoxCollider), typeof(ConstantForce));
        ragdoll.transform.position = new Vector3(0, 0.7f, 4);
        // The constant push is 3 along +x.
        ragdoll.GetComponent<ConstantForce>().force = new Vector3(3, 0, 0);
        // The body, head and legs give the three colliders counted against "/3" in the ragdoll
        // readout.
        Make<SphereCollider>("Head", ragdoll.transform).transform.localPosition = new Vector3(0, 0.7f, 0);
        Make<BoxCollider>("Legs", ragdoll.transform).transform.localPosition = new Vector3(0, -0.2f, 0);
        var ragdollScript = ragdoll.AddComponent<DestroyRagdoll>();
        // DestroyRagdoll receives this same ConstantForce. The readout shows "removed" once that
        // field is null.
        ragdollScript.force = ragdoll.GetComponent<ConstantForce>();

        GameObject turret = Make("Turret", null, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(TurretBurry));
        // The turret starts 3 above the ground with a Rigidbody, and the readout follows its
        // collider, gravity and mass.
        turret.transform.position = new Vector3(4, 3, 0);

        GameObject crate = Make("Crate", null, typeof(BoxCollider), typeof(MeshRenderer), typeof(DestroyObject));
        crate.transform.position = new Vector3(6, 0.5f, 4);

        var beam = Make<rayshoot>("Beam");
        beam.Trail = beam.gameObject.AddComponent<LineRenderer>();
        beam.StartPoint = new Vector3(0, 1, -4);
        // The beam runs along +x from x 0 to 8 at height 1. FireBeam calls DrawRay, and the
        // readout shows the trail's first two points.
        beam.AimPoint = new Vector3(8, 1, -4);

        var fire = Make<particleColorChanger>("FireEffect");
        fire.transform.position = new Vector3(-6, 0, 4);
        ParticleSystem flames = Make<ParticleSystem>("Flames", fire.transform), sparks = Make<ParticleSystem>("Sparks", fire.transform);
        // One named colour change covers both child particle systems with the same gradient.
        fire.colorChangeList = new[]
        {
            new particleColorChanger.colorChange
            {
                Name = "Fire", colored_ParticleSystem = new[] { flames, sparks },
                customer_Gradient = new Gradient { Start = Color.red, End = new Color(1, 0.8f, 0) }
            }
        };

        // a car turned to face +x, its wheels and centre-of-mass marker as children
        GameObject car = Make("Car", null, typeof(Rigidbody), typeof(BoxCollider));
        car.transform.position = new Vector3(10, 0.5f, -6);
        // A yaw of 90 turns local +z to world +x, so the wheels' local z of ±1.4 lies along world
        // x.
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        car.GetComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        var carScript = car.AddComponent<CarCreating>();
        carScript.rb = car.GetComponent<Rigidbody>();
        carScript.com = Make("CenterOfMass", car.transform).transform;
        // The centre-of-mass marker is moved down and forward in the car's local space.
        carScript.com.localPosition = new Vector3(0, -0.3f, 0.4f);
        carScript.LeftFrontWheel = CarWheel("LeftFrontWheel", car.transform, -1, 1.4f);
        carScript.RightFrontWheel = CarWheel("RightFrontWheel", car.transform, 1, 1.4f);
        carScript.LeftRearWheel = CarWheel("LeftRearWheel", car.transform, -1, -1.4f);
        carScript.RightRearWheel = CarWheel("RightRearWheel", car.transform, 1, -1.4f);

        Make<SetActiveScene>("SceneSettings").SceneName = "Effects";

        // the shadow package's bounds cache, asked about the soldier and a trigger without a renderer
        var trigger = Make<BoxCollider>("TriggerZone");
        trigger.isTrigger = true;
        trigger.transform.position = new Vector3(0, 0.5f, -8);
        // The cache is a plain object, not a component: ReadBounds queries it and ClearBounds
        // empties it.
        var bounds = new ColliderToRendererBoundsCache();

        Transform canvas = MakeCanvas();
        MakeButton("DestroyCrate", canvas, () => crate.GetComponent<DestroyObject>().DestroyItself());
        MakeButton("FireBeam", canvas, () => beam.DrawRay());
        MakeButton("CreateWheelColliders", canvas, () => carScript.CreateWheelColliders());
        MakeButton("ReadBounds", canvas, () =>
        {
            // The soldier has a MeshRenderer and the trigger has none, so the two log lines set a
            // found bound against "no renderer".
            foreach (Collider c in new Collider[] { soldier.GetComponent<BoxCollider>(), trigger })
            {
                // Skips a collider that has already been destroyed.
                if (c == null) continue;
                Bounds b;
                Debug.Log("Bounds of " + c.name + ": " + (bounds.GetRendererBoundsFromCollider(c, out b) ? b.ToString() : "no renderer"));
            }
        });
        MakeButton("ClearBounds", canvas, () => bounds.Clear());

        // Invariant culture keeps the same decimal separator on every system locale.
        Readout("ClockStatus", canvas, () => "t = " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        Readout("DeadSoldierStatus", canvas, () => soldier == null ? "destroyed" : "at " + soldier.transform.position);
        Readout("SmokePuffStatus", canvas, () => puff == null ? "destroyed" : "smoking");
        Readout("RagdollStatus", canvas, () => "at " + ragdoll.transform.position + ", push force " + (ragdollScript.force == null ? "removed" : "on")
            + ", colliders on " + ragdoll.GetComponentsInChildren<Collider>().Count(c => c.enabled) + "/3");
        Readout("TurretStatus", canvas, () => "at " + turret.transform.position + ", collider " + (turret.GetComponent<Collider>().enabled ? "on" : "off")
            + ", gravity " + (turret.GetComponent<Rigidbody>().useGravity ? "on" : "off") + ", mass " + turret.GetComponent<Rigidbody>().mass.ToString(CultureInfo.InvariantCulture));
        Readout("CrateStatus", canvas, () => crate == null ? "destroyed" : "standing");
        Readout("BeamStatus", canvas, () => "trail " + beam.Trail.positions[0] + " -> " + beam.Trail.positions[1]);
        Readout("FireEffectStatus", canvas, () => string.Join(", ", new[] { flames, sparks }.Select(p => p.name + " "
            + (p.colorOverLifetime.color == null ? "no colour" : p.colorOverLifetime.color.Start + " to " + p.colorOverLifetime.color.End))));
        // Only the four wheel children have names ending in "Wheel", so the middle part lists
        // their WheelCollider counts in child order. "fields set" appears once
        // LeftFrontWheelCollider is assigned.
        Readout("CarStatus", canvas, () => "centre of mass " + carScript.rb.centerOfMass + ", wheel colliders "
            + string.Join("/", car.GetComponentsInChildren<Transform>().Where(t => t.name.EndsWith("Wheel")).Select(t => t.GetComponents<WheelCollider>().Length))
            + (carScript.LeftFrontWheelCollider == null ? "" : ", fields set"));
        Readout("ActiveSceneStatus", canvas, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Places a wheel 0.3 below the car's origin at the given local x and z, with left wheels at -1
    /// and right wheels at 1.
    /// </summary>
    static Transform CarWheel(string name, Transform car, float x, float z)
    {
        Transform t = Make(name, car).transform;
        t.localPosition = new Vector3(x, -0.3f, z);
        return t;
    }
}
