/*
 * Gives a sprite a drop shadow. Start adds a child object carrying the same sprite, tinted black
 * at half alpha. Every frame the child's world position is reset to the parent's plus shadowDist
 * and the rotation is copied, so the offset stays fixed in world space instead of turning with the
 * parent. The sprite is copied once, so later sprite changes are not followed.
 */
using UnityEngine;

public class shadow : MonoBehaviour {

	private Transform cashTransform;
	private Transform shadowTransform;
	
	public Vector3 shadowDist;
	
	// Use this for initialization
	void Start () {
		cashTransform = transform;
		createShadow();
	}
	
	void createShadow () {
		
		Sprite cashSprite = GetComponent<SpriteRenderer>().sprite;
		
		GameObject shadowPrefab;

		shadowPrefab = new GameObject();
		shadowTransform = shadowPrefab.transform;
		shadowTransform.parent = cashTransform;
		shadowTransform.position = cashTransform.position + shadowDist;
		shadowTransform.rotation = cashTransform.rotation;
		shadowPrefab.name = "shadow";
		
		shadowPrefab.AddComponent<SpriteRenderer>();
		
		SpriteRenderer shadowRenderer = shadowPrefab.GetComponent<SpriteRenderer>();
		
		shadowRenderer.sprite = cashSprite;
		shadowRenderer.color = new Color (0.0F, 0.0F, 0.0F, 0.5F);
	}
	
	void shadowUpdate () {
		shadowTransform.position = cashTransform.position + shadowDist;
		shadowTransform.rotation = cashTransform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		shadowUpdate();
	}
}
