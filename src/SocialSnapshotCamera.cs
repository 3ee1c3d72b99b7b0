using UnityEngine;

/// <summary>
/// A render camera that saves a .png for social sharing.
/// </summary>
public class SocialSnapshotCamera : MonoBehaviour
{
	public MeshRenderer m_AppStore;

    public Vector3 m_LookFromOffset = new Vector3(0f, 0f, 0f);
    public Vector3 m_LookAtOffset = new Vector3(0f, 0f, 0f);

    RenderTexture m_RenderTexture;
    Texture2D m_Texture2D;

    Transform m_CarTransform;
	Transform m_LookFrom;
	Transform m_LookAt;
	string imageName = "SocialSnapshot.png";
    Camera m_Camera;

    /// <summary>
    /// Snapshot state: 0 idle, 1 requested, 2 read pixels after this render, 3 done and disable
    /// next Update.
    /// </summary>
    int m_TakeSnapshot;

	string imagePath;

    /// <summary>
    /// Only the first snapshot is written to disk; later ones only refresh the cached bytes.
    /// </summary>
    bool m_SavePNG = true;

	private static SocialSnapshotCamera m_Instance;

	public static SocialSnapshotCamera instance
	{
		get
		{
			return m_Instance;
		}
	}

	public string fullPathToImage
	{
		get
		{
			return imagePath + imageName;
		}
	}

	byte[] m_ImageBytes;
	public byte[] imageBytes
	{
		get
		{
			return m_ImageBytes;
		}
	}

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		// Set imagePath
		imagePath = Application.temporaryCachePath + "/";

		// Set up texture to read pixels from render target to
		m_Camera = camera;
		// Requires the camera to have a target texture; the readback texture is sized from it.
		m_RenderTexture = m_Camera.targetTexture;

		int width = m_RenderTexture.width;
		int height = m_RenderTexture.height;
		m_Texture2D = new Texture2D(width, height, TextureFormat.ARGB32, false);

		// Find player car
		m_CarTransform = Car.go.transform;

		// Start disabled
		gameObject.SetActiveRecursively(false);
	}

	void OnDestroy()
	{
		Destroy(m_Texture2D);
		m_Instance = null;
	}

	void Update()
	{
		//Performed over 3 frames in order to give the camera a chance to render.
		if (m_TakeSnapshot == 1)
		{
			//First frame, camera prepares these things.
			m_TakeSnapshot = 2;
		}
		else if (m_TakeSnapshot == 3)
		{
			//After 1 frame render, prevents camera rendering until the next snapshot is taken.
			gameObject.SetActiveRecursively(false);
			m_TakeSnapshot = 0;
		}
	}

	void LateUpdate()
	{
		// Position camera
		PositionCamera();
	}

	void OnPostRender()
	{
		// 2nd frame, the render texture sets pixels
		if (m_TakeSnapshot == 2)
		{
			RenderTexture currentRT = RenderTexture.active;
			// Pixels are read only while our render texture is the active target, otherwise the
			// read would copy the wrong surface.
			if (currentRT == m_RenderTexture)
			{
				int width = currentRT.width;
				int height = currentRT.height;
				Rect rect = new Rect(0, 0, width, height);
				m_Texture2D.ReadPixels(rect, 0, 0);
				m_Texture2D.Apply();

                if (m_SavePNG)
                {
                    SavePNG();
                    m_SavePNG = false;
                }
				
				// Cache bytes
				m_ImageBytes = m_Texture2D.EncodeToPNG();
			}
			else
			{
				Dev.Log("Not our RT");
			}

			//Used to tick off the 1 frame that need to pass since the snapshot of
			//Take Snapshot was invoked ( 3 frames for this, 2 for GetPixels and 1 for camera to set up correctly.
			m_TakeSnapshot = 3;
		}
	}

	/// <summary>
	/// Starts the frame sequence: the state advances 1 to 2 in Update, 2 to 3 in OnPostRender, and
	/// 3 to 0 in Update.
	/// </summary>
	public void TakeSnapshot(Transform lookFrom, Transform lookAt)
	{
		Dev.Log("SocialSnapshotCamera.TakeSnapshot");

		//Take Snapshot is bullet proofed so that you can control when the image is taken,
		//by calling TakeSnapshot

		//Enable this component, disabling it when the snapshot is taken.
		gameObject.SetActiveRecursively(true);

		// HACK: hide the app store icon on android
		m_AppStore.enabled = (Application.platform == RuntimePlatform.IPhonePlayer);

		// Set the stuff
		m_LookFrom = lookFrom;
		m_LookAt = lookAt;

		//Set this to 1 to prepare for the snapshot to be taken.
		m_TakeSnapshot = 1;
	}

	private void PositionCamera()
	{
		Vector3 lookFrom;
		// Without a given transform the camera position is offset from the car in the car's local
		// axes.
		if (m_LookFrom == null)
		{
			lookFrom = m_CarTransform.position;
			lookFrom += m_CarTransform.forward * m_LookFromOffset.z;
			lookFrom += m_CarTransform.up * m_LookFromOffset.y;
			lookFrom += m_CarTransform.right * m_LookFromOffset.x;
		}
		else
		{
			lookFrom = m_LookFrom.position;
		}

		Vector3 lookAt;
		if (m_LookAt == null)
		{
			lookAt = m_CarTransform.position;
			lookAt += m_CarTransform.forward * m_LookAtOffset.z;
			lookAt += m_CarTransform.up * m_LookAtOffset.y;
			lookAt += m_CarTransform.right * m_LookAtOffset.x;
		}
		else
		{
			lookAt = m_LookAt.position;
		}

		transform.position = lookFrom;
		transform.LookAt(lookAt);
	}

	private void SavePNG()
	{
		string path = fullPathToImage;
		Dev.Log("SocialSnapshotCamera.SavePNG {0}", path);

        Utils.SavePNG(m_Texture2D, path);
	}
}
