/*
 * Builds each stunt level; Scenes.Register hooks it to every stunt's scene name. The lasting
 * objects come first, then the wheel template, then the car. After those come the stunt object
 * with its ChallengeManager and four challenges, then the UI with its renderers and popups, and
 * last the cameras. Order counts: Car.Start clones its wheels from the template whose id matches
 * m_WheelPartId, and Car.Awake looks up CarSpeed and CarLocators on its own object. StuntCommon
 * holds the in-stunt UI, the popups and the intro camera.
 */
using UnityEngine;

/// <summary>
/// Builds the stunt scene in code, as the game's scenes hold it: the wheel template, the car, the
/// four challenges with their start points, finish triggers, fail colliders and snapshot points,
/// the in-stunt UI with its popups, the scoreboard and the cameras.
/// </summary>
public static class StuntScene
{
    public static void Build()
    {
        Scenes.BuildLasting();

        // The template registers before the car's setup clones it.
        GameObject parts = new GameObject("Cloneable Parts");
        parts.AddComponent<CloneablePartManager>();
        CloneableWheel wheel = Scenes.Child(parts, "Wheel").AddComponent<CloneableWheel>();
        // Car.Start looks the template up by this id, so it must match the m_WheelPartId set on
        // the car below.
        wheel.m_Id = "Wheel";

        GameObject car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        // CarSpeed and CarLocators are added before Car because Car.Awake fetches them with
        // GetComponent.
        car.AddComponent<CarSpeed>();
        CarWheels wheels = car.AddComponent<CarWheels>();
        wheels.m_BackLeft = Scenes.Child(car, "Back Left").transform;
        wheels.m_BackRight = Scenes.Child(car, "Back Right").transform;
        wheels.m_FrontLeft = Scenes.Child(car, "Front Left").transform;
        wheels.m_FrontRight = Scenes.Child(car, "Front Right").transform;
        // Top is the only locator; the add-on sits under it because Car.GetAddOnAtLocation
        // searches a locator's children for a CarAddOn.
        GameObject top = Scenes.Child(car, "Top");
        car.AddComponent<CarLocators>().m_Locators = new Transform[] { top.transform };
        GameObject addOn = Scenes.Child(top, "Add-on");
        CarAddOnBit pendulum = new CarAddOnBit();
        pendulum.m_Animations = new Animation[] { Scenes.Child(addOn, "Pendulum").AddComponent<Animation>() };
        CarAddOn carAddOn = addOn.AddComponent<CarAddOn>();
        carAddOn.m_Bits = new CarAddOnBit[] { pendulum };
        carAddOn.m_ParticleEmitters = new ParticleEmitter[] { Scenes.Child(addOn, "Jet").AddComponent<ParticleEmitter>() };
        car.AddComponent<Car>().m_WheelPartId = wheel.m_Id;
        car.AddComponent<SpecialType>();

        GameObject stunt = new GameObject("Stunt");
        ChallengeManager challengeManager = stunt.AddComponent<ChallengeManager>();
        // The four challenges differ only in distance to the finish, from 100 metres for Novice up
        // to 250 for Pro, in steps of 50.
        challengeManager.m_NoviceChallenge = Challenge(stunt, "Novice", 100f);
        challengeManager.m_RookieChallenge = Challenge(stunt, "Rookie", 150f);
        challengeManager.m_ExpertChallenge = Challenge(stunt, "Expert", 200f);
        challengeManager.m_ProChallenge = Challenge(stunt, "Pro", 250f);
        stunt.AddComponent<Achievements>();

        GameObject ui = new GameObject("Stunt UI");
        NuiControlRenderer blend = Scenes.Renderer(ui, "Blend");
        NuiControlRenderer text = Scenes.Renderer(ui, "Stencil Text");
        InStuntUI inStuntUI = ui.AddComponent<InStuntUI>();
        inStuntUI.m_BlendRenderer = blend;
        inStuntUI.m_StencilTextRenderer = text;
        // The scoreboard and the popups below share the stencil text renderer made here, not a
        // renderer from the lasting objects.
        ui.AddComponent<StuntUI>();
        Scenes.Child(ui, "Scoreboard").AddComponent<Scoreboard>().m_TextRenderer = text;
        // StuntCommon sits on the stunt object, while its popups are children of the UI object.
        StuntCommon common = stunt.AddComponent<StuntCommon>();
        common.m_InStuntUI = inStuntUI;
        common.m_EndOfStuntPopupBox = Scenes.Popup<EndOfStuntPopupBox>(ui, "End Of Stunt", blend);
        common.m_EndOfStuntPopupBox.m_TextRenderer = text;
        common.m_LevelPassUsedPopup = Scenes.Popup<LevelPassUsedPopup>(ui, "Level Pass Used", blend);
        common.m_LevelPassUsedPopup.m_TextRenderer = text;
        common.m_ComingSoonPopupBox = Scenes.Popup<ComingSoonPopupBox>(ui, "Coming Soon", blend);
        common.m_ComingSoonPopupBox.m_TextRenderer = text;
        common.m_WonAMedalPopupBox = Scenes.Popup<WonAMedalPopupBox>(ui, "Won A Medal", blend);
        common.m_SocialPostConfirmPopupBox = Scenes.Popup<SocialPostConfirmPopupBox>(ui, "Social Post Confirm", blend);
        common.m_SocialPostConfirmPopupBox.m_TextRenderer = text;

        GameObject introCamera = new GameObject("Intro Camera");
        introCamera.AddComponent<Camera>();
        common.m_IntroCamera = introCamera.AddComponent<IntroCamera>();
        GameObject snapshotCamera = new GameObject("Social Snapshot Camera");
        // The snapshot camera renders into a 512 by 256 texture with a 24-bit depth buffer, with a
        // MeshRenderer child handed to its m_AppStore field.
        snapshotCamera.AddComponent<Camera>().targetTexture = new RenderTexture(512, 256, 24);
        snapshotCamera.AddComponent<SocialSnapshotCamera>().m_AppStore = Scenes.Child(snapshotCamera, "App Store Badge").AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// A challenge on the track ahead of the start: its finish at that distance, a fail collider
    /// beside the track and the snapshot taken from over the finish.
    /// </summary>
    static Challenge Challenge(GameObject stunt, string name, float length)
    {
        // The start point keeps its default position, so the track runs along +z from the origin.
        // For length 150 the finish is at (0, 0, 150), the fail collider at (20, 0, 75) beside the
        // track, and the snapshot looks from (8, 4, 140) at the finish.
        GameObject go = Scenes.Child(stunt, name + " Challenge");
        Challenge challenge = go.AddComponent<Challenge>();
        challenge.m_CarStartPoint = Scenes.Child(go, "Start Point").transform;
        GameObject finish = Scenes.Child(go, "Finish");
        finish.transform.position = new Vector3(0f, 0f, length);
        finish.AddComponent<Collider>();
        challenge.m_StuntMechanism = finish.AddComponent<StuntMechanism>();
        GameObject fail = Scenes.Child(go, "Fail Collider");
        fail.transform.position = new Vector3(20f, 0f, length / 2f);
        fail.AddComponent<Collider>();
        fail.AddComponent<FailCollider>();
        // The fail collider is the only object this challenge lists as its own.
        challenge.m_Specific = new GameObject[] { fail };
        challenge.m_SocialSnapshotLookFrom = Scenes.Child(go, "Snapshot From").transform;
        challenge.m_SocialSnapshotLookFrom.position = new Vector3(8f, 4f, length - 10f);
        challenge.m_SocialSnapshotLookAt = finish.transform;
        return challenge;
    }
}
