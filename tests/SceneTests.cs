/*
 * Exercises scene components through the World test base: each test builds objects inside
 * Engine.BuildScene, advances with Engine.Frame so their startup code runs, then asserts on the
 * resulting state. The part tests follow one object from registration in CloneablePartManager,
 * through cloning onto a car's wheel corners, to purge or destruction. The rest check small
 * helpers, level loading, price parsing and lookup tables. Destruction is checked only after a
 * further Frame, because Unity defers Object.Destroy to the end of the frame and its overloaded ==
 * null only turns true afterwards.
 */
using UnityEngine;
using Xunit;

public class SceneTests : World
{
    [Fact]
    public void CloneablePartRegistersOnceAndThePurgeEmptiesTheManager()
    {
        CloneablePart first = null;
        CloneablePart duplicate = null;
        Engine.BuildScene(() =>
        {
            Add<CloneablePartManager>("Parts");
            first = Add<CloneablePart>("Wheel A");
            first.m_Id = "wheel";
            duplicate = Add<CloneablePart>("Wheel B");
            duplicate.m_Id = "wheel";
        });
        // One frame lets the manager claim the first part with id "wheel"; the second part with
        // the same id is destroyed rather than registered, so it reads as null below.
        Engine.Frame();

        Assert.Same(first, CloneablePartManager.comp.GetPart("wheel"));
        // A registered part is kept as an inactive child of the manager's object.
        Assert.False(first.gameObject.active);
        Assert.Same(CloneablePartManager.go.transform, first.transform.parent);
        Assert.True(duplicate == null);
        Assert.Null(CloneablePartManager.comp.GetPart("none"));

        // Purge drops the lookup at once, but the part object itself is gone only after the next
        // frame.
        CloneablePartManager.comp.Purge();
        Assert.Null(CloneablePartManager.comp.GetPart("wheel"));
        Engine.Frame();
        Assert.True(first == null);
    }

    [Fact]
    public void CarWheelsCloneTheTemplateOntoTheFourCorners()
    {
        CarWheels wheels = null;
        CloneableWheel template = null;
        Engine.BuildScene(() =>
        {
            Add<CloneablePartManager>("Parts");
            template = Add<CloneableWheel>("Wheel");
            template.m_Id = "wheel";
            // Worked values: back radius 0.5 × 1.2 = 0.6, front radius 0.5 × 0.8 = 0.4, and the
            // back model scale becomes (width 1.5, radius 1.2, radius 1.2).
            template.m_Radius = 0.5f;
            template.m_FrontRadiusScale = 0.8f;
            template.m_BackRadiusScale = 1.2f;
            template.m_BackWidthScale = 1.5f;
            wheels = Add<CarWheels>("Car");
            wheels.m_BackLeft = new GameObject("BL").transform;
            wheels.m_BackRight = new GameObject("BR").transform;
            wheels.m_FrontLeft = new GameObject("FL").transform;
            wheels.m_FrontRight = new GameObject("FR").transform;
            wheels.m_FrontRight.position = new Vector3(1f, 0f, 2f);
        });
        Engine.Frame();
        // Colliders are added before the models are created; each model is then expected to link
        // to the collider of its corner, and the collider object to sit on layer 8.
        wheels.AddWheelColliders();
        Assert.NotNull(wheels.colliderFR);
        Assert.Equal(8, wheels.colliderFR.gameObject.layer);
        wheels.CreateWheelModels(CloneablePartManager.comp.GetPart("wheel").gameObject);
        Engine.Frame();

        Assert.Equal(0.6f, wheels.colliderBL.radius, 4);
        Assert.Equal(0.4f, wheels.colliderFR.radius, 4);
        CarWheel frontRight = wheels.m_FrontRight.gameObject.GetComponentInChildren<CarWheel>();
        CarWheel backLeft = wheels.m_BackLeft.gameObject.GetComponentInChildren<CarWheel>();
        // Only the front-right and back-left models are checked: the first is flipped, the second
        // is not.
        Assert.True(frontRight.isFlipped);
        Assert.False(backLeft.isFlipped);
        Assert.Same(wheels.colliderFR, frontRight.wheelCollider);
        Assert.Equal(new Vector3(1f, 0f, 2f), frontRight.transform.position);
        Assert.Equal(new Vector3(1.5f, 1.2f, 1.2f), backLeft.transform.localScale);
        // The clone carries no CloneablePart, so only the template stays registered, as the last
        // assertion confirms.
        Assert.Null(frontRight.GetComponent<CloneablePart>());
        // Removing and re-adding colliders yields 0.6 again, so the radius is taken from the
        // template each time rather than compounded.
        wheels.RemoveWheelColliders();
        wheels.AddWheelColliders();
        Assert.Equal(0.6f, wheels.colliderBL.radius, 4);

        wheels.DestroyWheelModels();
        Engine.Frame();
        Assert.True(frontRight == null);
        Assert.Same(template, CloneablePartManager.comp.GetPart("wheel"));
    }

    [Fact]
    public void TheStuntSceneCarGetsItsWheelsAsItStarts()
    {
        // One frame after the stunt scene is built, the car has its colliders and wheel models
        // linked together.
        Engine.BuildScene(StuntScene.Build);
        Engine.Frame();
        CarWheels wheels = Car.comp.GetComponent<CarWheels>();
        Assert.NotNull(wheels.colliderBL);
        Assert.Same(wheels.colliderBL, wheels.m_BackLeft.gameObject.GetComponentInChildren<CarWheel>().wheelCollider);
    }

    [Fact]
    public void GameObjectUtilsActivateDeactivateAndCount()
    {
        GameObject parent = new GameObject("Parent");
        GameObject child = new GameObject("Child");
        child.transform.parent = parent.transform;
        GameObject other = new GameObject("Other");
        // The trailing null entry means every helper below has to pass over nulls in the array.
        GameObject[] both = new GameObject[] { parent, other, null };

        Dravevia.GameObjectUtils.DeactivateRecursively(both);
        Assert.False(child.active);
        Assert.False(other.active);
        // With false, only the listed objects are switched on; the child stays off until the
        // recursive call.
        Dravevia.GameObjectUtils.Activate(both, false);
        Assert.True(parent.active);
        Assert.False(child.active);
        Dravevia.GameObjectUtils.ActivateRecursively(both);
        Assert.True(child.active);

        Assert.Equal(3, Dravevia.GameObjectUtils.NumActive(false));
        Assert.Equal(2, Dravevia.GameObjectUtils.NumActive(true));
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectThroughALevelLoad()
    {
        GameObject kept = null;
        GameObject dropped = null;
        Engine.RegisterLevel("next", () => new GameObject("Loaded"));
        Engine.BuildScene(() =>
        {
            kept = Add<DontDestroyOnLoad>("Kept").gameObject;
            dropped = new GameObject("Dropped");
        });
        // The load keeps the DontDestroyOnLoad object, adds the level's new object and drops the
        // rest, leaving two for NumActive(true).
        Application.LoadLevel("next");
        Assert.True(kept != null);
        Assert.True(dropped == null);
        Assert.Equal(2, Dravevia.GameObjectUtils.NumActive(true));
    }

    [Fact]
    public void SceneComponentsDoTheirSmallJobs()
    {
        PhysicMaterial ice = new PhysicMaterial("Ice");
        DrivingSurface surface = null;
        Electric electric = null;
        CollectionImageMap images = null;
        Engine.BuildScene(() =>
        {
            // DrivingSurface is expected to give its collider the material held by
            // PhysicMaterials.
            Add<PhysicMaterials>("Materials").m_PhysicMaterials = new PhysicMaterial[] { ice };
            surface = Add<DrivingSurface>("Road");
            surface.gameObject.AddComponent<Collider>();
            electric = Add<Electric>("Engine");
            images = Add<CollectionImageMap>("Images");
        });
        Engine.Frame();
        Assert.Same(ice, surface.GetComponent<Collider>().material);
        Assert.Equal(4, electric.ID);
        Assert.Equal("Collection_Chassis_Utility_Taxi_Normal.png", images.GetImage("ID_taxi"));
        // Unknown ids throw KeyNotFoundException instead of returning null.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => images.GetImage("ID_none"));

        ObjectListAsset list = ScriptableObject.CreateInstance<ObjectListAsset>();
        list.m_Objects = new Object[] { ice, null, new PhysicMaterial("ICE") };
        list = (ObjectListAsset)Object.Instantiate(list);
        // The lookup ignores case and the null entry, returns the first match ("Ice" before
        // "ICE"), and also filters by type, so asking for a Material finds nothing.
        Assert.Same(ice, list.GetObject<PhysicMaterial>("ICE"));
        Assert.Null(list.GetObject<Material>("ice"));
        Assert.Null(list.GetObject<PhysicMaterial>("snow"));
    }

    [Fact]
    public void AndroidPricesAndCurrencies()
    {
        // Each expected result drops a single leading non-digit character and leaves a price
        // starting with a digit unchanged; a price with no known symbol defaults to USD.
        Assert.Equal("0.99", AndroidUtils.FormatPrice("$0.99"));
        Assert.Equal("1.49", AndroidUtils.FormatPrice("1.49"));
        Assert.Equal("$2.00", AndroidUtils.FormatPrice("U$2.00"));
        Assert.Equal("GBP", AndroidUtils.GetCurrencyCode("\u00a30.79"));
        Assert.Equal("EUR", AndroidUtils.GetCurrencyCode("\u20ac0.89"));
        Assert.Equal("USD", AndroidUtils.GetCurrencyCode("0.99"));
    }
}
