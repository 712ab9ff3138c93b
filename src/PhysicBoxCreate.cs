/*
 * Holds inspector-set references to a selected transform, a physics material and a render
 * material.
 */
using UnityEngine;



 

public class PhysicBoxCreate : MonoBehaviour {

    public Transform selected;

    public PhysicMaterial physicMaterial;

    public Material material;

}
