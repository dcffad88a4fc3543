/*
 * Places and turns the camera after all Update calls each frame so it trails the target. For an
 * ordinary target it sits distance units behind along a damped copy of the target's yaw, at a
 * damped height, and looks at a point above and ahead of it. For the four named ragdoll clones it
 * jumps to the ragdoll's hips bone, shifts up and back in world space, and eases toward a fixed
 * downward pitch. Damping values are per-second rates multiplied by Time.deltaTime.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraSmoothFollow : MonoBehaviour
{
    /// <summary>
    /// While this is unset, LateUpdate returns at once and the camera does not move.
    /// </summary>
    public Transform target;
    public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
    /// <summary>
    /// Added to the target's z when choosing the look-at point, so a positive value aims the camera
    /// ahead of the target along world z.
    /// </summary>
    public int TransformPosZ;

    public CameraSmoothFollow()
    {
        distance = 10;
        height = 5;
        heightDamping = 2;
        rotationDamping = 3;
    }

    public void LateUpdate()
    {
        if (!target)
        {
            return;
        }

        // Height is changed only here and stays 25 in the field for later frames.
        if (target.gameObject.name == "HayabusaFemaleRagdoll(Clone)" || target.gameObject.name == "HayabusaRagdoll(Clone)" || target.gameObject.name == "OutlawBikerRagdoll(Clone)" || target.gameObject.name == "OutlawHelmetRagdoll(Clone)")
            height = 25;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // With rotationDamping 3 and a 0.02 s frame, t is 0.06, so the yaw closes 6% of the
        // remaining gap, taking the short way around 360.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        if (target.gameObject.name == "HayabusaFemaleRagdoll(Clone)")
        {
            // The zero is written to the field, so it stays in effect for later frames.
            rotationDamping = 0;

            // Find resolves a child path under the ragdoll root, so the camera anchors to the hips
            // bone rather than the root.
            transform.position = target.transform.Find("ridergirl_character_Reference/ridergirl_character_Hips").transform.position;
        }
        else if (target.gameObject.name == "HayabusaRagdoll(Clone)")
        {
            rotationDamping = 0;

            transform.position = target.transform.Find("bike_riding_char_Reference/bike_riding_char_Hips").transform.position;
        }
        else if (target.gameObject.name == "OutlawBikerRagdoll(Clone)")
        {
            rotationDamping = 0;

            transform.position = target.transform.Find("outlawbiker_character_Reference/outlawbiker_character_Hips").transform.position;
        }
        else if (target.gameObject.name == "OutlawHelmetRagdoll(Clone)")
        {
            rotationDamping = 0;

            transform.position = target.transform.Find("outlawbiker_character_Reference/outlawbiker_character_Hips").transform.position;
        }
        else
            transform.position = target.position;

        Quaternion xRotation;
        if (target.gameObject.name == "HayabusaFemaleRagdoll(Clone)" || target.gameObject.name == "HayabusaRagdoll(Clone)" || target.gameObject.name == "OutlawBikerRagdoll(Clone)" || target.gameObject.name == "OutlawHelmetRagdoll(Clone)")
        {
            Vector3 newZVector3 = transform.position;
            newZVector3.z -= 5;
            transform.position = newZVector3;
            Vector3 newYVector3 = transform.position;
            newYVector3.y += 10;
            transform.position = newYVector3;
			// A 70 degree turn about world right tips the view steeply downward.
			xRotation = Quaternion.AngleAxis(70, Vector3.right);

            // Slerp with t equal to deltaTime closes about that share of the gap each frame, so
            // the pitch approaches 70 degrees gradually.
            transform.rotation = Quaternion.Slerp(transform.rotation, xRotation, Time.deltaTime * 1.0f);
        }
        else
        {
            // Moves the camera distance units behind the target along the damped yaw: with
            // distance 10 and yaw 90, it ends 10 units along negative x.
            transform.position -= currentRotation * Vector3.forward * distance;
            Vector3 newVector3 = transform.position;
            newVector3.y = currentHeight;
            transform.position = newVector3;
            Vector3 targetPoint = new Vector3(target.position.x, target.position.y + 4, target.position.z + TransformPosZ);
            transform.LookAt(targetPoint);
        }
    }
}
