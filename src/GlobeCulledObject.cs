/*
 * Switches every renderer under this object, inactive ones included, on or off from the globe
 * camera direction passed to UpdateState. It registers itself with GlobeCullingController while
 * enabled, if a controller exists. Renderers are only written when visibility actually changes.
 */
using UnityEngine;

public class GlobeCulledObject : MonoBehaviour
{
    private Renderer[] m_renderers;

    public float m_viewAngleToCull = 0.725f;

    private bool m_rendering = true;

    private void Awake()
    {
        m_renderers = gameObject.GetComponentsInChildren<Renderer>(true);
    }

    private void OnEnable()
    {
        if (GlobeCullingController.Instance() != null)
        {
            GlobeCullingController.Instance().Add(this);
        }
    }

    private void OnDisable()
    {
        if (GlobeCullingController.Instance() != null)
        {
            GlobeCullingController.Instance().Remove(this);
        }
    }

    public bool IsRendering()
    {
        return m_rendering;
    }

    public void UpdateState(Vector3 globeCameraDirection)
    {
        // Visible only when the up axis points against the camera direction by more than the
        // threshold; with the default 0.725, a dot of -0.8 shows and -0.5 hides.
        bool visible = Vector3.Dot(transform.up, globeCameraDirection) < -m_viewAngleToCull;
        if (m_rendering != visible)
        {
            foreach (Renderer renderer in m_renderers)
            {
                renderer.enabled = visible;
            }
            m_rendering = visible;
        }
    }
}
