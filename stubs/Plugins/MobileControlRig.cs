// Stand-in for Unity Standard Assets' CrossPlatformInput MobileControlRig (the on-screen stick);
// the host feeds the stick's axes to Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class MobileControlRig : MonoBehaviour
    {
        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
