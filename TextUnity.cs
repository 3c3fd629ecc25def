/*
 * On each left-button release, casts a ray from the main camera up to 100 units. Any hit starts
 * moving this object and the camera toward targetPos at a constant speed, with the camera turned
 * to look at the object.
 */
using UnityEngine;
[AddComponentMenu("MyGame/Text/TextUnity")]

public class TextUnity : MonoBehaviour
{
	public Camera cam;
	public Transform targetPos;
	private RaycastHit hit = new RaycastHit();
	private Vector3 velocity;
	private Vector3 startPos;
	private bool canMove;
	private float speed = 1f;
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 100) && null != hit.transform) {
				print ("can move");
				startPos = transform.position;
				// velocity holds only the direction from the start point. Update normalizes it, so
				// movement is speed units per second however far away the target is.
				velocity = (targetPos.position - startPos);
				canMove = true;
			}
		}
		if (canMove && null != hit.transform) {
			print ("ready for move");
			print (transform.position + targetPos.position.ToString ());
			// Stops only when x and y are within 0.01 of the target; z is never compared.
			if (transform.position.x - targetPos.position.x > 0.01f ||
				transform.position.x - targetPos.position.x < -0.01f || transform.position.y - targetPos.position.y > 0.01f || transform.position.y - targetPos.position.y < -0.01f) {
				print ("moving");
				// Translate defaults to local space, so the object follows the world direction
				// only while it is unrotated.
				transform.Translate (velocity / velocity.magnitude * speed * Time.deltaTime);
				cam.transform.Translate (velocity / velocity.magnitude * speed * Time.deltaTime);
			cam.transform.LookAt(transform.position);
			} else {
				print ("can not move");
				canMove = false;
			}
		}
	}
}
