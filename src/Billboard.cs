using UnityEngine;

[ExecuteInEditMode]
public class Billboard : MonoBehaviour
{
    public enum RotationMethod { WillRenderObject, LateUpdate, Update, Awake, Start, OnEnable }
    public enum RotationType { CloneRotation, RotateTowards }

    public RotationMethod rotateOn;
    public RotationType rotationType;
    public bool rotateInEditMode = true;

    public bool rotatePitch = true;
    public bool rotateRoll;
    public float roll;
    public Vector3 offset;

    void OnEnable()
    {
        if (rotateOn == RotationMethod.OnEnable)
            Rotate();
    }

    void Awake()
    {
        if (rotateOn == RotationMethod.Awake)
            Rotate();
    }

    void Start()
    {
        if (rotateOn == RotationMethod.Start)
            Rotate();
    }

    void LateUpdate()
    {
        if (rotateOn == RotationMethod.LateUpdate)
            Rotate();
    }

    void Update()
    {
        if (rotateOn == RotationMethod.Update)
            Rotate();
    }

    void OnWillRenderObject()
    {
#if UNITY_EDITOR
        if (rotateOn != RotationMethod.WillRenderObject && Application.isPlaying)
#else
        if(rotateOn != RotationMethod.WillRenderObject)
#endif
            return;
        Rotate();
    }

    void Rotate()
    {
        // Camera.current is set only while rendering; at the other times the main camera is used.
        Camera cam = Camera.current ? Camera.current : Camera.main;
        if (!cam)
            return;

        var camRot = cam.transform.rotation;
        var camPos = cam.transform.position;

        switch (rotationType)
        {
            case RotationType.CloneRotation:
            transform.rotation = camRot;
            break;
            case RotationType.RotateTowards:
            transform.rotation = Quaternion.LookRotation(transform.position - camPos, Vector3.up);
            break;
        }

        Vector3 rot = transform.eulerAngles;

        if (!rotatePitch)
            rot.x = 0;

        if (!rotateRoll)
            rot.z = roll;

        transform.eulerAngles = rot;

        if (transform.parent && offset != Vector3.zero)
        {
            transform.position = transform.parent.position
                + (transform.rotation * offset);
        }
    }
}
