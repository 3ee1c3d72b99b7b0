/*
 * Switches one challenge's scene content on and off as a unit. Start hides everything. Activate
 * shows the challenge, its specific objects, the car start point and the optional stunt mechanism,
 * and Deactivate hides them again. The mechanism hears each transition, and Activate ends by
 * calling Restart, so the mechanism gets a restart notice on first activation too.
 * ChallengeManager sets the difficulty from outside.
 */
using UnityEngine;

using Dravevia;
using CustomExtensions;

public class Challenge: CustomMonoBehaviour
{
	public enum ChallengeDifficulty
	{
		None,
		Novice,
		Rookie,
		Expert,
		Pro
	}

	public StuntMechanism m_StuntMechanism;
	public Transform m_CarStartPoint;
	public GameObject[] m_Specific;
	public Transform m_SocialSnapshotLookFrom;
	public Transform m_SocialSnapshotLookAt;
	private ChallengeDifficulty m_Difficulty;

	public StuntMechanism stuntMechanism { get { return m_StuntMechanism; } }
	public Transform socialSnapshotLookFrom { get { return m_SocialSnapshotLookFrom; } }
	public Transform socialSnapshotLookAt { get { return m_SocialSnapshotLookAt; } }
	public ChallengeDifficulty difficulty { get { return m_Difficulty; } set { m_Difficulty = value; } }

	protected virtual void Start()
	{
		m_Specific.DeactivateRecursively();
		// m_CarStartPoint is required. Only m_StuntMechanism may be left unassigned.
		m_CarStartPoint.gameObject.active = false;

		if( m_StuntMechanism != null )
		{
			m_StuntMechanism.gameObject.active = false;
		}

		this.gameObject.active = false;
	}

	public void Activate()
	{
		this.gameObject.active = true;
		m_Specific.ActivateRecursively();
		m_CarStartPoint.gameObject.active = true;

		if( m_StuntMechanism != null )
		{
			// The mechanism's object is activated before it is notified. Deactivate reverses this
			// order and notifies before deactivating.
			m_StuntMechanism.gameObject.active = true;
			m_StuntMechanism.ChallengeActivated();
		}

		Restart();
	}

	public void Restart()
	{
		if( m_StuntMechanism != null )
		{
			m_StuntMechanism.ChallengeRestarted();
		}
	}

	public void Deactivate()
	{
		m_Specific.DeactivateRecursively();
		m_CarStartPoint.gameObject.active = false;

		if( m_StuntMechanism != null )
		{
			m_StuntMechanism.ChallengeDeactivated();
			m_StuntMechanism.gameObject.active = false;
		}

		this.gameObject.active = false;
	}
}
