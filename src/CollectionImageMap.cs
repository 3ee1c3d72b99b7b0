/*
 * Maps vehicle ids to collection image file names. The table is filled in Awake, so lookups must
 * come after that. GetImage asserts the key exists and then uses the Dictionary indexer, which
 * throws KeyNotFoundException for a missing id.
 */
using System.Collections.Generic;
using UnityEngine;

using Dravevia;

public class CollectionImageMap : MonoBehaviour
{
	private Dictionary<string,string> m_Map;

	void Awake()
	{
		// The capacity of 32 covers the 27 entries below without resizing. Adding a duplicate key
		// would throw ArgumentException.
		m_Map = new Dictionary<string,string>( 32 );

		// Entries are grouped as compact, sports and utility chassis, nine of each.
		m_Map.Add( "ID_roadster", "Collection_Chassis_Compact_Roadster_Normal.png" );
		m_Map.Add( "ID_british", "Collection_Chassis_Compact_ClassicBrit_Normal.png" );
		m_Map.Add( "ID_retro", "Collection_Chassis_Compact_Retro_Normal.png" );
		m_Map.Add( "ID_britishracer", "Collection_Chassis_Compact_SeventiesRally_Normal.png" );
		m_Map.Add( "ID_roadsterpink", "Collection_Chassis_Compact_RedHotRoadster_Normal.png" );
		m_Map.Add( "ID_hammerhead", "Collection_Chassis_Compact_Hammerhead_Normal.png" );
		m_Map.Add( "ID_icon", "Collection_Chassis_Compact_Icon_Normal.png" );
		m_Map.Add( "ID_iconuk", "Collection_Chassis_Compact_IconUK_Normal.png" );
		m_Map.Add( "ID_pumpkin", "Collection_Chassis_Compact_Pumpkin_Normal.png" );

		m_Map.Add( "ID_rally", "Collection_Chassis_Sports_Rally_Normal.png" );
		m_Map.Add( "ID_muscle", "Collection_Chassis_Sports_Muscle_Normal.png" );
		m_Map.Add( "ID_exotic", "Collection_Chassis_Sports_Exotic_Normal.png" );
		m_Map.Add( "ID_exoticblack", "Collection_Chassis_Sports_ExoticBlack_Normal.png" );
		m_Map.Add( "ID_super", "Collection_Chassis_Sports_Super_Normal.png" );
		m_Map.Add( "ID_muscleJ4", "Collection_Chassis_Sports_MuscleJ4_Normal.png" );
		m_Map.Add( "ID_prestige", "Collection_Chassis_Sports_Prestige_Normal.png" );
		m_Map.Add( "ID_prestigeuk", "Collection_Chassis_Sports_PrestigeUK_Normal.png" );
		m_Map.Add( "ID_frank", "Collection_Chassis_Sports_Frank_Normal.png" );

		m_Map.Add( "ID_pickup", "Collection_Chassis_Utility_Pickup_Normal.png" );
		m_Map.Add( "ID_4x4", "Collection_Chassis_Utility_4x4_Normal.png" );
		m_Map.Add( "ID_motorhome", "Collection_Chassis_Utility_Motorhome_Normal.png" );
		m_Map.Add( "ID_whitevan", "Collection_Chassis_Utility_WhiteVan_Normal.png" );
		m_Map.Add( "ID_pickupJ4", "Collection_Chassis_Utility_PickupJ4_Normal.png" );
		m_Map.Add( "ID_taxi", "Collection_Chassis_Utility_Taxi_Normal.png" );
		m_Map.Add( "ID_taxiuk", "Collection_Chassis_Utility_TaxiUK_Normal.png" );
		m_Map.Add( "ID_hearse", "Collection_Chassis_Utility_Hearse_Normal.png" );
		m_Map.Add( "ID_tractor", "Collection_Chassis_Utility_Tractor_Normal.png" );
	}

	void Start()
	{
	}

	public string GetImage( string id )
	{
		Dev.Assert( m_Map.ContainsKey( id ), "Key \"{0}\" not found", id );

		return m_Map[id];
	}
}
