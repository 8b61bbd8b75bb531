using UnityEngine;

public class Bullet : MonoBehaviour {
	public float force;
	public float targettime;
	public GameObject camera;
	static public bool BulletCollided = false;
	void Start () {
		rigidbody.AddForce(transform.forward * force);
		// Places the camera at a random point within 100 units of the bullet on x and y, keeping
		// its own depth.
		camera.transform.position = new Vector3(Random.Range(transform.position.x - 100f ,  transform.position.x + 100f) ,Random.Range(transform.position.y - 100f ,  transform.position.y + 100f)  ,camera.transform.position.z);
		targettime = 0.3f;
		Destroy(gameObject, 5f);
	}
	void Update () {
		// With a factor of 1.0 the lerp jumps straight to targettime, so time runs at 0.3 while
		// the bullet lives; a pause (time scale 0) is left alone until Resume.
		if (Time.timeScale > 0f) Time.timeScale = Mathf.Lerp(Time.timeScale , targettime ,1.0f);
		Debug.Log(Time.timeScale);
	}
	void OnCollisionEnter (Collision obj){
			BulletCollided = true;
			camera.transform.parent = null;
		camera.GetComponent<actioncamera>().looktarget = obj.gameObject;
			// Normal speed comes back on impact; OnDestroy sets it again after this frame's Update.
			Time.timeScale = 1.0f;
			Destroy (gameObject);
	}
	void OnDestroy () {
		// Ends the bullet time however the bullet goes, by a hit or by the five second timeout.
		Time.timeScale = 1.0f;
	}
}
