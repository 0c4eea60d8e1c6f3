/*
 * Adds a widget collider on wake and opens URL when clicked.
 */
using UnityEngine;

public class LinkURL : MonoBehaviour
{
	public string URL;
	void Awake ()
	{
		NGUITools.AddWidgetCollider(gameObject);
	}

	void OnClick ()
	{	
		Application.OpenURL(URL);
	}
}
