using UnityEngine;

/// <summary>
/// Rebinds this SkinnedMeshRenderer's bones by name onto the skeletons of target and target2, so
/// clothing follows the character rig.
/// </summary>
public class Equipmentizer: MonoBehaviour {
    
	public GameObject target;
    public GameObject target2;

	void Awake () {

    }

    public void FixMe()
    {
       

            //Find the SkinnedMeshRenderers in our model
            SkinnedMeshRenderer smr = target.GetComponent<SkinnedMeshRenderer>();
            //Build a dictionary out of the bone names and bone references on the target (parent) skeleton
            var boneMap = new System.Collections.Generic.Dictionary<string, Transform>();

            foreach (var bone in smr.bones)
            {
                boneMap[bone.gameObject.name] = bone;
            }

            smr = target2.GetComponent<SkinnedMeshRenderer>();
            foreach (var bone in smr.bones)
            {
                // Bones in target2 overwrite bones from target that have the same name.
                boneMap[bone.gameObject.name] = bone;
            }

            //Get the skinned mesh
            SkinnedMeshRenderer mySkin = gameObject.GetComponent<SkinnedMeshRenderer>();
            Transform[] newBones = new Transform[mySkin.bones.Length];

            for (int b = 0; b < mySkin.bones.Length; b++)
            {
                var myBone = mySkin.bones[b].gameObject;
                if (!boneMap.TryGetValue(myBone.name, out newBones[b]))
                {
                    Debug.Log("Unable to map bone \"" + myBone.name + "\" to target skeleton.");
                    // An unmatched bone keeps the mesh's own bone, and the later ones are still mapped.
                    newBones[b] = mySkin.bones[b];
                }
            }
            mySkin.bones = newBones;

        
    }

    // Update is called once per frame
    public void Update () {
		// Pressing U runs the rebind by hand.
		if(Input.GetKeyDown(KeyCode.U))
        {
            FixMe();
        }
	}
}
