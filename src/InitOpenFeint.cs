using UnityEngine;

public class InitOpenFeint : MonoBehaviour 
{
	/// <summary>
	/// Amazon builds use GameCircle as the achievement service, and all other builds use OpenFeint.
	/// </summary>
	void Awake()
	{
		if(AndroidUtils.isAmazonBuild)
		{
			GameCircleWrapper.serviceReadyEvent += GameCircleServiceReady;
			GameCircleWrapper.init(false);
		}
		else
		{
			OpenFeint.InitAndroid();
		}
	}
	
	/// <summary>
	/// The main menu shows its GameCircle shortcut once the service is ready.
	/// </summary>
	void GameCircleServiceReady()
	{
		AndroidUtils.isGameCircleReady = true;
	}
	
	void Start ()
	{
	}
	
	void OnDestroy() 
	{
		// Only OpenFeint is torn down here. GameCircle gets no matching call.
		if(!AndroidUtils.isAmazonBuild)
		{
			OpenFeint.Destroy();
		}
	}
}
