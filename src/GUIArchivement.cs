/*
 * Popup view that copies its Archivement's name, description and icon into the UI in Start, so
 * Data must be set before then.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIArchivement : MonoBehaviour {
    public RectTransform Rect;
    public Vector2 AnchorTarget;
	public Text Text;
	public Text Name;
	public Image Icon;

	public float SpawnTime;
	public float LifeTime;
	

	public Archivement Data;
	
	// Use this for initialization
	void Start () {
		this.Name.text = Data.Name;
		this.Text.text = Data.Description;
		this.Icon.sprite = Data.Icon;
	}
	
}
