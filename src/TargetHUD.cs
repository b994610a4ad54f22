/*
 * Reports whether a unit's model is drawn by any camera, which PlayerInfoHUD uses to show or hide
 * its indicators. Start picks the renderers once: those on curObjWithRenderer when it was
 * assigned, otherwise every renderer under the animator object of the parent BaseMOBAnimation.
 */
using UnityEngine;
using MonoBehaviourExtension;

public class TargetHUD : MonoBehaviour
{
    public GameObject curObjWithRenderer;
    private SkinnedMeshRenderer skinnedMeshRenderer = null;
    private Renderer[] renderers = null;
    private Renderer oneRenderer = null;

    private void Start()
    {
        if (curObjWithRenderer != null)
        {
            skinnedMeshRenderer = curObjWithRenderer.GetComponent<SkinnedMeshRenderer>();
            oneRenderer = curObjWithRenderer.GetComponent<Renderer>();
        }
        else if (curObjWithRenderer == null)
        {          
            // Requires a BaseMOBAnimation on this object or a parent whenever no object was
            // assigned in the inspector.
            curObjWithRenderer = GetComponentInParent<BaseMOBAnimation>().animator.gameObject;
            renderers = curObjWithRenderer.GetComponentsInChildren<Renderer>();           
        }
    }

    public bool isVisible
    {
        get
        {
            // Checks in order the skinned mesh, then the single renderer, then any child renderer.
            // If none of them is visible, or none was found, it reports false.
            if (skinnedMeshRenderer != null)
            {
                return skinnedMeshRenderer.isVisible;
            }
            else if (oneRenderer != null)
            {
                return oneRenderer.isVisible;
            }
            else if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    if(renderers[i].isVisible)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
