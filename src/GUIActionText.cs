/*
 * Pooled HUD text line that goes back to StartingColor on every enable, so a reused instance
 * flashes again, then eases toward white each frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIActionText : ObjectPool {
	public RectTransform Rect;
	public Vector2 AnchorTarget;
	public Text TextAction;

	public Color StartingColor = Color.yellow;
	public float SpawnTime;
	public int Row;

	int scaleTmp;

	void OnEnable()
	{

		TextAction.color = StartingColor;
	}

	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		TextAction.color = Color.Lerp(TextAction.color,Color.white,5*Time.deltaTime);
	}
}
