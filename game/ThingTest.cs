using UnityEngine;

public class ThingTest : MonoBehaviour {

    public GameObject node0;
    public GameObject node1;
    public GameObject branchPrefab;
    private GameObject branch;
    public GameObject trunkPrefab;
    private GameObject trunk;

    [Range(0, 1)]
    public float Xpercentage = 0.5f;

    [Range(0, 1)]
    public float nodeOffset; 

    [Range(0, 360)]
    public float rotAroundTrunk;

    [Range(0, 360)]
    public float rotAngle;

    void Start ()
    {
        branch = Instantiate(branchPrefab, Vector3.zero, Quaternion.identity);
        trunk = Instantiate(trunkPrefab, Vector3.zero, Quaternion.identity);
    }
	
	void Update ()
    {
        PlaceTrunkAndBranch();
    }

    /// <summary>
    /// Runs every frame, so moving node0 or node1 moves the trunk and branch with them.
    /// </summary>
    private void PlaceTrunkAndBranch()
    {

        float length = Vector3.Distance(node1.transform.position, node0.transform.position);

        //must work out the trunk direction first
        Vector3 dir = node1.transform.position - node0.transform.position;
        dir.Normalize();

        trunk.transform.position = Vector3.zero;
        // The trunk sits at the origin while rotating, so LookAt on the bare direction gives the
        // right orientation.
        trunk.transform.LookAt(dir,Vector3.right);//the trunks forward is 90 off transfroms 'up' and we want to align to the line
        trunk.transform.Rotate(Vector3.right, 90);//so RotateRight before setting position
        trunk.transform.position = node0.transform.position;

        //now attach the branch to thr trunk but at 0,0,0
        branch.transform.parent = trunk.transform;

        // Resetting the local pose each frame stops the rotations below from adding up over
        // frames.
        branch.transform.localPosition = Vector3.zero;
        branch.transform.localRotation = Quaternion.identity;

        //forward isnt going to align in the trunk sot we find the branch forwards using RotateRight again and then spinaxis and angle
        branch.transform.Rotate(Vector3.right, 90);
        // Rotation order matters: turn around the trunk axis first, then tilt by rotAngle.
        branch.transform.Rotate(Vector3.forward, rotAroundTrunk);
        branch.transform.Rotate(Vector3.right, rotAngle);

        //now the branch is attached we find where on the trunk axis its attched and position along local 'up' bya nodeoffset

        float distance = Xpercentage * length;

        Vector3 offsetDir = branch.transform.up;
        offsetDir.Normalize();
        // With Xpercentage 0.5 and nodes 4 apart, the branch sits 2 along the trunk, then
        // nodeOffset along its own up.
        branch.transform.position = node0.transform.position + (dir * distance) + (offsetDir * nodeOffset);

        Drawing.DrawArrow.ForDebug(node0.transform.position, node1.transform.position - node0.transform.position, Color.green, 0.25f, 20f);

    }
}
