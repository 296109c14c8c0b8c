/*
 * Mirrors a Toggle's on state onto a target object's visibility, and on each change also passes
 * that target to the shop UI through UIMain's static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChange : MonoBehaviour
{

	public Transform toggleTransform;

	// Use this for initialization
	void Start()
	{
		Toggle m_Toggle = GetComponent<Toggle>();
		m_Toggle.onValueChanged.AddListener((a) =>
		{
			ToggleValueChanged(m_Toggle);
		});
	}
	private void ToggleValueChanged(Toggle change)
	{
		toggleTransform.gameObject.SetActive(change.isOn);
		UIMain.inst.shopUI.changeToggle(this.toggleTransform);
	}
	public void OnClick(bool isOn)
	{
		toggleTransform.gameObject.SetActive(isOn);
	}
}
