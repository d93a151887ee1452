/*
 * Moves the camera forward along x behind the player, or behind PlayerControl.Instance.Be when
 * that is set, while its height eases toward the y of the last path waypoint the followed position
 * has passed. LoadCameraPath resets the camera and fills Path with one level's waypoints. Update
 * does nothing while Path is empty or PlayerControl.Instance.camnotRun is true. When
 * ManagerController.Ins.CanMove is false, the camera keeps its x and, while it has not passed the
 * last waypoint, eases only its height.
 */
using System.Collections.Generic;
using UnityEngine;

public class cameraMove : MonoBehaviour {

    public float speed;
    public Transform RamboPlayer;
    public List<Transform> Path;
    /// <summary>
    /// Index of the next waypoint to pass. It only grows and stops at Path.Count - 1, so
    /// Path[_pathIndex] stays in range while Path is unchanged.
    /// </summary>
    public int _pathIndex=0;
    /// <summary>
    /// Target camera height: the y of the last waypoint passed, or 0 after LoadCameraPath.
    /// </summary>
    private float camerapY;
    private Vector3 pos;
    void Start () {
		if(RamboPlayer==null)
        {
            RamboPlayer = GameObject.Find("PlayerControl").transform;
        }
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Path.Count <= 0)
        {
            return;
        }
        if (PlayerControl.Instance.camnotRun)
        {
            return;
        }
        if (ManagerController.Ins.CanMove) {
            if (PlayerControl.Instance.Be == null)
            {
                pos = RamboPlayer.position;
            }
            else
            {
                pos = PlayerControl.Instance.Be.transform.position;
            }

            // At most one waypoint is passed per frame. Example: waypoints at x 0, 10 and 20 with
            // the followed x at 12: one frame takes the y of waypoint 0 and moves to index 1, and
            // the next frame takes the y of waypoint 1 and moves to index 2, the last, which is
            // never passed.
            if(pos.x> Path[_pathIndex].position.x && _pathIndex < Path.Count - 1)
            {
                camerapY = Path[_pathIndex].position.y;
                _pathIndex++;
            }

            // The camera chases a point 1 unit ahead of the followed x, but only while it is not
            // already past that point, so it never scrolls back. Once its x reaches the last
            // waypoint's x, only its height eases.
            if (transform.position.x <= pos.x + 1f)
            {
                if (transform.position.x < Path[Path.Count - 1].position.x)
                {

                    // Lerp with t = speed * deltaTime covers a fixed fraction of the remaining
                    // distance each frame. With speed 2 at 60 fps that is about 3.3%, and any t of
                    // 1 or more snaps to the target.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(pos.x + 1f, camerapY, transform.position.z), speed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, camerapY, transform.position.z), speed * Time.deltaTime);
                }
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, camerapY, transform.position.z), speed * Time.deltaTime);
            }

        }
        else {
            if (PlayerControl.Instance.Be == null)
            {
                pos = RamboPlayer.position;
            }
            else
            {
                pos = PlayerControl.Instance.Be.transform.position;
            }
            if (pos.x > Path[_pathIndex].position.x && _pathIndex < Path.Count - 1)
            {
                camerapY = Path[_pathIndex].position.y;
                _pathIndex++;
            }

            if (transform.position.x <= pos.x + 1.5f)
            {
                if (transform.position.x < Path[Path.Count - 1].position.x)
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, camerapY, transform.position.z), speed * Time.deltaTime);
                }
            }
        }
	}
    /// <summary>
    /// level counts from 1: the waypoints are the children of the second child of child level - 1
    /// of the object named "Mission", added in child order.
    /// </summary>
    public void LoadCameraPath(int level)
    {
        camerapY = 0;
        // Puts the camera at x 0, y 0 and keeps the z of Camera.main.
        transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
        ManagerController.Ins.CanMove = true;
        _pathIndex = 0;
        Path.Clear();
        Transform parent = GameObject.Find("Mission").transform.GetChild(level - 1).GetChild(1);
        foreach (Transform itrans in parent)
        {
            Path.Add(itrans);
        }
    }
}
