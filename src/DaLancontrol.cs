/*
 * Holds its Rigidbody2D still until it touches a trigger tagged "vachamp", then moves right at 0.5
 * units per second while turning 1 degree per frame until it hits "ground"; the "song" object
 * follows 0.4 units below it every frame.
 */
using UnityEngine;

public class DaLancontrol : ItemBase {
	private Transform song;
	public int vacham = 1;

	// Use this for initialization
	void Start () {
		song = GameObject.Find("song").transform;
		
	}
	void OnEnable(){
		vacham=1;
	}
	// Update is called once per frame
	void Update () {
		// vacham: 1 waiting, 0 moving, 2 stopped.
		if (vacham==0){
			GetComponent<Rigidbody2D>().velocity=new Vector2(0.5f,0);
			transform.eulerAngles+=new Vector3(0f,0f,-1f);
		}
		else{
			GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		}
		song.transform.position=transform.position+Vector3.down*0.4f;
	}
	void OnTriggerEnter2D(Collider2D other){

	 	if (other.gameObject.tag=="vachamp" && vacham==1){
	 		vacham=0;
	 		GetComponent<Rigidbody2D>().velocity=Vector2.zero;
	 	}
	 }
	 void OnCollisionEnter2D (Collision2D coll) {

        if (coll.gameObject.tag == "ground") {
            vacham=2;
            GetComponent<Rigidbody2D>().velocity=Vector2.zero;
        }
     }
}
