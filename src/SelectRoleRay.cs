/*
 * Holds one private camera reference and has no other members.
 */
using Cinemachine;
using ClientData;
using Common;
using RootMotion.FinalIK;
using UnityEngine;

public class SelectRoleRay : MonoBehaviour
{
    private Camera currCamera;
}
