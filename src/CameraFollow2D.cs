using UnityEngine;

/// <summary>
/// Keeps the "Car" tagged target at 20% from the left edge and at mid-height of the view, and zooms
/// out as the camera moves faster.
/// </summary>
public class CameraFollow2D : MonoBehaviour
{


    public Transform target;
    private Camera cam;

    private Vector3 velocity = Vector3.zero;

    private Vector3 oldpos;
    private float velmem;
    private float startSize;

    // Use this for initialization
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Car").transform;
        oldpos = transform.position;
        cam = GetComponent<Camera>();
        startSize = cam.orthographicSize;
    }

    void OnLevelLoaded()
    {
        target = GameObject.FindGameObjectWithTag("Car").transform;
    }


    void Update()
    {
        if (target)
        {
            velmem = (transform.position - oldpos).magnitude;
            oldpos = transform.position;

            // Speed here is camera movement per frame; the size eases toward at most 2.15 times
            // the start size, so 1 unit per frame aims at 1.4 times.
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, startSize * (1.0f + Mathf.Min(velmem * 0.4f, 1.15f)), Time.deltaTime);

            var p = GetComponent<Camera>().WorldToViewportPoint(target.position);
            var delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.2f, 0.5f, p.z));
            var destination = transform.position + delta;
            // With a smooth time of 0 the camera lands on the destination almost at once.
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, 0f);


        }
    }
}
