/*
 * Runs the car's special-part abilities through a single component reached via comp. BeginUse
 * starts an ability only when no type is active and the use count is zero. It queues a BeginUse
 * broadcast, then applies a force or starts a coroutine. ContinueUse and EndUse queue matching
 * broadcasts while a type is active, and EndUse clears the type but not the count. The count is
 * reset by a StuntBroadcast Play or Restart, which also stops coroutines, or by the ram case
 * itself. After a jet or two-wheel use, no further use can begin until that reset.
 */
using System.Collections;
using UnityEngine;

public class SpecialType : CustomMonoBehaviour, IBroadcastListener
{
    int m_UseCount = 0;

    CarPartData.specialType m_CurrentType = CarPartData.specialType.S_None;

    bool IBroadcastListener.Listen(IBroadcast broadcast)
    {
        if (broadcast.name == "StuntBroadcast")
        {
            StuntBroadcast.Content content = (StuntBroadcast.Content) broadcast.content;
            switch (content)
            {
                case StuntBroadcast.Content.Play:
                case StuntBroadcast.Content.Restart:
                    {
                        // Stops a running jet or two-wheel coroutine so its forces don't carry
                        // into the new run.
                        StopAllCoroutines();

                        m_UseCount = 0;
                        m_CurrentType = CarPartData.specialType.S_None;
                    }
                    break;
            }
        }

        return false;
    }

    private static SpecialType m_Component = null;
    public static SpecialType comp
    {
        get
        {
            return m_Component;
        }
    }

    public bool hasBeenUsed
    {
        get
        {
            return (m_UseCount > 0);
        }
    }

    // Use this for initialization

    protected virtual void Start()
    {
        // comp is set here, so it is null until this component's Start has run.
        m_Component = this;
        broadcasts = new string[] {
            "StuntBroadcast",
        };
        listenToBroadcasts = true;
    }

    // Update is called once per frame
    protected virtual void Update()
    {

    }

    protected virtual void OnDestroy()
    {
        listenToBroadcasts = false;
    }

    public virtual void BeginUse(int index, CarPartData.specialType type, int controlvar)
    {
        if (type == CarPartData.specialType.S_None)
        {
            return;
        }

        // Have we already begun a use yet?
        if (m_CurrentType == CarPartData.specialType.S_None && m_UseCount == 0)
        {
            m_UseCount++;
            m_CurrentType = type;

            SpecialTypeBroadcast.Content content = new SpecialTypeBroadcast.Content(SpecialTypeBroadcast.Id.BeginUse, type);
            BroadcastManager.comp.QueueBroadcast(new SpecialTypeBroadcast(content));

            switch (type)
            {
                case CarPartData.specialType.S_Jet:
                    {
                        float durationTime = 2.0f;

                        // Calc Force
                        float initialForce = 1000000.0f;
                        float sustainedForce = 20000.0f;
                        // controlvar scales the forces as a percentage: 50 gives an initial force
                        // of 500000 and a sustained force of 10000.
                        initialForce = (initialForce * controlvar) / 100;
                        sustainedForce = (sustainedForce * controlvar) / 100;

                        StartCoroutine(JetCoroutine(initialForce, sustainedForce, durationTime));
                    }
                    break;
                case CarPartData.specialType.S_Ram:
                    {
                        // The ram fires only when it was not just triggered and the car is on the
                        // ground. Either way the count goes back to 0, but the type stays S_Ram
                        // until EndUse.
                        if (Car.comp.GetRamJustTriggered() == 0 && Car.comp.isFlying == false)
                        {
                            // Calc Force
							float theForce = 925000.0f * controlvar / 100;

                            Ram(theForce);

                            Car.comp.SetRamJustTriggered();
                        }

                        m_UseCount = 0;
                    }
                    break;
                case CarPartData.specialType.S_TwoWheels:
                    {
                        float swingDelay = 0.225f;
                        float swingBackDelay = 0.225f;

                        StartCoroutine(TwoWheelsCoroutine(swingDelay, swingBackDelay));
                    }
                    break;
                case CarPartData.specialType.S_Thrower:
                    {
                        Throw();
                    }
                    break;
				default:
					{
					}
					break;
            }
        }
    }

    public virtual void ContinueUse()
    {
        if (m_CurrentType != CarPartData.specialType.S_None)
        {
            SpecialTypeBroadcast.Content content = new SpecialTypeBroadcast.Content(SpecialTypeBroadcast.Id.ContinueUse, m_CurrentType);
            BroadcastManager.comp.QueueBroadcast(new SpecialTypeBroadcast(content));
        }
    }

    public virtual void EndUse()
    {
        if (m_CurrentType != CarPartData.specialType.S_None)
        {
            SpecialTypeBroadcast.Content content = new SpecialTypeBroadcast.Content(SpecialTypeBroadcast.Id.EndUse, m_CurrentType);
            BroadcastManager.comp.QueueBroadcast(new SpecialTypeBroadcast(content));

            m_CurrentType = CarPartData.specialType.S_None;
        }
    }

    /// <summary>
    /// True for the four types that BeginUse acts on; any other type gets no button.
    /// </summary>
    public static bool NeedsButton(CarPartData.specialType type)
    {
        switch (type)
        {
            case CarPartData.specialType.S_Jet:
            case CarPartData.specialType.S_Ram:
            case CarPartData.specialType.S_TwoWheels:
            case CarPartData.specialType.S_Thrower:
                return true;
            default:
                return false;
        }
    }

    // Jet
    private IEnumerator JetCoroutine(float initialForce, float sustainedForce, float duration)
    {
        float time = 0.0f;

        CarAddOn addOn = Car.comp.GetAddOnAtLocation(CarLocators.Location.Top);
        if (addOn != null)
        {
            addOn.EnableParticleEmitters(duration);
        }

        Rigidbody rigidBody = Car.comp.rigidbody;
        // One initial push, then one sustained push per physics step until the accumulated time
        // reaches duration.
        rigidBody.AddForce(initialForce * rigidBody.transform.forward);

        while (time < duration)
        {
            rigidBody.AddForce(sustainedForce * rigidBody.transform.forward);
            time += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
    }

    // Ram
    private void Ram(float force)
    {
        Rigidbody rigidBody = Car.comp.rigidbody;
        rigidBody.AddForce(force * rigidBody.transform.up);
    }

    // Two Wheels
    private IEnumerator TwoWheelsCoroutine(float swingDelay, float swingBackDelay)
    {
        CarAddOn addOn = Car.comp.GetAddOnAtLocation(CarLocators.Location.Top);
        if (addOn != null)
        {
            // Swings the top add-on, starts two-wheel driving after swingDelay, polls each frame
            // until the car leaves that state, then swings back after swingBackDelay.
            addOn.bits[0].animations[0].Play("PendulumSwing");
        }

        yield return new WaitForSeconds(swingDelay);

        Car.comp.StartDrivingOnTwoWheels();
        while (Car.comp.GetIsDrivingOnTwoWheels())
        {
            yield return null;
        }

        yield return new WaitForSeconds(swingBackDelay);

        if (addOn != null)
        {
            addOn.bits[0].animations[0].Play("PendulumSwingBack");
        }
    }

    private void Throw()
	{
	}
};
