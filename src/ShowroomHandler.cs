/*
 * Decides each frame which controls the showroom shows for the car selected in Showroom. It shows
 * a can't-select notice when the index is on the current mode's forbidden list, a select button
 * when the car is owned and allowed, and otherwise a buy panel with its price. Ownership lives in
 * PlayerPrefs as the presence of an OwnedCarIndex key per index, and coins are kept in
 * PlayerCoins. BuyVehicle spends coins using values cached by the last Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowroomHandler : MonoBehaviour 
{
	private static ShowroomHandler _Instance;

	public static ShowroomHandler Instance
	{
		get
		{
			//if the instance is null
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<ShowroomHandler>();
			}
			
			//otherwise return the instance
			return _Instance;
		}
	}

    public int[] arenaForbiddenCarIDs;
    public int[] highwayForbiddenCarIDs;

    public GameObject selectButton;
    public GameObject cantSelectThisVehicle;
    public GameObject buyThisVehicle;

	public GameObject notEnoughCoins;

	public Text priceLabel;

	int playerCoins;
	int carIndex;
	public int[] vehiclePrices;

    bool forbidden;

    public Camera showroomCamera;

    //set default
    void Awake()
    {
        // A fresh install owns the first car.
        if (!PlayerPrefs.HasKey("OwnedCarIndex0"))
            PlayerPrefs.SetInt("OwnedCarIndex0", 1);
    }

    void OnEnable()
    {
        // A missing LensFlares key reads as 0, so flares stay off until a nonzero value is stored.
        if (PlayerPrefs.GetInt("LensFlares") == 0)
            showroomCamera.GetComponent<FlareLayer>().enabled = false;
        else
            showroomCamera.GetComponent<FlareLayer>().enabled = true;
    }

    // Update is called once per frame
    void Update () 
	{
        carIndex = Showroom.Instance.carIndex;
		playerCoins = PlayerPrefs.GetInt("PlayerCoins");

        if(Showroom.Instance.arenaMode == true)
        {
            // A match breaks out with forbidden true, and each mismatch before it sets forbidden
            // to false, so after the loop it tells whether the index is in the list.
            for(int i=0; i<arenaForbiddenCarIDs.Length; i++)
            {
                if (carIndex == arenaForbiddenCarIDs[i])
                {
                    forbidden = true;
                    cantSelectThisVehicle.SetActive(true);
                    break;
                }
                else
                {
                    forbidden = false;
                    cantSelectThisVehicle.SetActive(false);
                }
            }
        }
        else if(Showroom.Instance.highwayMode == false)
        {
            forbidden = false;
            cantSelectThisVehicle.SetActive(false);
        }

        if (Showroom.Instance.highwayMode == true)
        {
            for (int i = 0; i < highwayForbiddenCarIDs.Length; i++)
            {
                if (carIndex == highwayForbiddenCarIDs[i])
                {
                    forbidden = true;
                    cantSelectThisVehicle.SetActive(true);
                    break;
                }
                else
                {
                    forbidden = false;
                    cantSelectThisVehicle.SetActive(false);
                }
            }
        }
        else if (Showroom.Instance.arenaMode == false)
        {
            forbidden = false;
            cantSelectThisVehicle.SetActive(false);
        }

        // Only the presence of the key counts as ownership, not its stored value.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + carIndex.ToString()))
        {
            buyThisVehicle.gameObject.SetActive(false);

            if (!forbidden)
            {
                selectButton.SetActive(true);
            }
            else
            {
                selectButton.SetActive(false);
            }
        }
        else
        {
            buyThisVehicle.gameObject.SetActive(true);
            selectButton.SetActive(false);
            // vehiclePrices needs an entry for every car index.
            priceLabel.text = vehiclePrices[carIndex].ToString();
        }
    }

	public void BuyVehicle()
	{
		// With 500 coins and a price of 300, the car becomes owned and 200 coins remain.
		if(playerCoins >= vehiclePrices[carIndex])
		{
			notEnoughCoins.SetActive(false);
			PlayerPrefs.SetInt("OwnedCarIndex" + carIndex.ToString(), 1);
			PlayerPrefs.SetInt("PlayerCoins", playerCoins - vehiclePrices[carIndex]);
		}
		else
		{
			notEnoughCoins.SetActive(true);
		}
	}
}
