/*
 * Runs the vehicle showroom. It steps a wrapping index through the car prefabs taken from
 * VehicleList, replaces the car tagged Player with the chosen prefab, and sets stat targets that
 * Update eases three UI bars toward. Each frame, Update also sets the arena and highway flags from
 * the SceneIndex preference and advances a cooldown timer, which switching and spawning both
 * require to reach 0.5 seconds. ShowroomHandler reads carIndex and the mode flags through
 * Instance.
 */
using UnityEngine;

public class Showroom : MonoBehaviour 
{
	private static Showroom _Instance;

	public static Showroom Instance
	{
		get
		{
			//if the instance is null
			if (_Instance == null)
			{
				// The result is cached after the first successful search; while no Showroom exists
				// in the loaded scene, this returns null.
				_Instance = FindObjectOfType<Showroom>();
			}

			//otherwise return the instance
			return _Instance;
		}
	}

    //speed & acceleration
    public UnityEngine.UI.Image accleration;
    /// <summary>
    /// Target fill from 0 to 1 for the acceleration bar; Update moves the bar toward it instead of
    /// jumping.
    /// </summary>
    public float acc;

    //handling
    public UnityEngine.UI.Image handling;
    public float handle;

    //breaking
    public UnityEngine.UI.Image breaking;
    public float break1;

    /// <summary>
    /// Holds the same array as VehicleList, so carIndex must stay inside its length; stepping wraps
    /// at both ends.
    /// </summary>
    internal GameObject[] playerCars;
	internal int carIndex;

	public Transform spawnTransform;

    public bool arenaMode;
    public bool highwayMode;

	GameObject currentCar;

	/// <summary>
	/// Seconds since the last switch; it starts at 0, so switching is blocked for the first half
	/// second after load.
	/// </summary>
	float coolDownTime = 0;

    // Use this for initialization
    void Start()
    {
        playerCars = new GameObject[VehicleList.Instance.playerCars.Length];

        playerCars = VehicleList.Instance.playerCars;

        currentCar = GameObject.FindGameObjectWithTag("Player");
        // Starts at the first prefab; acc, handle and break1 keep their Inspector values until the
        // first switch.
        carIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        print(acc);
        // Each bar moves 0.1 per frame toward its target, so going from 0.2 to a target of 0.6
        // takes about four frames; the paired checks cover both directions.
        if (accleration.fillAmount > acc)
        {
            accleration.fillAmount -= 0.1f;
        }

        if (accleration.fillAmount < acc)
        {
            accleration.fillAmount += 0.1f;
        }

        if (handling.fillAmount > handle)
        {
            handling.fillAmount -= 0.1f;
        }

        if (handling.fillAmount < handle)
        {
            handling.fillAmount += 0.1f;
        }

        if (breaking.fillAmount > break1)
        {
            breaking.fillAmount -= 0.1f;
        }

        if (breaking.fillAmount < break1)
        {
            breaking.fillAmount += 0.1f;
        }

        // Arena sets arenaMode and clears highwayMode, either Town_Highway name sets highwayMode
        // and clears arenaMode, and any other value clears both.
        if (PlayerPrefs.GetString("SceneIndex") == "Arena")
        {
            arenaMode = true;
            highwayMode = false;
        }
        else
        {
            arenaMode = false;
        }

        if (PlayerPrefs.GetString("SceneIndex") == "Town_Highway" || PlayerPrefs.GetString("SceneIndex") == "Town_Highway_Night")
        {
            highwayMode = true;
            arenaMode = false;
        }
        else
        {
            highwayMode = false;
        }

            coolDownTime += Time.deltaTime;
	}

	public void SpawnCar()
	{
		//cool down 0.5 second
		if(coolDownTime < 0.5f)
			return;   

		// Finding the car again by tag means any Player-tagged object in the scene is replaced,
		// not only the one spawned here.
		currentCar = GameObject.FindGameObjectWithTag("Player");

		if(currentCar)
		{
			Destroy(currentCar);
		}
		
		currentCar = (GameObject)Instantiate(playerCars[carIndex], spawnTransform.position, spawnTransform.rotation);
		// SendMessage with no options reports an error when nothing receives it, so every car
		// prefab needs a DisableController method.
		currentCar.SendMessage("DisableController");
		// Clears a warning that BuyVehicle shows when coins fall short for the previous car.
		ShowroomHandler.Instance.notEnoughCoins.SetActive(false);
	}

	/// <summary>
	/// Stat targets are looked up with carIndex after the step, for the car that is spawned. Inside
	/// the cooldown nothing changes. Indices above 9 leave them unchanged.
	/// </summary>
	public void positiveCarIndex()
	{
        //cool down 0.5 second
        if (coolDownTime < 0.5f)
			return;

		// Wraps forward: with ten prefabs, index 9 steps to 0.
		if(carIndex < playerCars.Length - 1)
		{
			carIndex++;
		}
		else
		{
			carIndex = 0;
		}

        //speed & acceleration
        if (carIndex == 0)
            acc = 0.2f;
        else if (carIndex == 1)
            acc = 0.4f;
        else if (carIndex == 2)
            acc = 0.5f;
        else if (carIndex == 3)
            acc = 0.6f;
        else if (carIndex == 4)
            acc = 0.4f;
        else if (carIndex == 5)
            acc = 0.6f;
        else if (carIndex == 6)
            acc = 0.7f;
        else if (carIndex == 7)
            acc = 0.5f;
        else if (carIndex == 8)
            acc = 0.8f;
        else if (carIndex == 9)
            acc = 0.6f;

        //handling
        if (carIndex == 0)
            handle = 0.5f;
        else if (carIndex == 1)
            handle = 0.3f;
        else if (carIndex == 2)
            handle = 0.6f;
        else if (carIndex == 3)
            handle = 0.4f;
        else if (carIndex == 4)
            handle = 0.8f;
        else if (carIndex == 5)
            handle = 0.5f;
        else if (carIndex == 6)
            handle = 0.7f;
        else if (carIndex == 7)
            handle = 0.4f;
        else if (carIndex == 8)
            handle = 0.6f;
        else if (carIndex == 9)
            handle = 0.8f;

        //breaking
        if (carIndex == 0)
            break1 = 0.4f;
        else if (carIndex == 1)
            break1 = 0.5f;
        else if (carIndex == 2)
            break1 = 0.7f;
        else if (carIndex == 3)
            break1 = 0.4f;
        else if (carIndex == 4)
            break1 = 0.5f;
        else if (carIndex == 5)
            break1 = 0.7f;
        else if (carIndex == 6)
            break1 = 0.7f;
        else if (carIndex == 7)
            break1 = 0.8f;
        else if (carIndex == 8)
            break1 = 0.6f;
        else if (carIndex == 9)
            break1 = 0.8f;

		// Spawning must come before the reset below, or SpawnCar would see a timer under 0.5 and
		// return without replacing the car.
		SpawnCar();

		coolDownTime = 0;
	}

	public void negativeCarIndex()
	{
        //cool down 0.5 second
        if (coolDownTime < 0.5f)
			return;

		if(carIndex > 0)
		{
			carIndex--;
		}
		else
		{
			// Wraps backward: with ten prefabs, index 0 steps to 9.
			carIndex = playerCars.Length - 1;
		}

        //speed & acceleration
        if (carIndex == 0)
            acc = 0.2f;
        else if (carIndex == 1)
            acc = 0.4f;
        else if (carIndex == 2)
            acc = 0.5f;
        else if (carIndex == 3)
            acc = 0.6f;
        else if (carIndex == 4)
            acc = 0.4f;
        else if (carIndex == 5)
            acc = 0.6f;
        else if (carIndex == 6)
            acc = 0.7f;
        else if (carIndex == 7)
            acc = 0.5f;
        else if (carIndex == 8)
            acc = 0.8f;
        else if (carIndex == 9)
            acc = 0.6f;

        //handling
        if (carIndex == 0)
            handle = 0.5f;
        else if (carIndex == 1)
            handle = 0.3f;
        else if (carIndex == 2)
            handle = 0.6f;
        else if (carIndex == 3)
            handle = 0.4f;
        else if (carIndex == 4)
            handle = 0.8f;
        else if (carIndex == 5)
            handle = 0.5f;
        else if (carIndex == 6)
            handle = 0.7f;
        else if (carIndex == 7)
            handle = 0.4f;
        else if (carIndex == 8)
            handle = 0.6f;
        else if (carIndex == 9)
            handle = 0.8f;

        //breaking
        if (carIndex == 0)
            break1 = 0.4f;
        else if (carIndex == 1)
            break1 = 0.5f;
        else if (carIndex == 2)
            break1 = 0.7f;
        else if (carIndex == 3)
            break1 = 0.4f;
        else if (carIndex == 4)
            break1 = 0.5f;
        else if (carIndex == 5)
            break1 = 0.7f;
        else if (carIndex == 6)
            break1 = 0.7f;
        else if (carIndex == 7)
            break1 = 0.8f;
        else if (carIndex == 8)
            break1 = 0.6f;
        else if (carIndex == 9)
            break1 = 0.8f;

		// The stat tables above copy those in positiveCarIndex, so both copies must change
		// together or a car would show different bars depending on the direction it was reached
		// from.
		SpawnCar();

		coolDownTime = 0;
	}
}
