/*
 * Template wheel settings read by CarWheels.CreateWheelModels: m_Radius times the per-axle radius
 * scale gives the collider radius.
 */
using UnityEngine;
using Dravevia;

public class CloneableWheel : CloneablePart
{
	public float m_Radius = 0.5f;
	public float m_BackRadiusScale = 1.0f;
	public float m_BackWidthScale = 1.0f;
	public float m_FrontRadiusScale = 1.0f;
	public float m_FrontWidthScale = 1.0f;

	protected override void Start()
	{
		base.Start();
	}
} 
