/*
 * Each frame after movement, keeps this shadow lying flat on its parent's x/z spot, pinned at
 * height 0.01.
 */
using UnityEngine;

public class BallShadow : MonoBehaviour
{
  private const float shadowY = 0.01f;
  Vector3 shadowRot = new Vector3(90.0f, 0.0f, 0.0f);

  private void LateUpdate()
  {
    transform.eulerAngles = shadowRot;
    transform.localPosition = Vector3.zero;
    transform.position = new Vector3(transform.position.x, shadowY, transform.position.z);
  }
}
