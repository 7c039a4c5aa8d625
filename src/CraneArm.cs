/*
 * Moves an object along a straight line in its parent's space, between two local positions
 * captured in the editor. Start places the object at the initial position. MoveArm then sets any
 * point along the line from a fraction.
 */
using System.Collections;
using UnityEngine;

public class CraneArm : MonoBehaviour {


    public Vector3 InitialPosition;
    public Vector3 EndPosition;

    /// <summary>
    /// Captures the current local position from the component's inspector context menu, so the
    /// object can be posed in the editor first.
    /// </summary>
    [ContextMenu("Set Initial Pos")]
    public void SetInitialPosition() {
        InitialPosition = transform.localPosition;
    }

    [ContextMenu("Set End Pos")]
    public void SetEndPosition() {
        EndPosition = transform.localPosition;
    }

    void Start() {
        transform.localPosition = InitialPosition;
    }

    IEnumerator Test() {
        float p = 0;
        while (p < 1) {
            p += Time.deltaTime/10;
            MoveArm(p);
            yield return new WaitForEndOfFrame();
        }
        while (p > 0) {
            p -= Time.deltaTime/10;
            MoveArm(p);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Linear interpolation without clamping: 0.5 gives the midpoint, and values outside 0 to 1
    /// extend past either end.
    /// </summary>
    public void MoveArm(float percentage) {
        Vector3 dir = (EndPosition - InitialPosition);
        Vector3 targetPos = dir * percentage;
        targetPos += InitialPosition;
        transform.localPosition = targetPos;
    }

    void Update () {

    }
}
