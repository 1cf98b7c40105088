/*
 * Tags a collider with the goal zone it stands for; input raycasts read it.
 */
using UnityEngine;

public class InputTarget : MonoBehaviour
{
    public GOAL_TARGET target;
}
