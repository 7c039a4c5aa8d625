// Stand-in for the standard assets' free-look camera rig: pans about Y and follows its target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float x;
        public Transform Target;

        public void SetTarget(Transform target)
        {
            Target = target;
        }

        private void Update()
        {
            transform.Rotate(0f, x * 90f * Time.deltaTime, 0f);
            if (Target != null)
            {
                transform.position = Target.position;
            }
        }
    }
}
