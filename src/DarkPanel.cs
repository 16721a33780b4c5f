/*
 * Fades an Image from transparent to black over timeToDarken seconds each time it is enabled, then
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DarkPanel : MonoBehaviour 
{

	Image img;
	public float timeToDarken;
	float timer = 0f;

	void OnEnable()
	{
		img = GetComponent<Image>();

		timer = 0f;
		img.color = Color.clear;
	}

	void Update()
	{
		timer += Time.deltaTime;
		img.color = Color.Lerp(Color.clear,Color.black,timer/timeToDarken);
		if(timer >= timeToDarken)
		{
			enabled = false;
		}
	}

}
