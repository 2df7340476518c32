/*
 * Lets a UI button choose keypad or accelerometer input: Check stores the choice in PlayerPrefs
 * under "ControllerType" (0 keypad, 1 accelerometer) and messages the Player-tagged object, while
 * Update swaps the sprite to show whether the stored choice matches this button. Awake caches the
 * starting sprite as the unselected look, then calls waseem, so each instance's Awake stores 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerType : MonoBehaviour
{
	public enum controllerType
	{
		keypad,
		accelerometer
	}

	public controllerType _controllerType;

	public Sprite enabledTexture;

	private Sprite defaultTexture;

	private Image image;

	private void Awake()
	{
		this.defaultTexture = GetComponent<Image>().sprite;
		this.image = GetComponent<Image>();
		this.waseem();
	}

	public void Check()
	{
		if (this._controllerType == controllerType.keypad)
		{
			PlayerPrefs.SetInt("ControllerType", 0);
			// Skipped when no Player exists; DontRequireReceiver avoids an error if no script
			// handles the message.
			if (GameObject.FindGameObjectWithTag("Player"))
			{
				GameObject.FindGameObjectWithTag("Player").SendMessage("DisableAccelerometer", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (this._controllerType == controllerType.accelerometer)
		{
			this.waseem();
		}
	}

	public void waseem()
	{
		PlayerPrefs.SetInt("ControllerType", 1);
		if (GameObject.FindGameObjectWithTag("Player"))
		{
			GameObject.FindGameObjectWithTag("Player").SendMessage("EnableAccelerometer", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Update()
	{
		// Example: stored 0 on an accelerometer button shows defaultTexture; stored values other
		// than 0 or 1 leave the sprite unchanged.
		if (PlayerPrefs.GetInt("ControllerType") == 0 && this._controllerType == controllerType.keypad && this.image.sprite != this.enabledTexture)
		{
			this.image.sprite = this.enabledTexture;
		}
		if (PlayerPrefs.GetInt("ControllerType") == 1 && this._controllerType == controllerType.keypad && this.image.sprite != this.defaultTexture)
		{
			this.image.sprite = this.defaultTexture;
		}
		if (PlayerPrefs.GetInt("ControllerType") == 1 && this._controllerType == controllerType.accelerometer && this.image.sprite != this.enabledTexture)
		{
			this.image.sprite = this.enabledTexture;
		}
		if (PlayerPrefs.GetInt("ControllerType") == 0 && this._controllerType == controllerType.accelerometer && this.image.sprite != this.defaultTexture)
		{
			this.image.sprite = this.defaultTexture;
		}
	}
}
