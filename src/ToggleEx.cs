/*
 * Keeps the off image visible only while the sibling Toggle is unchecked, syncing at Start and on
 * every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleEx : MonoBehaviour
{

	public Image off;
	// Use this for initialization
	void Start ()
	{
		GetComponent<Toggle>().onValueChanged.AddListener(OnChange);
		if( GetComponent<Toggle>().isOn )
		{
			off.enabled = false;
		}
		else
		{
			off.enabled = true;
		}
	}
	
	void OnChange(bool ison)
	{
		if( ison )
			off.enabled = false;
		else
			off.enabled = true;
	}
}
