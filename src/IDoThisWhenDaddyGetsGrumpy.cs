using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IDoThisWhenDaddyGetsGrumpy : MonoBehaviour
{
    public CloudsToy _;

    //Transform to be rotated
    public Transform __;

    //Maximum Velocity to have at end of rotation
    public float ___;

    //Time between each turn
    public float ____;


    Vector3 StartDir;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(moveOneDegreeEveryYear());
        StartDir = __.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Simple function to rotate Velocity
    IEnumerator moveOneDegreeEveryYear()
    {
        // With ____ = 10, this runs (180 - 10) / 10 = 17 steps, one per second.
        for (int i = 0; i < (180f - ____) / ____; i++)
        {
            __.eulerAngles += Vector3.one * ____;
            _.MaximunVelocity = __.forward.normalized * ___;
            // The velocity direction is flattened to the horizontal plane and keeps length ___.
            _.MaximunVelocity = new Vector3(_.MaximunVelocity.x, 0, _.MaximunVelocity.z).normalized * ___;
            yield return new WaitForSeconds(1);
        }
        // The wind stops once the rotation steps finish.
        _.MaximunVelocity = Vector3.zero;
    }
}
