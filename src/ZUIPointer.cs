/*
 * Mutable data holder; the constructor sizes the screen and position arrays to c, fills them with
 * zero vectors and clears drag and hitGameObject, leaving the rest at defaults.
 */
using UnityEngine;

public class ZUIPointer {

	public string name;
	public GameObject gameObject;
	public string identity;
	public int state;
	public int count;
	public GameObject drag;
	public GameObject hitGameObject;
	public Vector3[] screen;
	public Vector2[] position;
	public bool hit;
	public Vector2 location;
	public Vector2 slide;
	public ZUIView view;

	// Constructor
	public ZUIPointer(int c) {
		this.count = c;
		this.screen = new Vector3[c];
		this.position = new Vector2[c];
		for(int i = 0; i < c; i++) {
			this.screen[i] = new Vector3();
			this.position[i] = new Vector2();
		}
		this.drag = null;
		this.hitGameObject = null;
	}
}
