/*
 * Raises the player through levels 1 to 4 by spending resources from the sibling PlayerResources
 * component. Once every checkInterval seconds, Update tries to pay the demands for the next level.
 * If the payment succeeds, it advances currentLevel, resizes the object and fully repairs it
 * through the sibling HealthSystem. It also points the UI maxima at the following level's costs
 * and pushes the camera's z offset back. Reaching level 4 makes the object indestructible and
 * spawns a planet. PlayerResources and HealthSystem are looked up on this same GameObject in
 * Start, so Update relies on both being present.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevellingUp : MonoBehaviour
{
	[System.Serializable]
	public struct ResourceDemands
	{
		public int magma;
		public int metal;
		public int precious;
	};
	public ResourceDemands level2 = new ResourceDemands{magma = 0, metal = 10, precious = 0};
	public ResourceDemands level3 = new ResourceDemands{magma = 0, metal = 25, precious = 5};
	public ResourceDemands level4 = new ResourceDemands{magma = 0, metal = 100, precious = 20};
	public CameraFollow camera_;
	public GameObject preciousIcon_;
	public GameObject preciousNum_;
	public Vector3 level2Size = new Vector3(1.5f, 1.5f, 1.5f);
	public Vector3 level3Size = new Vector3(1.5f, 1.5f, 1.5f);
	public Vector3 level4Size = new Vector3(1.5f, 1.5f, 1.5f);
	public GameObject planet_;

	public UiManager ui_;
	PlayerResources resources;
	HealthSystem health;

	public int currentLevel = 1;
	public float checkInterval = 1;
	public float checkCounter = 0;
	// Start is called before the first frame update
	void Start()
	{
		resources = GetComponent<PlayerResources>();
		health = GetComponent<HealthSystem>();

		// These checks only log an error and do not stop Start.
		if (resources == null || ui_ == null)
		{
			Debug.LogError("Failed to find player resources or UI in levelling up");
		}

		if (preciousIcon_ == null)
		{
			Debug.LogError("Please set preciousIcon_ to player levelling up");
		}

		if (preciousNum_ == null)
		{
			Debug.LogError("Please set preciousNum_ to player levelling up");
		}

		if (camera_ == null)
		{
			Debug.LogError("set camera in levelling up player");
		}

		// Set UI values
		ui_.setCommonMax(level2.metal);
		// The UI maxima always show the cost of the next level, so at level 1 metal reads as
		// "stored/10" with the default demands.
		ui_.preciousMax_ = level2.precious;
		resources.updateResourceUI();

	}

	// Update is called once per frame
	void Update()
	{
		// Subtracting the interval rather than resetting keeps the overshoot; with an interval of
		// 1, a counter of 1.02 becomes 0.02.
		checkCounter += Time.deltaTime;
		if (checkCounter > checkInterval)
		{
			checkCounter -= checkInterval;
			// Each case pays for the next level, and consumeResources takes nothing unless all
			// three amounts are available. Level 4 and above fall to the default case, so
			// levelling stops there.
			switch (currentLevel)
			{
				case 1:
					if (resources.consumeResources(level2.magma, level2.metal, level2.precious))
					{
						print("Levelling up to level 2!");
						// This switch is read by the PreciousMetalStored setter, which discards
						// precious metal until it is set here.
						resources.canCollectPrecious_ = true;
						currentLevel++;
						// Scale is set to the absolute size for the level, not multiplied by the
						// previous scale.
						transform.localScale = level2Size;
						health.repairToFull();
						// Set UI values
						ui_.setCommonMax(level3.metal);
						ui_.preciousMax_ = level3.precious;
						resources.updateResourceUI();

						preciousIcon_.SetActive(true);
						preciousNum_.SetActive(true);
						// The z offset compounds across levels while x and y are reset to 0; with
						// an offset z of -10 and the default sizes, it becomes -15 here, then
						// -22.5 and -33.75 at the next two levels.
						camera_.cameraOffset = new Vector3(0, 0, camera_.cameraOffset.z * level2Size.z);
					}
					break;
				case 2:
					if (resources.consumeResources(level3.magma, level3.metal, level3.precious))
					{
						print("Levelling up to level 3!");
						currentLevel++;
						transform.localScale = level3Size;
						health.repairToFull();
						// Set UI values
						ui_.setCommonMax(level4.metal);
						ui_.preciousMax_ = level4.precious;
						resources.updateResourceUI();

						camera_.cameraOffset = new Vector3(0, 0, camera_.cameraOffset.z * level3Size.z);
					}
					break;
				case 3:
					if (resources.consumeResources(level4.magma, level4.metal, level4.precious))
					{
						print("Levelling up to level 4!");
						currentLevel++;
						transform.localScale = level4Size;
						health.repairToFull();
						health.indestructable = true;
						// Set UI values
						ui_.setCommonMax(0);
						ui_.preciousMax_ = 0;
						resources.updateResourceUI();

						camera_.cameraOffset = new Vector3(0, 0, camera_.cameraOffset.z * level4Size.z);


						// Create planet
						GameObject newPlanet = GameObject.Instantiate(planet_);
						// The planet appears 15 units along x from the player, at z 0.
						newPlanet.transform.position = new Vector3(transform.position.x + 15, transform.position.y, 0);
					}

					break;
				default:
					break;
			}
		}
	}
}
