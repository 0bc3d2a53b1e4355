/*
 * Grows a UI text and fades it out, then destroys it after lifeTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ExpandingMessages : MonoBehaviour 
{
	public float speed = 100.0f;
	public Color color;
	public float lifeTime = 2.0f;

	RectTransform myRectTransform;
	Text myText;
	float alpha = 1;

	IEnumerator Start () 
	{
		myRectTransform = GetComponent <RectTransform> ();
		myText = GetComponent <Text> ();

		myRectTransform.localPosition = Vector3.zero;
		yield return new WaitForSeconds (lifeTime);

		Destroy (gameObject);
	}

	void Update () 
	{
		myRectTransform.localScale = new Vector3 (myRectTransform.localScale.x + Time.deltaTime * speed, myRectTransform.localScale.y + Time.deltaTime * speed, myRectTransform.localScale.z + Time.deltaTime * speed);
		// Alpha falls by 0.5 per second and reaches 0 after 2 seconds, matching the default
		// lifeTime, while scale grows by speed per second on every axis.
		alpha -= Time.deltaTime * 0.5f;
		myText.color = new Color (color.r, color.g, color.b, alpha);
	}
}
