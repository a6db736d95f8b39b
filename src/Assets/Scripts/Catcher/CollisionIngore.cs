/*
 * Stops physics contact between one collider and chosen objects, tags and layers. The collider
 * comes from target, or else from this object, and with neither the component does nothing. A
 * single bulk pass, run at Start or on the first LateUpdate as the flags allow, ignores the listed
 * objects and every object currently tagged, and builds the layer mask. OnCollisionEnter checks
 * the objects, tags and mask again for colliders that touch later.
 */
using UnityEngine;

public class CollisionIgnore : MonoBehaviour
{
    public GameObject target;
    public GameObject[] ignoreObjects;
    public string[] ignoreTags;
    public string[] ignoreLayers;
    public bool ignoreOnStart = true;
    public bool ignoreOnUpdate;
    public bool ignoreOnEnter = true;

    /// <summary>
    /// Bit n set means layer n is ignored. The mask stays 0 until the bulk pass has run, so layer
    /// rules match nothing in OnCollisionEnter before then.
    /// </summary>
    private int mLayerMask = 0;
    /// <summary>
    /// Start and LateUpdate share this flag, so the bulk pass runs at most once.
    /// </summary>
    private bool mIgnored;
    private Collider mCollider;

    void Start()
    {
        if (target != null)
        {
            mCollider = target.GetComponent<Collider>();
        }
        if (mCollider == null)
        {
            mCollider = GetComponent<Collider>();
        }
        if (mCollider == null)
        {
            return;
        }
        // Returning here still lets LateUpdate run the pass when ignoreOnUpdate is set.
        if (ignoreOnStart == false || mIgnored == true)
        {
            return;
        }
        IgnoreCollision();
        mIgnored = true;
    }

    void LateUpdate()
    {
        if (ignoreOnUpdate == false || mIgnored == true)
        {
            return;
        }
        IgnoreCollision();
        mIgnored = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (mCollider == null)
        {
            return;
        }

        if (ignoreOnEnter == false)
        {
            return;
        }

        // The checks run in the order objects, tags, layer, and the first match ignores the pair.
        if (ArrayUtil.contains(ignoreObjects, collision.gameObject))
        {
            IgnoreCollision(mCollider, collision.collider);
        }
        else if (ArrayUtil.contains(ignoreTags, collision.gameObject.tag))
        {
            IgnoreCollision(mCollider, collision.collider);
        }
        else if (((1 << collision.gameObject.layer) & mLayerMask) != 0)
        {
            IgnoreCollision(mCollider, collision.collider);
        }
    }

    private static void IgnoreCollision(Collider c1, Collider c2)
    {
        if (c1 == null || c2 == null)
        {
            return;
        }
        // A pair with an inactive object is left as it is.
        if (c1.gameObject.active == false || c2.gameObject.active == false)
        {
            return;
        }
        Physics.IgnoreCollision(c1, c2);
    }

    private void IgnoreCollision()
    {
        if (mCollider == null)
        {
            return;
        }
        if (!ArrayUtil.isEmpty(ignoreObjects))
        {
            foreach (GameObject go in ignoreObjects)
            {
                if (go == null)
                {
                    continue;
                }
                Collider c = go.GetComponent<Collider>();
                if (c == null)
                {
                    continue;
                }
                IgnoreCollision(mCollider, c);
            }
        }

        if (!ArrayUtil.isEmpty(ignoreTags))
        {
            foreach (string tag in ignoreTags)
            {
                if (tag == null)
                {
                    continue;
                }
                // The tag lookup only sees objects in the scene at this moment. Objects tagged
                // later are handled by OnCollisionEnter.
                GameObject[] all = GameObject.FindGameObjectsWithTag(tag);
                if (all == null || all.Length <= 0)
                {
                    continue;
                }
                foreach (GameObject go in all)
                {
                    if (go == null)
                    {
                        continue;
                    }
                    Collider c = go.GetComponent<Collider>();
                    if (c == null)
                    {
                        continue;
                    }
                    IgnoreCollision(mCollider, c);
                }
            }
        }

        if (!ArrayUtil.isEmpty(ignoreLayers))
        {
            foreach (string layerName in ignoreLayers)
            {
                if (layerName == null)
                {
                    continue;
                }
                // NameToLayer returns -1 for an unknown name, and that name is skipped.
                int layer = LayerMask.NameToLayer(layerName);
                if (layer < 0)
                {
                    continue;
                }
                // Layers are only recorded in the mask here. Colliders already in the scene are
                // not changed.
                mLayerMask |= 1 << layer;
            }
        }
    }
}
