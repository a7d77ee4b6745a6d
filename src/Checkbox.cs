/*
 * A toggle stored as a PlayerPrefs int under SubmitPrefs: Awake loads it, and every set updates
 * the checkmark and writes 1 or 0 back.
 */
using UnityEngine;

public class Checkbox : MonoBehaviour
{
	public bool DefaultValue;
	public GameObject Checkmark;
	public string SubmitPrefs;
	
	private bool value;

	private void Awake()
	{
		Value = PlayerPrefs.GetInt(SubmitPrefs, (DefaultValue ? 1 : 0)) > 0;
	}

	public bool Value
	{
		get
		{
			return this.value;
		}

		set
		{
			this.value = value;

			Checkmark.SetActive(value);

			PlayerPrefs.SetInt(SubmitPrefs, (Value ? 1 : 0));
		}
	}

	public void Toggle()
	{
		Value = !Value;
	}
}
