/*
 * Moves this object in two ways. In the scripted mode, one of ve1–ve6 sets target angles from
 * loop, recomputes speeds, resets the pose and raises one path flag. FixedUpdate then advances the
 * angle counters toward their targets and sets the pose from whichever flag is raised, and end()
 * lowers every flag once a counter finishes. In the physics mode, ve_1–ve_6 place the body in a
 * preset pose and apply an impulse force and torque through rb. Start records the local pose that
 * reset and reset2 restore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XiNgau : MonoBehaviour
{
    public bool rotX = false;
    public bool rotY = false;
    public bool rotZ = false;
    public bool rotXZ = false;
    public bool rotYZ = false;
    public bool rotXZ_2 = false;
    public bool rotYZ_2 = false;

    /// <summary>
    /// Seconds each counter takes to reach its target; this is separate from Time.deltaTime. Speed
    /// is delta / deltaTime, so deltaX 1080 with deltaTime 2 gives 540°/s.
    /// </summary>
    public float deltaTime;
    public float deltaX;
    public float deltaY;
    public float deltaZ;
    public float deltaH;

    /// <summary>
    /// Running counters in degrees. x, y and z climb to their deltas. h climbs to 2·deltaH. h2 is
    /// derived from h, and h3 climbs to 360.
    /// </summary>
    private float x = 0;
    private float y = 0;
    private float z = 0;
    private float h = 0;
    private float h2 = 0;
    private float h3 = 0;

    private float speedX;
    private float speedY;
    private float speedZ;
    private float speedH;
    private float speedH3;

    public float ForceX, ForceY, ForceZ;
    public float TorqueX, TorqueY, TorqueZ;

    public Rigidbody rb;

    private Vector3 pos;
    private Quaternion rot;
    /// <summary>
    /// Radius of the arcs used by the position formulas below.
    /// </summary>
    private float r = 45;

    /// <summary>
    /// Number of full turns in a scripted path. With loop 3, ve1 targets 1080° on X and Z.
    /// </summary>
    public float loop = 3;


    public System.Random rd = new System.Random();

    // Use this for initialization
    void Start()
    {

        // The pose is captured once, here, so reset and reset2 always return to the pose the
        // object had at start.
        rb = GetComponent<Rigidbody>();
        pos = this.transform.localPosition;
        rot = this.transform.localRotation;

        speedX = deltaX / deltaTime;
        speedY = deltaY / deltaTime;
        speedZ = deltaZ / deltaTime;
        // h covers twice deltaH in the same time as the others, so h2 can rise and fall within one
        // run.
        speedH = deltaH * 2 / deltaTime;
        speedH3 = 360 / deltaTime;

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step. Counters keep advancing even with
    /// no flag raised, but the pose changes only while a flag is set.
    /// </summary>
    void FixedUpdate()
    {
        if (x < deltaX)
        {
            x += speedX * Time.deltaTime;
        }
        else if (rotXZ || rotXZ_2)
        {
            // Whichever value of the running path reaches its target first stops all paths, so
            // axes with larger deltas may stop short of their targets. An axis the path does not
            // turn about (X for the Y-Z paths, Y for the X-Z ones) stops nothing.
            end();
        }

        if (y < deltaY)
        {
            y += speedY * Time.deltaTime;
        }
        else if (rotYZ || rotYZ_2)
        {
            end();
        }

        // z, h and h3 end the run whatever path is active. Because all counters share deltaTime,
        // they reach their targets on about the same step.
        if (z < deltaZ)
        {
            z += speedZ * Time.deltaTime;
        }
        else
        {
            end();
        }

        if (h < deltaH * 2)
        {

            h += speedH * Time.deltaTime;
        }
        else
        {
            end();
        }

        // h2 rises from 0 to deltaH and falls back to 0. With deltaH 20 and h at 30, h2 is 40 − 30
        // = 10.
        h2 = h > deltaH ? (deltaH * 2 - h) : h;

        if (h3 < 360)
        {
            h3 += speedH3 * Time.deltaTime;
        }
        else
        {
            end();
        }

        if (rotXZ)
        {
            this.transform.localEulerAngles = new Vector3(x, 0, z);
            // Since sin(x − 90) = −cos x, the Z offset is r(1 − cos x) − h2, so the centre circles
            // with radius r. At x = 90 the object sits 45 up and 45 along Z before the lift h2 is
            // subtracted.
            this.transform.localPosition = new Vector3(pos.x, pos.y + r * Mathf.Sin(getRadian(x)), pos.z - h2 + r * Mathf.Sin(getRadian(x - 90)) + r);
        }

        if (rotYZ)
        {
            this.transform.localEulerAngles = new Vector3(0, y, z);
            this.transform.localPosition = new Vector3(pos.x - r * Mathf.Sin(getRadian(y)), pos.y, pos.z - h2 + r * Mathf.Sin(getRadian(y - 90)) + r);
        }

        if (rotXZ_2)
        {
            this.transform.localEulerAngles = new Vector3(x, 0, z);
            // The _2 paths replace h2 with (deltaH/2)(1 − cos h3). This lift eases from 0 to
            // deltaH at h3 = 180 and back to 0 at 360.
            this.transform.localPosition = new Vector3(pos.x, pos.y + r * Mathf.Sin(getRadian(x)), pos.z - (deltaH / 2 * Mathf.Sin(getRadian(h3 - 90)) + deltaH / 2) + r * Mathf.Sin(getRadian(x - 90)) + r);
        }

        if (rotYZ_2)
        {
            this.transform.localEulerAngles = new Vector3(0, y, z);
            this.transform.localPosition = new Vector3(pos.x - r * Mathf.Sin(getRadian(y)), pos.y, pos.z - (deltaH / 2 * Mathf.Sin(getRadian(h3 - 90)) + deltaH / 2) + r * Mathf.Sin(getRadian(y - 90)) + r);
        }

    }

    [ContextMenu("Reset2")]
    public void reset2()
    {
        this.x = 0;
        this.y = 0;
        this.z = 0;
        this.h = 0;
        this.h3 = 0;
        this.transform.localPosition = pos;
        this.transform.localRotation = rot;
    }

    public void end()
    {
        // Lowers the flags but leaves the counters and pose where they are, so the object stays at
        // its last computed step.
        rotXZ = rotYZ = rotXZ_2 = rotYZ_2 = false;
    }

    public void setSpeed()
    {
        speedX = deltaX / deltaTime;
        speedY = deltaY / deltaTime;
        speedZ = deltaZ / deltaTime;
        speedH = deltaH * 2 / deltaTime;
        speedH3 = 360 / deltaTime;
    }


    [ContextMenu("ve 1")]
    public void ve1()
    {
        // Speeds are recomputed before reset2 zeroes the counters, and the flag is raised last, so
        // the next FixedUpdate starts the path from zero. ve1 leaves deltaY unchanged; the X-Z
        // path does not use it for the pose.
        deltaX = 360 * this.loop;
        deltaZ = 360 * this.loop;
        setSpeed();
        this.reset2();
        rotXZ = true;
    }

    [ContextMenu("ve 2")]
    public void ve2()
    {
        // With loop 3 this gives 1260° on X and 900° on Z, so the two axes end half a turn apart.
        deltaX = 360 * this.loop + 180;
        deltaZ = 360 * this.loop - 180;
        setSpeed();
        this.reset2();
        rotXZ_2 = true;
    }

    [ContextMenu("ve 3")]
    public void ve3()
    {
        deltaY = 360 * this.loop + 90;
        deltaZ = 360 * this.loop + 90;
        setSpeed();
        this.reset2();
        rotYZ = true;
    }

    [ContextMenu("ve 4")]
    public void ve4()
    {
        deltaX = 360 * this.loop - 90;
        deltaZ = 360 * this.loop - 90;
        setSpeed();
        this.reset2();
        rotXZ_2 = true;
    }

    [ContextMenu("ve 5")]
    public void ve5()
    {
        deltaY = 360 * this.loop - 90;
        deltaZ = 360 * this.loop + 90;
        setSpeed();
        this.reset2();
        rotYZ_2 = true;
    }

    [ContextMenu("ve 6")]
    public void ve6()
    {
        deltaY = 360 * this.loop + 90;
        deltaZ = 360 * this.loop;
        setSpeed();
        this.reset2();
        rotYZ_2 = true;
    }

    public void FixXY()
    {
        // Sets the pose from the current x with Y turned 90°. The X position is −45 + r(1 − cos x)
        // and the Y position is r·sin x.
        this.transform.localEulerAngles = new Vector3(x, 90, 0);
        this.transform.localPosition = new Vector3(-45 + (r * Mathf.Sin(getRadian(x - 90f)) + r), r * Mathf.Sin(getRadian(x)), this.transform.localPosition.z);
    }

    [ContextMenu("AddForce")]
    public void AddForce()
    {
        // Impulse mode changes velocity at once, scaled by the body's mass.
        rb.AddForce(ForceX, ForceY, ForceZ, ForceMode.Impulse);
    }

    [ContextMenu("AddTorque")]
    public void AddTorque()
    {
        rb.AddTorque(new Vector3(TorqueX, TorqueY, TorqueZ), ForceMode.Impulse);
    }

    [ContextMenu("AddForce AddTorque")]
    public void AddForceTorque()
    {
        rb.AddForce(ForceX, ForceY, ForceZ, ForceMode.Impulse);
        rb.AddTorque(new Vector3(TorqueX, TorqueY, TorqueZ), ForceMode.Impulse);
    }

    [ContextMenu("Add Random")]
    public void addRandom()
    {
        rb.AddForce(ForceX, ForceY, ForceZ, ForceMode.Impulse);
        // Each torque component is drawn from 0 to 4999, because Next's upper bound is exclusive.
        rb.AddTorque(new Vector3(rd.Next(0, 5000), rd.Next(0, 5000), rd.Next(0, 5000)), ForceMode.Impulse);
    }

    [ContextMenu("Reset")]
    public void reset()
    {
        this.transform.localPosition = pos;
        this.transform.localRotation = rot;
    }

    public void AddForceTorque_1()
    {
        // Every ve_ pose uses this same fixed impulse, so those runs differ only in their starting
        // pose.
        rb.AddForce(0, 0, -500, ForceMode.Impulse);
        rb.AddTorque(new Vector3(5000, 5000, 2500), ForceMode.Impulse);
    }

    [ContextMenu("ve_1")]
    public void ve_1()
    {
        // Each ve_ method teleports to one of six preset local poses, most of them 45 units off
        // the origin, and then applies the fixed push.
        this.transform.localPosition = new Vector3(0, 0, -90);
        this.transform.localEulerAngles = new Vector3(0, 0, 0);
        AddForceTorque_1();
    }

    [ContextMenu("ve_2")]
    public void ve_2()
    {
        this.transform.localPosition = new Vector3(0, 0, 0);
        this.transform.localEulerAngles = new Vector3(180, 0, 0);
        AddForceTorque_1();
    }

    [ContextMenu("ve_3")]
    public void ve_3()
    {
        this.transform.localPosition = new Vector3(0, 45, -45);
        this.transform.localEulerAngles = new Vector3(90, 0, 0);
        AddForceTorque_1();
    }

    [ContextMenu("ve_4")]
    public void ve_4()
    {
        this.transform.localPosition = new Vector3(45, 0, -45);
        this.transform.localEulerAngles = new Vector3(0, -90, 0);
        AddForceTorque_1();
    }

    [ContextMenu("ve_5")]
    public void ve_5()
    {
        this.transform.localPosition = new Vector3(0, -45, -45);
        this.transform.localEulerAngles = new Vector3(-90, 0, 0);
        AddForceTorque_1();
    }

    [ContextMenu("ve_6")]
    public void ve_6()
    {
        this.transform.localPosition = new Vector3(-45, 0, -45);
        this.transform.localEulerAngles = new Vector3(0, 90, 0);
        AddForceTorque_1();
    }

    private float getRadian(float angle)
    {
        // Converts degrees to radians, so 90 becomes π/2.
        return angle * Mathf.PI / 180;
    }
}
